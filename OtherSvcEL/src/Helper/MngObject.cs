/*
 * Reads machine details through WMI: the BIOS serial number and the user logged on to the computer
 * system. Each method returns a fallback value on any failure: an empty string for the serial and
 * "System" for the user.
 */
using System;
using System.Linq;
using System.Management;

namespace OtherSvcEL.Helper
{
    class MngObject
    {
        public static string GetBiosSNo()
        {
            string serialNum = string.Empty;

            try
            {
                using (ManagementClass managedClass = new ManagementClass("Win32_BIOS"))
                {
                    using (ManagementObjectCollection managementObjects = managedClass.GetInstances())
                    {
                        if (managementObjects != null && managementObjects.Count > 0)
                        {
                            // If there are several BIOS instances, the serial of the last one is
                            // kept.
                            foreach (var managementObject in managedClass.GetInstances())
                            {
                                serialNum = managementObject["SerialNumber"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                serialNum = string.Empty;
            }
            return serialNum;
        }
        public static string GetUsernamefromMngObject()
        {
            string userName = "System";
            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("select username from win32_computersystem"))
                {
                    userName = (string)mos.Get().Cast<ManagementBaseObject>().ToList().First()["username"];
                    userName = userName.Split('\\')[1];
                }
            }
            catch
            {
                return "System";
            }
            return userName;
        }
    }
}
