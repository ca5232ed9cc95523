using System.Configuration;

namespace EchoLockBL.App_Resources
{
    public class AppResources
    {
        /// <summary>
        /// The EchoLock server's API base URL, from the host program's "WebApiUrl" setting.
        /// </summary>
        public static string WebApiUrl = ConfigurationManager.AppSettings["WebApiUrl"] ?? "https://server.example/echolock/api/";
    }
}
