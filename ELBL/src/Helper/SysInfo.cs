using System;

namespace ELBL.Helper
{
    public class SysInfo
    {
        public static string GetSystemName()
        {
            return Environment.MachineName;
        }
    }
}
