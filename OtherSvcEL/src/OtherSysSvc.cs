/*
 * Runs as a Windows service that tracks the signed-in user and starts configured programs when a
 * session logs on, locks or unlocks. Construction fills the host and user details in the
 * background. OnStart and session events then drive AppScheduler, which loads configuration once
 * and starts timers, and the logon, lock and unlock triggers, which launch the apps in the session
 * run list. All of these paths share static fields, chiefly useraccount, UserHost, the three
 * configuration arrays and the daily trigger history _appTrigList. SetConfig refreshes the arrays,
 * and ProjectInstaller registers the service to start automatically as LocalSystem.
 */
using ELBL;
using ELBL.Directories;
using ELMod.Logging;
using ELMod.PCInfo;
using ELMod.Updater;
using Newtonsoft.Json;
using OtherSvcEL.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace OtherSvcEL
{
	public class OtherSvcEL : ServiceBase
	{
		/// <summary>
		/// Current user name, empty until Initialize or a session event sets it; the triggers and
		/// AppScheduler skip their work while it is empty or equals "system" in any letter case.
		/// </summary>
		internal static string useraccount = string.Empty;
		internal static string hostname = Environment.MachineName;
		/// <summary>
		/// Host descriptor passed to every configuration and scheduler call; each session-change
		/// branch keeps its UserAccount equal to useraccount.
		/// </summary>
		internal static ELMod.PCInfo.UserHostModel UserHost = new ELMod.PCInfo.UserHostModel();
		/// <summary>
		/// Per-app run settings; ReviewAppTriggerRun reads an entry's Occurrence as the daily limit
		/// for one trigger kind.
		/// </summary>
		internal static ELMod.Scheduler.AppRunConfiguration[] runConfigurations;
		internal static bool IsLocked = false;
		/// <summary>
		/// Session id of the last logoff, set back to 0 by logon, lock, unlock and connect; the
		/// disconnect branches compare against it.
		/// </summary>
		internal static int loggedOffSession = 0;
		internal static Dictionary<string, System.Timers.Timer> eventTimerMapping = new Dictionary<string, System.Timers.Timer>();
		/// <summary>
		/// Becomes true only through AppScheduler; while false, each logon and unlock retries the
		/// scheduler.
		/// </summary>
		internal static bool isInitialized = false;
		/// <summary>
		/// Set by LogonTrigger once its user check passes and cleared on logoff, so each logon runs
		/// the logon apps a single time.
		/// </summary>
		internal static bool isLogonTrigger = false;
		internal static ELMod.Scheduler.AppSessionRunModel[] appSessionRuns;
		/// <summary>
		/// Event timers whose IsLockTrigger and IsUnLockTrigger flags, CurrentCount and
		/// TriggerCount drive the lock and unlock triggers.
		/// </summary>
		internal static ELMod.Updater.ServiceTimerModel[] serviceTimers;
		internal static System.Timers.Timer _timer;
		/// <summary>
		/// One record per app and trigger kind, holding a run count and a UTC date; it is replaced
		/// with an empty list on start, stop, logon, logoff and disconnect, which resets every
		/// daily limit.
		/// </summary>
		internal static List<AppTriggerInfo> _appTrigList = new List<AppTriggerInfo>();
		private IContainer components = null;

		/// <summary>
		/// Initialize runs on a thread-pool task, so the constructor returns without waiting on the
		/// user and BIOS lookups, and OnStart can begin before UserHost is filled.
		/// </summary>
		public OtherSvcEL()
		{
			InitializeComponent();
			ELBL.Logs.LogTest($"Initialize: {System.DateTime.Now}");
			Task.Run(() =>
			{
				Initialize();
			});
		}

		protected override void OnStart(string[] args)
		{
			// Clears the trigger history and then runs the scheduler and the logon trigger
			// concurrently; AppScheduler is synchronized, so it runs one call at a time even when
			// LogonTrigger queues another.
			_appTrigList = new List<AppTriggerInfo>();
			Task.Run(() =>
			{
				AppScheduler();
			});
			Task.Run(() =>
			{
				LogonTrigger();
			});
		}

		/// <summary>
		/// Fills UserHost and FileInfo with the user, host name and BIOS serial, then starts the
		/// service-check timer. If a lookup throws, the timer is never created, and the error is
		/// logged with whatever user and tag were set.
		/// </summary>
		private static void Initialize()
		{
			try
			{
				ELBL.Logs.LogTest($"Initialize Started: {DateTime.Now}");
				useraccount = MngObject.GetUsernamefromMngObject();
				UserHost.HostName = hostname;
				UserHost.ServiceTag = MngObject.GetBiosSNo();
				UserHost.UserAccount = useraccount;
				UserHost.OperatingSystem = "Windows";
				ELBL.Directories.FileInfo.username = useraccount;
				ELBL.Directories.FileInfo.serviceTag = UserHost.ServiceTag;

				// 180000 ms is three minutes; System.Timers.Timer repeats by default, so the
				// installed-service check runs every three minutes on a pool thread.
				_timer = new System.Timers.Timer(180000);
				_timer.Elapsed += (object sender, ElapsedEventArgs e) =>
				{
					global::OtherSvcEL.Review.WService.isServiceInstalled("Echolock");
				};
				_timer.Start();
			}
			catch (Exception ex)
			{
				ELBL.Logs.LogTest($"Initialize: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
				ELBL.Logging.Logger.WriteLog(new ErrorLogModel()
				{
					ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
					ErrorOn = DateTime.UtcNow,
					EventDetails = "OtherSvcEL.Initialize",
					HostName = Environment.MachineName,
					UserAccount = useraccount,
					ServiceTag = UserHost.ServiceTag
				}, ELBL.Directories.FileInfo.configErrStgFile, LogPusher.LogKey);
			}
		}

		/// <summary>
		/// Clears the history, logs the stop, stops the check timer and then ends the scheduler
		/// timers held by Helper.Scheduler.
		/// </summary>
		protected override void OnStop()
		{
			_appTrigList = new List<AppTriggerInfo>();
			Logs.ErrorLogWrite("OtherSvc", "OnStop", ELBL.Directories.FileInfo.configErrStgFile);
			KillSvcTimer();
			global::OtherSvcEL.Helper.Scheduler.TerminateSchedulers(runConfigurations, global::OtherSvcEL.Helper.Scheduler.Timers);
		}

		/// <summary>
		/// Any exception is swallowed, including the one raised when _timer is still null because
		/// Initialize failed or has not run, so OnStop still reaches TerminateSchedulers.
		/// </summary>
		private static void KillSvcTimer()
		{
			try
			{
				_appTrigList = new List<AppTriggerInfo>();
				_timer.Stop();
				_timer.Dispose();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Each branch refreshes useraccount, UserHost.UserAccount and FileInfo.username for the
		/// session, so later triggers and logs name the right user. Logon starts LogonTrigger on a
		/// task, while lock and unlock run their triggers on the event call itself.
		/// </summary>
		protected override void OnSessionChange(SessionChangeDescription session)
		{
			if (session.Reason == SessionChangeReason.SessionLogon)
			{
				loggedOffSession = 0;
				useraccount = userInfo.GetNtUserName(session.SessionId);
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				_appTrigList = new List<AppTriggerInfo>();
				Task.Run(() =>
				{
					LogonTrigger();
				});
			}
			else if (session.Reason == SessionChangeReason.SessionLock)
			{
				IsLocked = true;
				loggedOffSession = 0;
				useraccount = userInfo.GetNtUserName(session.SessionId);
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				LockTrigger();
			}
			else if (session.Reason == SessionChangeReason.SessionUnlock)
			{
				IsLocked = false; loggedOffSession = 0;
				useraccount = userInfo.GetNtUserName(session.SessionId);
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				// An unlock seen before any logon trigger has run, for example the first unlock
				// after a logoff, runs the logon apps instead of the unlock apps.
				if (!isLogonTrigger) LogonTrigger();
				else UnLockTrigger();
				// Unlock also retries the scheduler if no earlier attempt succeeded.
				if (!isInitialized)
				{
					Task.Run(() =>
					{
						AppScheduler();
					});
				}
			}
			else if (session.Reason == SessionChangeReason.SessionLogoff)
			{
				// The id is kept so that a following disconnect of the same session can be told
				// apart from others.
				loggedOffSession = session.SessionId;
				// The next logon runs the logon apps again.
				isLogonTrigger = false;
				useraccount = userInfo.GetDisconnectUser(loggedOffSession, "");
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				_appTrigList = new List<AppTriggerInfo>();
			}
			else if (session.Reason == SessionChangeReason.ConsoleDisconnect)
			{
				// When the disconnecting session is the one just logged off, GetDisconnectUser
				// receives "Del"; otherwise it is asked about loggedOffSession, which is 0 if no
				// logoff was recorded.
				if (loggedOffSession == session.SessionId)
					useraccount = userInfo.GetDisconnectUser(session.SessionId, "Del");
				else
					useraccount = userInfo.GetDisconnectUser(loggedOffSession, "");
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				_appTrigList = new List<AppTriggerInfo>();
			}
			else if (session.Reason == SessionChangeReason.RemoteDisconnect)
			{
				if (loggedOffSession == session.SessionId)
					useraccount = userInfo.GetDisconnectUser(session.SessionId, "Del");
				else
					useraccount = userInfo.GetDisconnectUser(loggedOffSession, "");
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
				_appTrigList = new List<AppTriggerInfo>();
			}
			else if (session.Reason == SessionChangeReason.ConsoleConnect)
			{
				loggedOffSession = 0;
				useraccount = userInfo.GetNtUserName(session.SessionId);
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
			}
			else if (session.Reason == SessionChangeReason.RemoteConnect || session.Reason == SessionChangeReason.SessionRemoteControl)
			{
				loggedOffSession = 0;
				useraccount = userInfo.GetNtUserName(session.SessionId);
				UserHost.UserAccount = useraccount;
				ELBL.Directories.FileInfo.username = useraccount;
			}
		}

		/// <summary>
		/// Loads configuration and starts the schedulers once per process. isInitialized becomes
		/// true only when both serviceTimers and runConfigurations are non-empty. Otherwise a later
		/// logon or unlock retries the whole block, including ServiceScheduler.Initialize. Callers
		/// take turns, so starts that meet do not initialize twice.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		internal static void AppScheduler()
		{
			// MapUser runs first, so the user check below sees the user of the current active
			// session.
			MapUser();
			ELBL.Logs.LogTest($"AppScheduler Started: {useraccount}|{isInitialized}{System.DateTime.Now}");
			bool _success = false;
			try
			{
				//If the store is not initiated and valid user was found then move forward execution.
				if (!string.IsNullOrEmpty(useraccount) && useraccount.ToLower() != "system" && !isInitialized)
				{
					ELBL.Directories.FileInfo.username = useraccount;
					ELBL.Logs.LogTest($"AppScheduler Started _IsInitiated: {DateTime.Now}");
					// The configuration service is called with UserHost before SetConfig(0) reads
					// all three arrays.
					global::OtherSvcEL.Helper.ServiceCaller.GetConfigurations(UserHost);
					SetConfig(0);
					if (serviceTimers != null && serviceTimers.Any())
					{
						ServiceScheduler.Initialize(serviceTimers, UserHost);
						_success = true;
						if (runConfigurations != null && runConfigurations.Any())
						{
							// Passes the TimeIntervalSec of the timer whose EventName is
							// "AppReview", or null when no such entry exists.
							global::OtherSvcEL.Helper.Scheduler.InitializeSchedulers(runConfigurations, useraccount, serviceTimers?.FirstOrDefault(x => x.EventName == "AppReview")?.TimeIntervalSec);
							_success = true;
						}
						else
						{
							ELBL.Logs.LogTest($"runConfigurations is null: |{DateTime.Now}");
							_success = false;
						}
					}
					else
					{
						ELBL.Logs.LogTest($"serviceTimers is null: |{DateTime.Now}");
						_success = false;
					}
				}

				// When the user is empty, is "system" or initialization has already happened,
				// _success stays false and isInitialized is left as it was.
				if (_success)
					isInitialized = true;
			}
			catch (Exception ex)
			{
				ELBL.Logs.LogTest($"AppScheduler: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
				ELBL.Logging.Logger.WriteLog(new ErrorLogModel()
				{
					ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
					ErrorOn = DateTime.UtcNow,
					EventDetails = "OtherSvcEL.AppScheduler",
					HostName = Environment.MachineName,
					UserAccount = useraccount,
					ServiceTag = UserHost.ServiceTag
				}, ELBL.Directories.FileInfo.configErrStgFile, LogPusher.LogKey);
			}
		}

		/// <summary>
		/// Runs only for a real user. With TriggerCount 2 a timer fires on locks at counts 0, 1 and
		/// 2; at count 3 the next lock resets it to 0 and restarts its timer if IsReset is set, but
		/// fires nothing on that lock.
		/// </summary>
		private static void LockTrigger()
		{
			try
			{
				if (!string.IsNullOrEmpty(useraccount) && useraccount.ToLower() != "system")
				{
					// Without timers it reloads all three arrays; otherwise it reloads only the
					// session app list, which keeps the in-memory timer objects and their
					// CurrentCount values.
					if (serviceTimers == null)
						SetConfig(0);
					else
						SetConfig(1);

					if (serviceTimers != null)
					{
						foreach (var svcTimer in serviceTimers.Where(x => x.IsLockTrigger))
						{
							//Set new service time.
							if (svcTimer.CurrentCount > svcTimer.TriggerCount)
							{
								// A timer with IsReset unset, or with no entry in
								// ServiceScheduler.eventTimerMapping, stays past its limit and
								// never fires on lock again until serviceTimers is reloaded.
								if (svcTimer.IsReset && ServiceScheduler.eventTimerMapping.ContainsKey(svcTimer.EventName))
								{
									svcTimer.CurrentCount = 0;
									if (ServiceScheduler.eventTimerMapping[svcTimer.EventName].Enabled)
										ServiceScheduler.eventTimerMapping[svcTimer.EventName].Stop();
									// Stopping before Start restarts the interval from now.
									ServiceScheduler.eventTimerMapping[svcTimer.EventName].Start();
								}
							}
							else
							{
								//Trigger only current count is less then trigger count.
								ServiceScheduler.InitializeService(svcTimer, UserHost);
								svcTimer.CurrentCount++;
							}
						}
					}
					else
						ELBL.Logs.LogTest($"LockTrigger serviceTimers null: {ELBL.Directories.FileInfo.username}|{DateTime.Now}");

					//AppSessionSchedule
					if (appSessionRuns != null)
					{
						foreach (var appRun in appSessionRuns.Where(x => x.IsLock))
						{
							// A lock app starts only when ReviewAppTriggerRun allows it under its
							// daily limit.
							if (ReviewAppTriggerRun("Lock", appRun.AppName))
                                global::OtherSvcEL.Helper.Scheduler.InitiateProcess(appRun.AppPath, appRun.Parm, appRun.IsAdmin);
						}
					}
					else
						ELBL.Logs.LogTest($"LockTrigger AppSessionRuns null: {ELBL.Directories.FileInfo.username}|{DateTime.Now}");
				}
			}
			catch (Exception ex)
			{
				ELBL.Logs.LogTest($"LockTrigger: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
				ELBL.Logging.Logger.WriteLog(new ErrorLogModel()
				{
					ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
					ErrorOn = DateTime.UtcNow,
					EventDetails = "OtherSvcEL.LockTrigger",
					HostName = Environment.MachineName,
					UserAccount = useraccount,
					ServiceTag = UserHost.ServiceTag
				}, ELBL.Directories.FileInfo.configErrStgFile, LogPusher.LogKey);
			}
		}

		/// <summary>
		/// Mirrors LockTrigger for IsUnLockTrigger timers and IsUnlock apps, but it has no user
		/// check and relies on the caller having just set useraccount.
		/// </summary>
		private static void UnLockTrigger()
		{
			try
			{
				if (serviceTimers == null)
					SetConfig(0);
				else
					SetConfig(1);

				if (serviceTimers != null)
				{
					foreach (var svcTimer in serviceTimers.Where(x => x.IsUnLockTrigger))
					{
						//Set new service time.
						if (svcTimer.CurrentCount > svcTimer.TriggerCount)
						{
							if (svcTimer.IsReset && ServiceScheduler.eventTimerMapping.ContainsKey(svcTimer.EventName))
							{
								svcTimer.CurrentCount = 0;
								if (ServiceScheduler.eventTimerMapping[svcTimer.EventName].Enabled)
									ServiceScheduler.eventTimerMapping[svcTimer.EventName].Stop();
								ServiceScheduler.eventTimerMapping[svcTimer.EventName].Start();
							}
						}
						else
						{
							//Trigger only current count is less then trigger count.
							ServiceScheduler.InitializeService(svcTimer, UserHost);
							svcTimer.CurrentCount++;
						}
					}
				}
				else
					ELBL.Logs.LogTest($"UnLockTrigger serviceTimers null: {ELBL.Directories.FileInfo.username}|{DateTime.Now}");

				if (appSessionRuns != null)
				{
					foreach (var appRun in appSessionRuns.Where(x => x.IsUnlock))
					{
						if (ReviewAppTriggerRun("Unlock", appRun.AppName))
                            global::OtherSvcEL.Helper.Scheduler.InitiateProcess(appRun.AppPath, appRun.Parm, appRun.IsAdmin);
					}
				}
				else
					ELBL.Logs.LogTest($"UnLockTrigger appSessionRuns null: {ELBL.Directories.FileInfo.username}|{DateTime.Now}");
			}
			catch (Exception ex)
			{
				ELBL.Logs.LogTest($"UnLockTrigger: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
				ELBL.Logging.Logger.WriteLog(new ErrorLogModel()
				{
					ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
					ErrorOn = DateTime.UtcNow,
					EventDetails = "OtherSvcEL.UnLockTrigger",
					HostName = Environment.MachineName,
					UserAccount = useraccount,
					ServiceTag = UserHost.ServiceTag
				}, ELBL.Directories.FileInfo.configErrStgFile, LogPusher.LogKey);
			}
		}

		/// <summary>
		/// Decides whether an app may start for a trigger kind, matching records by app name
		/// ignoring case and by exact TriggerAt, and records the run. With Occurrence 2, the calls
		/// on one day leave counts 1, 2 and 3 and all run; the fourth sees 3 &gt; 2 and is blocked.
		/// </summary>
		private static bool ReviewAppTriggerRun(string TriggerAt, string AppName)
		{
			bool canRun = true;
			try
			{
				if (_appTrigList != null && _appTrigList.Count > 0)
				{
					// If runConfigurations is still null after the reload, the next line throws
					// and the catch lets the app run.
					if (runConfigurations == null) SetConfig(0);
					var maxCount = runConfigurations.FirstOrDefault(x => x.AppName.ToLower() == AppName.ToLower())?.Occurrence;
					List<AppTriggerInfo> matchingRuns = _appTrigList.Where(x => x.AppName.ToLower() == AppName.ToLower() && x.TriggerAt == TriggerAt).ToList();
					var triggerCount = _appTrigList.Where(x => x.AppName.ToLower() == AppName.ToLower() && x.TriggerAt == TriggerAt).Select(x => x.TriggerCount).FirstOrDefault();
					var lastRunDate = _appTrigList.Where(x => x.AppName.ToLower() == AppName.ToLower() && x.TriggerAt == TriggerAt).Select(x => x.TriggerOn).FirstOrDefault();
					var today = DateTime.UtcNow.Date;
					// A missing or null Occurrence makes maxCount > 0 false, so the app is never
					// blocked; a record from an earlier day is also never blocked.
					if (maxCount > 0 && lastRunDate != DateTime.MinValue && triggerCount > maxCount && lastRunDate == today)
					{
						canRun = false;
					}
					else
					{
						// A first run for the pair adds a record with count 1, a record from an
						// earlier date is reset to count 1 for today, and a record from today is
						// incremented.
						if (matchingRuns == null || matchingRuns.Count == 0)
							_appTrigList.Add(new AppTriggerInfo() { AppName = AppName, TriggerCount = 1, TriggerAt = TriggerAt, TriggerOn = DateTime.UtcNow.Date });
						else if (lastRunDate != today)
							_appTrigList.Where(x => x.AppName.ToLower() == AppName.ToLower() && x.TriggerAt == TriggerAt).ToList().ForEach(f => { f.TriggerCount = 1; f.TriggerOn = today; });
						else
							_appTrigList.Where(x => x.AppName.ToLower() == AppName.ToLower()  && x.TriggerAt == TriggerAt).Select(s => s.TriggerCount = (triggerCount + 1)).ToList();
						canRun = true;
					}
				}
				else
				{
					// With an empty history the record is added and the app runs without reading
					// any configuration.
					_appTrigList.Add(new AppTriggerInfo() { AppName = AppName, TriggerCount = 1, TriggerAt = TriggerAt , TriggerOn = DateTime.UtcNow.Date});
					canRun = true;
				}
			}
			catch (Exception)
			{
				// Any failure allows the run.
				canRun = true;
			}
			return canRun;
		}


		/// <summary>
		/// Resolves the user of the active session, falls back to the management-object lookup when
		/// that is empty or throws, and then copies the result to UserHost and FileInfo.
		/// </summary>
		private static void MapUser()
		{
			try
			{
				useraccount = userInfo.GetNtUserName((int)userInfo.GetSessionId());
				if (string.IsNullOrEmpty(useraccount)) useraccount = MngObject.GetUsernamefromMngObject();
			}
			catch (Exception)
			{
				useraccount = MngObject.GetUsernamefromMngObject();
			}
			UserHost.UserAccount = useraccount;
			ELBL.Directories.FileInfo.username = useraccount;
		}

		/// <summary>
		/// Runs the logon apps once per logon. isLogonTrigger is set before the work, and a logoff
		/// sets it back to false.
		/// </summary>
		private static void LogonTrigger()
		{
			try
			{
				MapUser();
				ELBL.Logs.LogTest($"LogonTrigger Started: {useraccount}{System.DateTime.Now}");
				// The flag is claimed before the two-second pause, so a second caller during that
				// window already sees it true and skips the apps.
				if (!string.IsNullOrEmpty(useraccount) && useraccount.ToLower() != "system" && !isLogonTrigger)
				{
					isLogonTrigger = true;
					Thread.Sleep(2000);
					ELBL.Logs.LogTest($"LogonTrigger Started: {DateTime.Now}");
					global::OtherSvcEL.Helper.ServiceCaller.GetConfigurations(UserHost);
					SetConfig(0);
					if (appSessionRuns != null)
					{
						// Logon apps bypass ReviewAppTriggerRun, so no daily limit applies to
						// them.
						foreach (var appRun in appSessionRuns.Where(x => x.IsLogon))
						{
                            global::OtherSvcEL.Helper.Scheduler.InitiateProcess(appRun.AppPath, appRun.Parm, appRun.IsAdmin);
						}
					}
					else
						ELBL.Logs.LogTest($"LogonTrigger appSessionRuns null: {ELBL.Directories.FileInfo.username}|{DateTime.Now}");
				}
				else
					ELBL.Logs.LogTest($"LogonTrigger useraccount null: {isLogonTrigger}|{ELBL.Directories.FileInfo.username}|{DateTime.Now}");
				// This runs even when the user check failed, so every logon attempt retries
				// initialization until it succeeds.
				if (!isInitialized)
				{
					Task.Run(() =>
					{
						AppScheduler();
					});
				}

			}
			catch (Exception ex)
			{
				ELBL.Logs.LogTest($"LogonTrigger: {ELBL.Logs.ErrorInfoLoop(ex)} {DateTime.Now}");
				ELBL.Logging.Logger.WriteLog(new ErrorLogModel()
				{
					ErrorMessage = ELBL.Logs.ErrorInfoLoop(ex),
					ErrorOn = DateTime.UtcNow,
					EventDetails = "OtherSvcEL.LogonTrigger",
					HostName = Environment.MachineName,
					UserAccount = useraccount,
					ServiceTag = UserHost.ServiceTag
				}, ELBL.Directories.FileInfo.configErrStgFile, LogPusher.LogKey);
			}
		}


		/// <summary>
		/// A parm of 0 reloads all three arrays and 1 reloads only the session app list; any other
		/// value changes nothing.
		/// </summary>
		private static void SetConfig(int parm = 0)
		{
			if (parm == 0)
			{
				// Run settings and timers are read with UserHost and a configuration API route,
				// while the session app list is read from its file path alone.
				runConfigurations = ELBL.DB.ConfigurationManager.ReadConfigurations<ELMod.PCInfo.UserHostModel, ELMod.Scheduler.AppRunConfiguration>(ELBL.Directories.FileInfo.elpExeConfig, UserHost, "ELPConfigurationAppService", "api/Configuration/GetAppRunInfo");
				serviceTimers = ELBL.DB.ConfigurationManager.ReadConfigurations<ELMod.PCInfo.UserHostModel, ELMod.Updater.ServiceTimerModel>(ELBL.Directories.FileInfo.elpServiceTimerConfig, UserHost, "ELPConfigurationAppService", "api/Configuration/GetServiceTimers");
				appSessionRuns = ELBL.DB.ConfigurationManager.ReadConfigurationsOnly<ELMod.Scheduler.AppSessionRunModel>(ELBL.Directories.FileInfo.elpAppsessionConfig);
			}
			if (parm == 1)
			{
				appSessionRuns = ELBL.DB.ConfigurationManager.ReadConfigurationsOnly<ELMod.Scheduler.AppSessionRunModel>(ELBL.Directories.FileInfo.elpAppsessionConfig);
			}
		}

		private static void GetConfig()
		{
		}

		internal static void DebugSvg()
		{

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Without CanHandleSessionChangeEvent set to true, OnSessionChange is never called;
		/// ServiceName matches the name the installer registers.
		/// </summary>
		private void InitializeComponent()
		{
			this.CanHandleSessionChangeEvent = true;
			this.ServiceName = "OtherSysSvc";
		}
	}

	/// <summary>
	/// RunInstaller(true) lets installer tools find this class; it installs the service as
	/// LocalSystem with automatic start under the same name that InitializeComponent sets.
	/// </summary>
	[RunInstaller(true)]
	public class ProjectInstaller : Installer
	{
		#region Member Objects
		private IContainer components = null;
		private ServiceProcessInstaller serviceProcessInstaller = new ServiceProcessInstaller();
		private ServiceInstaller _serviceInstaller = new ServiceInstaller();
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectInstaller()
		{
			InitializeComponent();
			serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
			_serviceInstaller.DisplayName = "OtherSysSvc";
			_serviceInstaller.Description = "Other System Services EL";
			_serviceInstaller.StartType = ServiceStartMode.Automatic;
			_serviceInstaller.ServiceName = "OtherSysSvc";
			this.Installers.Add(serviceProcessInstaller);
			this.Installers.Add(_serviceInstaller);
		}

		/// <summary>
		/// Install, Commit, Rollback and Uninstall only defer to the base Installer, which runs the
		/// two child installers added in the constructor.
		/// </summary>
		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);
		}

		public override void Commit(System.Collections.IDictionary savedState)
		{
			base.Commit(savedState);
		}

		public override void Rollback(System.Collections.IDictionary savedState)
		{
			base.Rollback(savedState);
		}

		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			base.Uninstall(savedState);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		#endregion

	}
}
