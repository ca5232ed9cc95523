using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using Selnerio.CISO.SysInfo.DTO.DeviceDTO;

namespace Selnerio.CISO.SysInfo.Helper
{
    /// <summary>
    /// What the agent reads from this machine; a fact the machine cannot tell falls back to an
    /// empty value.
    /// </summary>
    class PCInfo
    {
        /// <summary>The management classes by the IDs DatatoDTOConversion reads.</summary>
        private static readonly Dictionary<int, string> ManagementClasses = new Dictionary<int, string>
        {
            { 1, "Win32_OperatingSystem" }, { 2, "Win32_ComputerSystem" }, { 3, "Win32_Processor" },
            { 5, "Win32_PhysicalMemory" }, { 9, "Win32_BIOS" }, { 10, "Win32_NetworkAdapter" }
        };

        /// <summary>The BIOS serial number.</summary>
        internal static string ServiceTag = GetSysInfo(9).Select(e => e.Results.ContainsKey("SerialNumber") ? e.Results["SerialNumber"].ToString() : null).FirstOrDefault() ?? string.Empty;

        internal static List<DTO.DeviceDTO.SysInfo> GetSysInfo(params int[] ids)
        {
            var list = new List<DTO.DeviceDTO.SysInfo>();
            foreach (var managementClass in ManagementClasses.Where(c => ids.Length == 0 || ids.Contains(c.Key)))
            {
                try
                {
                    using (var searcher = new ManagementObjectSearcher("select * from " + managementClass.Value))
                    {
                        foreach (ManagementBaseObject item in searcher.Get())
                            list.Add(new DTO.DeviceDTO.SysInfo
                            {
                                ID = managementClass.Key,
                                Results = item.Properties.Cast<PropertyData>().Where(p => p.Value != null).ToDictionary(p => p.Name, p => p.Value)
                            });
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInfo.WriteErrorLogEL("CisoApp_" + managementClass.Value, ErrorLogInfo.ErrorLogDetails(ex));
                }
            }
            return list;
        }

        internal static List<PCNetworkInterfaceInfo> GetNetworkInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Select(n => new PCNetworkInterfaceInfo
            {
                ID = n.Id,
                Name = n.Name,
                Description = n.Description,
                NetworkInterfaceType = n.NetworkInterfaceType.ToString(),
                OperationalStatus = n.OperationalStatus.ToString(),
                PCIPaddress = n.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(a => a.Address.ToString()).FirstOrDefault()
            }).ToList();
        }

        /// <summary>
        /// The newest entries of the System event log.
        /// </summary>
        internal static DataTable GetEventLogs(int count)
        {
            var table = new DataTable("EventLogs");
            table.Columns.Add("Source");
            table.Columns.Add("EventID", typeof(long));
            table.Columns.Add("EntryType");
            table.Columns.Add("TimeGenerated", typeof(DateTime));
            table.Columns.Add("Message");
            try
            {
                using (var log = new EventLog("System"))
                {
                    foreach (EventLogEntry entry in log.Entries.Cast<EventLogEntry>().Reverse().Take(count))
                        table.Rows.Add(entry.Source, entry.InstanceId, entry.EntryType.ToString(), entry.TimeGenerated, entry.Message);
                }
            }
            catch (Exception ex)
            {
                ErrorLogInfo.WriteErrorLogEL("CisoApp_EventLog", ErrorLogInfo.ErrorLogDetails(ex));
            }
            return table;
        }

        internal static string GetAppVersionID()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }

        /// <summary>
        /// "Laptop" only when the machine shows a battery; "Desktop" otherwise, also when it cannot tell.
        /// </summary>
        internal static string ReviewPCLap()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("select * from Win32_Battery"))
                {
                    return searcher.Get().Count > 0 ? "Laptop" : "Desktop";
                }
            }
            catch { return "Desktop"; }
        }

        internal static string GetLocalTimeZone()
        {
            return TimeZoneInfo.Local.Id;
        }

        internal static string GetSystemIPOld()
        {
            try
            {
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            catch { return string.Empty; }
        }

        internal static string GetOSEdition()
        {
            return Environment.OSVersion.VersionString;
        }

        internal static string LocalDateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        internal static string LocalTimeFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
    }
}
