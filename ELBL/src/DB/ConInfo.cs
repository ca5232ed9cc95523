using ELMod.DM;
using System.Configuration;

namespace ELBL
{
    public class ConInfo
    {
        /// <summary>
        /// The service registry from the host program's appSettings: "{serviceName}.BaseURL",
        /// "{serviceName}.ServiceID" and "{serviceName}.EndPoint". Null for a service with no base URL.
        /// </summary>
        public static BaseURLInfo GetBaseUrl(string serviceName)
        {
            string baseURL = ConfigurationManager.AppSettings[serviceName + ".BaseURL"];
            if (string.IsNullOrEmpty(baseURL))
                return null;
            return new BaseURLInfo
            {
                BaseURL = baseURL,
                ServiceID = ConfigurationManager.AppSettings[serviceName + ".ServiceID"],
                EndPoint = ConfigurationManager.AppSettings[serviceName + ".EndPoint"]
            };
        }
    }
}
