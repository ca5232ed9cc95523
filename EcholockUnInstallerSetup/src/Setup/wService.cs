using EcholockUnInstallerSetup.Common;
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace EcholockInstallerSetup
{
    class wService
    {
        /// <summary>
        /// Stops each installed EchoLock service and deletes it from the Service Control Manager.
        /// </summary>
        internal static void UninstallService()
        {
            foreach (string serviceName in ManageApp.ServiceNames)
            {
                try
                {
                    using (var service = new ServiceController(serviceName))
                    {
                        if (service.Status != ServiceControllerStatus.Stopped)
                        {
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                        }
                    }
                    using (Process delete = Process.Start(new ProcessStartInfo("sc.exe", "delete " + serviceName) { UseShellExecute = false }))
                        delete.WaitForExit();
                }
                catch (Exception ex)
                {
                    Logs.WriteLogs("Service not uninstalled: " + serviceName + " " + ex.Message);
                }
            }
        }
    }
}
