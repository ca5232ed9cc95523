using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using ELBL.Logging;
using ELCrypt;
using ELMod.Logging;
using ELMod.PCInfo;
using ELMod.Scheduler;
using ELMod.Updater;
using Newtonsoft.Json;
using OtherSvcEL.Helper;
using Xunit;
using FileInfo = ELBL.Directories.FileInfo;
using Svc = OtherSvcEL.OtherSvcEL;

namespace Tests
{
    public class OtherSvcELTests
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static void Call(object target, string method, params object[] args) =>
            typeof(Svc).GetMethod(method, Hidden).Invoke(target, args);

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 150 && !done(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void StartFetchesTheUsersConfigurationAndRunsItsLogonApps()
        {
            string folder = StandIn.Folder();
            FileInfo.elpExeConfig = folder + "exe.json";
            FileInfo.elpServiceTimerConfig = folder + "timers.json";
            FileInfo.elpAppsessionConfig = folder + "sessions.json";
            File.Delete("elp-apps.log");
            var service = new Svc();
            // As under the service host: the constructor's own start has run before OnStart.
            Until(() => Svc._timer != null);
            Call(service, "OnStart", new object[] { new string[0] });
            Until(() => Svc.isInitialized && File.Exists("elp-apps.log"));

            Assert.Equal(Environment.UserName, Svc.useraccount);
            Assert.Equal("ScheduledApp", JsonConvert.DeserializeObject<AppRunConfiguration[]>(File.ReadAllText(FileInfo.elpExeConfig)).Single().AppName);
            Assert.Equal(4, JsonConvert.DeserializeObject<ServiceTimerModel[]>(File.ReadAllText(FileInfo.elpServiceTimerConfig)).Length);
            Assert.Equal(new[] { "AppReview", "LogPush", "AppRun" }, ServiceScheduler.eventTimerMapping.Keys);
            Assert.Contains("ScheduledApp", Scheduler.Timers.Keys);
            Until(() => File.ReadAllLines("elp-apps.log").Length > 0);
            Assert.Equal("session", File.ReadAllLines("elp-apps.log").Single());
            // After a logoff, the next logon runs the logon apps again.
            foreach (var reason in new[] { SessionChangeReason.SessionLogoff, SessionChangeReason.SessionLogon })
                Call(service, "OnSessionChange", Activator.CreateInstance(typeof(SessionChangeDescription), Hidden, null, new object[] { reason, 1 }, null));
            Until(() => File.ReadAllLines("elp-apps.log").Length > 1);
            Assert.Equal(2, File.ReadAllLines("elp-apps.log").Length);
            // The watchdog: Mono has no Service Control Manager, so no service is found.
            Assert.True(Svc._timer.Enabled);
            Assert.False(OtherSvcEL.Review.WService.isServiceInstalled("Echolock"));

            Call(service, "OnStop");
            Assert.Empty(Scheduler.Timers);
        }

        [Fact]
        public void ScheduledAppsRunOnTheirIntervalAndEndAfterKillMin()
        {
            string runs = StandIn.Folder() + "runs.log";
            var twice = new AppRunConfiguration { AppName = "Twice", AppPath = "/bin/sh", Parm = "-c \"echo run >> " + runs + "\"", TimeInterval = 1, Occurrence = 2, KillMin = 1 };
            var sleeper = new AppRunConfiguration { AppName = "Sleeper", AppPath = "/bin/sleep", Parm = "600", TimeInterval = 1, Occurrence = 1, KillMin = 1 };
            Scheduler.InitializeSchedulers(new[] { twice, sleeper }, Environment.UserName, 3600);
            Thread.Sleep(3600);
            Assert.Equal(2, File.ReadAllLines(runs).Length);
            RunningApp running = Scheduler.Running.Single(r => r.Config == sleeper);
            Scheduler.EndOverdueApps();
            Assert.False(running.Process.HasExited);
            running.Started = DateTime.UtcNow.AddMinutes(-1);
            Scheduler.EndOverdueApps();
            Assert.True(running.Process.HasExited);
            Scheduler.TerminateSchedulers(new[] { twice, sleeper }, Scheduler.Timers);
            Assert.Empty(Scheduler.Timers);
        }

        [Fact]
        public void LockRunsItsAppsWithinTheDailyThrottleAndItsTimersWithinTriggerCount()
        {
            string folder = StandIn.Folder(), runs = folder + "lock.log";
            FileInfo.elpAppsessionConfig = folder + "sessions.json";
            File.WriteAllText(FileInfo.elpAppsessionConfig, JsonConvert.SerializeObject(new[]
                { new AppSessionRunModel { AppName = "LockApp", AppPath = "/bin/sh", Parm = "-c \"echo lock >> " + runs + "\"", IsLock = true } }));
            var timer = new ServiceTimerModel { EventName = "Refresh", IsLockTrigger = true, TriggerCount = 1, IsActive = true };
            Svc.useraccount = Environment.UserName;
            Svc.serviceTimers = new[] { timer };
            Svc.runConfigurations = new[] { new AppRunConfiguration { AppName = "LockApp", Occurrence = 1 } };
            Svc._appTrigList = new List<OtherSvcEL.AppTriggerInfo>();

            for (int i = 0; i < 4; i++)
                Call(null, "LockTrigger");
            Until(() => File.Exists(runs) && File.ReadAllLines(runs).Length >= 2);
            Thread.Sleep(300);
            Assert.Equal(2, File.ReadAllLines(runs).Length);
            Assert.Equal(2, timer.CurrentCount);

            Svc._appTrigList.Single().TriggerOn = DateTime.UtcNow.Date.AddDays(-1);
            Call(null, "LockTrigger");
            Until(() => File.ReadAllLines(runs).Length >= 3);
            Assert.Equal(3, File.ReadAllLines(runs).Length);
        }

        [Fact]
        public void ErrorLogIsGroupedAndPushedAndARefusedLineStays()
        {
            string folder = StandIn.Folder(), mark = Guid.NewGuid().ToString("N");
            FileInfo.configErrStgFile = folder + "err_stg.dat";
            FileInfo.configErrLndFile = folder + "err_lnd.dat";
            var record = new ErrorLogModel { UserAccount = "root", HostName = "PC1", EventDetails = "test", ErrorMessage = mark, ErrorOn = DateTime.UtcNow };
            Logger.WriteLog(record, FileInfo.configErrStgFile, LogPusher.LogKey);
            Logger.WriteLog(record, FileInfo.configErrStgFile, LogPusher.LogKey);
            record.UserAccount = "nobody-known";
            Logger.WriteLog(record, FileInfo.configErrStgFile, LogPusher.LogKey);

            ServiceScheduler.InitializeService(new ServiceTimerModel { EventName = "LogPush" }, new UserHostModel { UserAccount = "root" });
            Assert.Single(StandIn.Held("PushErrorLog"), e => (string)e["ErrorMessage"] == mark);
            Assert.Empty(File.ReadAllLines(FileInfo.configErrStgFile));
            string left = Crypto.Decrypt(File.ReadAllLines(FileInfo.configErrLndFile).Single(), LogPusher.LogKey);
            Assert.Equal("nobody-known", JsonConvert.DeserializeObject<ErrorLogModel>(left).UserAccount);

            // A line that does not decrypt stays, and the lines around it are still sent.
            record.UserAccount = "root";
            record.ErrorMessage = mark + "-next";
            Logger.WriteLog(record, FileInfo.configErrStgFile, LogPusher.LogKey);
            File.AppendAllLines(FileInfo.configErrStgFile, new[] { "not a log line" });
            ServiceScheduler.InitializeService(new ServiceTimerModel { EventName = "LogPush" }, new UserHostModel { UserAccount = "root" });
            Assert.Single(StandIn.Held("PushErrorLog"), e => (string)e["ErrorMessage"] == mark + "-next");
            Assert.Equal(new[] { left, "not a log line" }, File.ReadAllLines(FileInfo.configErrLndFile).Select(line => line == "not a log line" ? line : Crypto.Decrypt(line, LogPusher.LogKey)));
        }

        [Fact]
        public void AppRunCachesTheUsersTableUnlessLocked()
        {
            Svc.useraccount = "root";
            Svc.IsLocked = false;
            AppRun._masterConfig.Clear();
            AppRun.GetConfigInfo("root");
            RAppConfig cached = AppRun._masterConfig.Single();
            Assert.Equal("report", cached.Datatable.Rows[0]["AppName"]);

            Svc.IsLocked = true;
            cached.Datatable = new DataTable();
            AppRun.GetConfigInfo("root");
            Assert.Same(cached, AppRun._masterConfig.Single());
            Assert.Equal(0, cached.Datatable.Rows.Count);
            Svc.IsLocked = false;
        }
    }
}
