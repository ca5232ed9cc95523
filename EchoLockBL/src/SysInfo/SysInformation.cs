using System;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

namespace EchoLockBL.SysInfo
{
    /// <summary>
    /// Facts about this machine and program run for the event records; each falls back to an
    /// empty value when the machine cannot tell.
    /// </summary>
    public class SysInformation
    {
        private static readonly string appSessionID = Guid.NewGuid().ToString();

        public static string GetBoardSNO()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select SerialNumber from Win32_BaseBoard"))
                {
                    return searcher.Get().Cast<ManagementBaseObject>().First()["SerialNumber"].ToString().Trim();
                }
            }
            catch { return string.Empty; }
        }

        public static string GetSystemIP()
        {
            try
            {
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            catch { return string.Empty; }
        }

        public static string GetMacID(string ip)
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .First(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == ip))
                    .GetPhysicalAddress().ToString();
            }
            catch { return string.Empty; }
        }

        public static string GetDomainName()
        {
            return Environment.UserDomainName;
        }

        public static string GetSystemName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// One id for this run of the program.
        /// </summary>
        public static string GetAppSessionID()
        {
            return appSessionID;
        }

        public static string GetAppVersionID()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }

        /// <summary>
        /// The active console session.
        /// </summary>
        public static uint GetSessionId()
        {
            return OSAPI.GetSessionId();
        }

        /// <summary>
        /// The session this program runs in.
        /// </summary>
        public static int GetCurrentSessionId()
        {
            return System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }

        /// <summary>
        /// "Laptop" only when the machine shows a battery; "Desktop" otherwise, also when it cannot tell.
        /// </summary>
        public static string ReviewPCLap()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Battery"))
                {
                    return searcher.Get().Count > 0 ? "Laptop" : "Desktop";
                }
            }
            catch { return "Desktop"; }
        }

        public static bool isSystemPing(string host)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(host, 3000).Status == IPStatus.Success;
                }
            }
            catch { return false; }
        }
    }
}
