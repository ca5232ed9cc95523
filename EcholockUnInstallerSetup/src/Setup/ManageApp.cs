using EcholockUnInstallerSetup.Common;
using EcholockUnInstallerSetup.DTO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace EcholockInstallerSetup
{
    class ManageApp
    {
        /// <summary>The services an EchoLock installation registers.</summary>
        internal static readonly string[] ServiceNames = { "Echolock", "OtherSysSvc" };

        /// <summary>
        /// The installed product whose name contains the given name, through Windows Installer's
        /// Win32_Product.
        /// </summary>
        internal static ProductInfo AppUninstall(string productName, ManagementScope scope)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM Win32_Product WHERE Name LIKE '%" + productName + "%'")))
                {
                    ManagementBaseObject product = searcher.Get().Cast<ManagementBaseObject>().FirstOrDefault();
                    if (product == null)
                        return new ProductInfo { ErrorMsg = "Product not installed: " + productName };
                    return new ProductInfo { ProductName = product["Name"].ToString(), ProductVersion = product["Version"].ToString() };
                }
            }
            catch (Exception ex)
            {
                return new ProductInfo { ErrorMsg = "Err: " + ex.Message };
            }
        }

        /// <summary>
        /// Whether each EchoLock service is installed, from its key under the registry's services.
        /// </summary>
        internal static ServiceInfoDTO isServiceInstalled()
        {
            var serviceInfo = new ServiceInfoDTO { Result = new List<ServiceItemDTO>() };
            try
            {
                foreach (string serviceName in ServiceNames)
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(GetRegInfo.ServicesKey + serviceName))
                        serviceInfo.Result.Add(new ServiceItemDTO { ServiceName = serviceName, IsInstalled = key != null });
                }
            }
            catch (Exception ex)
            {
                serviceInfo.ErrorMsg = ex.Message;
            }
            return serviceInfo;
        }
    }
}
