using ELMod.PCInfo;
using ELMod.Scheduler;
using ELMod.Updater;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using FileInfo = ELBL.Directories.FileInfo;

namespace OtherSvcEL.Helper
{
    class ServiceScheduler
    {
        /// <summary>The timer of each active service event, by event name.</summary>
        internal static Dictionary<string, Timer> eventTimerMapping = new Dictionary<string, Timer>();

        internal static void Initialize(ServiceTimerModel[] serviceTimers, UserHostModel userHost)
        {
            foreach (ServiceTimerModel serviceTimer in serviceTimers.Where(t => t.IsActive && !eventTimerMapping.ContainsKey(t.EventName)))
            {
                var timer = new Timer(serviceTimer.TimeIntervalSec * 1000);
                timer.Elapsed += (sender, e) => InitializeService(serviceTimer, userHost);
                eventTimerMapping[serviceTimer.EventName] = timer;
                timer.Start();
            }
        }

        /// <summary>
        /// Runs one service event's work: "LogPush" sends the error log, "AppRun" refreshes the
        /// user's app-run settings. "AppReview" is the app schedulers' interval and runs nothing.
        /// </summary>
        internal static void InitializeService(ServiceTimerModel serviceTimer, UserHostModel userHost)
        {
            switch (serviceTimer.EventName)
            {
                case "LogPush":
                    LogPusher.Send(new LogPushRequest
                    {
                        StagingFile = FileInfo.configErrStgFile,
                        LandingFile = FileInfo.configErrLndFile,
                        ServiceName = "ELPLogService",
                        ApiPath = "api/Log/PushErrorLog",
                        Password = LogPusher.LogKey
                    });
                    break;
                case "AppRun":
                    AppRun.GetConfigInfo(userHost.UserAccount);
                    break;
            }
        }
    }
}
