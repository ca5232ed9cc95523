using System;

namespace EchoLockBL.SysInfo
{
    public class GetSysTime
    {
        public static DateTime CurrentUTCTime()
        {
            return DateTime.UtcNow;
        }

        public static string GetLocalTimeZone()
        {
            return TimeZoneInfo.Local.Id;
        }
    }
}
