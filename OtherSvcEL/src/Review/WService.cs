/*
 * Checks whether a Windows service with the given name exists, comparing names case-insensitively,
 * and starts the service when it is not running. isServiceInstalled returns true for any service
 * it finds, whether or not the start succeeds, and returns false when the service is missing or
 * listing the services throws.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace OtherSvcEL.Review
{
    class WService
    {
        internal static bool isServiceInstalled(string ServiceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                var service = services.FirstOrDefault(serviceController => serviceController.ServiceName.ToLower().Equals(ServiceName.ToLower()));
                if (service != null)
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        // The result of ServiceStart is ignored, so a start that fails or times
                        // out still reports the service as installed.
                        ServiceStart(ServiceName);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Waits up to 30 seconds for the service to report Running; any failure to start, or no
        /// start within that time, returns false.
        /// </summary>
        private static bool ServiceStart(string ServiceName)
        {
            try
            {
                using (ServiceController serviceController = new ServiceController(ServiceName))
                {
                    // The status is read again on a new controller, so a service that began
                    // running since the list was taken is not started a second time.
                    if (serviceController.Status != ServiceControllerStatus.Running)
                    {
                        serviceController.Start();
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
