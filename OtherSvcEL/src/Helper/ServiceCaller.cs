using ELBL;
using ELBL.DB;
using ELMod.PCInfo;
using ELMod.Scheduler;
using Newtonsoft.Json;
using OtherSvcEL.DB;
using System;
using System.IO;
using System.Text;
using FileInfo = ELBL.Directories.FileInfo;

namespace OtherSvcEL.Helper
{
    class ServiceCaller
    {
        private const string ServiceName = "ELPConfigurationAppService";
        private static readonly object ConfigLock = new object();

        /// <summary>
        /// Fetches the user's configuration and saves its run configurations, service timers and
        /// app-session runs to the files the service reads them from.
        /// </summary>
        internal static void GetConfigurations(UserHostModel userHost)
        {
            try
            {
                lock (ConfigLock)
                {
                    ReconfigResponseModel config = HttpReq.PostAsyncToken<UserHostModel, ReconfigResponseModel>(ConInfo.GetBaseUrl(ServiceName).BaseURL,
                        "api/Configuration/GetReconfiguration", userHost, Encoding.UTF8, "application/json", Token.ReviewToken(ServiceName));
                    if (config == null)
                        return;
                    File.WriteAllText(FileInfo.elpExeConfig, JsonConvert.SerializeObject(config.RunConfigurations));
                    File.WriteAllText(FileInfo.elpServiceTimerConfig, JsonConvert.SerializeObject(config.ServiceTimers));
                    File.WriteAllText(FileInfo.elpAppsessionConfig, JsonConvert.SerializeObject(config.AppSessionRuns));
                }
            }
            catch (Exception ex)
            {
                ELBL.Logs.LogTest("GetConfigurations: " + ELBL.Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
            }
        }
    }
}
