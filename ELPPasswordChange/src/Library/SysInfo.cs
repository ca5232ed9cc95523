/*
 * Small helpers that read the BIOS serial number through WMI and the running assembly's file
 * version; each catches its own exceptions and returns a fixed value instead.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Reflection;

namespace ELPPasswordChange.Library
{
    class SysInfo
    {
        internal static string GetBiosSNo()
        {
            string _info = string.Empty;
            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_BIOS"))
                {
                    using (ManagementObjectCollection queryCol = mc.GetInstances())
                    {
                        if (queryCol != null && queryCol.Count > 0)
                        {
                            // When there are several BIOS instances, the serial from the last one
                            // is kept.
                            foreach (ManagementObject mo in mc.GetInstances())
                            {
                                _info = mo["SerialNumber"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                _info = string.Empty;
            }
            return _info;
        }
        /// <summary>
        /// Reads FileVersion from the assembly's version resource, or returns a fixed pattern
        /// string if reading throws.
        /// </summary>
        internal static string GetAppVersionID()
        {
            string _ver = string.Empty;
            try
            {
                _ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
            catch
            {
                return "2023.??.??.???";
            }
            return _ver;
        }
    }
}
