using Microsoft.Win32;
using System;

namespace EcholockUnInstallerSetup.Common
{
    class GetRegInfo
    {
        internal const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        /// <summary>
        /// Removes the service's registry key; "Success" or the failure.
        /// </summary>
        internal static string RemoveServiceRegistry(string serviceName)
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + serviceName);
                return "Success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
