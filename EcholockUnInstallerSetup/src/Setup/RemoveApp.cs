using EcholockUnInstallerSetup.DTO;
using System;
using System.Linq;
using System.Management;

namespace EcholockInstallerSetup
{
    class RemoveApp
    {
        /// <summary>
        /// Uninstalls the product through Win32_Product; "Success" or "Err: " and the failure.
        /// </summary>
        internal static string RemoveManageProduct(ProductInfo productInfo, ManagementScope scope)
        {
            try
            {
                string query = "SELECT * FROM Win32_Product WHERE Name = '" + productInfo.ProductName + "' AND Version = '" + productInfo.ProductVersion + "'";
                using (var searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
                {
                    ManagementObject product = searcher.Get().Cast<ManagementObject>().FirstOrDefault();
                    if (product == null)
                        return "Err: Product not found: " + productInfo.ProductName;
                    uint returnValue = Convert.ToUInt32(product.InvokeMethod("Uninstall", null));
                    return returnValue == 0 ? "Success" : "Err: Uninstall returned " + returnValue;
                }
            }
            catch (Exception ex)
            {
                return "Err: " + ex.Message;
            }
        }
    }

    class AddNewProduct
    {
        /// <summary>
        /// Installs the package through Win32_Product; "Success" or the failure.
        /// </summary>
        internal static string AppInstall(string packageLocation, ManagementScope scope)
        {
            try
            {
                using (var product = new ManagementClass(scope, new ManagementPath("Win32_Product"), null))
                {
                    uint returnValue = Convert.ToUInt32(product.InvokeMethod("Install", new object[] { packageLocation, string.Empty, true }));
                    return returnValue == 0 ? "Success" : "Install returned " + returnValue;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
