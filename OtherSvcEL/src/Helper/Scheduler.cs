using ELBL;
using ELMod.Logging;
using ELMod.Scheduler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using FileInfo = ELBL.Directories.FileInfo;

namespace OtherSvcEL.Helper
{
    /// <summary>
    /// Runs each scheduled app every TimeInterval seconds, at most Occurrence times a UTC day
    /// (0: no limit), and ends it once it has run KillMin minutes (0: never), checked every review
    /// interval.
    /// </summary>
    class Scheduler
    {
        private const string AppReviewEvent = "AppReview";

        /// <summary>The timer of each scheduled app by its name, and the review timer.</summary>
        internal static Dictionary<string, Timer> Timers = new Dictionary<string, Timer>();
        internal static List<RunningApp> Running = new List<RunningApp>();
        private static readonly Dictionary<string, int> runsToday = new Dictionary<string, int>();
        private static DateTime today = DateTime.UtcNow.Date;

        internal static void InitializeSchedulers(AppRunConfiguration[] runConfigurations, string user, double? appReviewSec)
        {
            lock (Timers)
            {
                foreach (AppRunConfiguration config in runConfigurations.Where(c => !Timers.ContainsKey(c.AppName)))
                    Timers[config.AppName] = Start(config.TimeInterval, () => RunApp(config));
                if (!Timers.ContainsKey(AppReviewEvent))
                    Timers[AppReviewEvent] = Start(appReviewSec ?? 60, EndOverdueApps);
            }
            ELBL.Logs.LogTest($"InitializeSchedulers: {user}|{runConfigurations.Length}|{DateTime.Now}");
        }

        internal static void TerminateSchedulers(AppRunConfiguration[] runConfigurations, Dictionary<string, Timer> timers)
        {
            lock (Timers)
            {
                foreach (Timer timer in timers.Values)
                {
                    timer.Stop();
                    timer.Dispose();
                }
                timers.Clear();
            }
        }

        internal static Process InitiateProcess(string path, string parm, bool isAdmin)
        {
            try
            {
                var startInfo = new ProcessStartInfo(path, parm) { UseShellExecute = isAdmin };
                if (isAdmin)
                    startInfo.Verb = "runas";
                return Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                ELBL.Logs.LogTest($"InitiateProcess: {path}: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
                ELBL.Logging.Logger.WriteLog(new ErrorLogModel
                {
                    ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
                    ErrorOn = DateTime.UtcNow,
                    EventDetails = "Scheduler.InitiateProcess " + path,
                    HostName = Environment.MachineName,
                    UserAccount = FileInfo.username,
                    ServiceTag = FileInfo.serviceTag
                }, FileInfo.configErrStgFile, LogPusher.LogKey);
                return null;
            }
        }

        private static Timer Start(double seconds, Action work)
        {
            var timer = new Timer(seconds * 1000);
            timer.Elapsed += (sender, e) => work();
            timer.Start();
            return timer;
        }

        internal static void RunApp(AppRunConfiguration config)
        {
            lock (runsToday)
            {
                if (today != DateTime.UtcNow.Date)
                {
                    today = DateTime.UtcNow.Date;
                    runsToday.Clear();
                }
                int runs;
                runsToday.TryGetValue(config.AppName, out runs);
                if (config.Occurrence > 0 && runs >= config.Occurrence)
                    return;
                Process process = InitiateProcess(config.AppPath, config.Parm, config.IsAdmin);
                if (process == null)
                    return;
                runsToday[config.AppName] = runs + 1;
                Running.Add(new RunningApp { Config = config, Process = process, Started = DateTime.UtcNow });
            }
        }

        internal static void EndOverdueApps()
        {
            lock (runsToday)
            {
                foreach (RunningApp app in Running.ToList())
                {
                    if (!app.Process.HasExited && app.Config.KillMin > 0 && DateTime.UtcNow - app.Started >= TimeSpan.FromMinutes(app.Config.KillMin))
                        app.Process.Kill();
                    if (app.Process.HasExited || app.Process.WaitForExit(1000))
                        Running.Remove(app);
                }
            }
        }
    }

    class RunningApp
    {
        public AppRunConfiguration Config { get; set; }
        public Process Process { get; set; }
        public DateTime Started { get; set; }
    }
}
