using System;
using System.Collections.Generic;
using SelneRio.ServerApi.Model;
using EchoLockBL.ErrorLog;
using EchoLockBL.Helper;
using EchoLockBL.LogWrite;
using EchoLockBL.SysInfo;
using Newtonsoft.Json;

namespace EchoLockBL.SessionWrapper
{
    public class SessionManage
    {
        private static List<string> EventLogWatcher = new List<string>();
        private static List<string> UnLockEventLogWatcher = new List<string>();
        private static List<string> MultisessionLogWatcher = new List<string>();

        internal static string _lastNtUser = "";
        internal static string _SessionID = "";

        /// <summary>
        /// Maps a session reason name to its numeric event type id. Names not listed give -1, so a
        /// misspelt or new reason is still logged, with EventTypeId -1.
        /// </summary>
        static int GetEventTypeId(string SessionReason)
        {
            int result = -1;

            switch (SessionReason)
            {
                case "SessionLogoff":
                    result = 0;
                    break;
                case "SessionLogon":
                    result = 1;
                    break;
                case "SessionLock":
                    result = 2;
                    break;
                case "SessionUnlock":
                    result = 3;
                    break;
                case "LogOndeniedbyEchoLock":
                    result = 4;
                    break;
                case "ConsoleConnect":
                    result = 5;
                    break;
                case "ConsoleDisconnect":
                    result = 6;
                    break;
                case "InvalidPassword":
                    result = 10;
                    break;
                case "AccountLockedOut":
                    result = 12;
                    break;
                case "PasswordChanged":
                    result = 13;
                    break;
                case "RemoteConnect":
                    result = 14;
                    break;
                case "RemoteDisconnect":
                    result = 15;
                    break;
                case "SystemTurnOff":
                    result = 16;
                    break;
                case "ServiceStart":
                    result = 17;
                    break;
                case "ServiceStopped":
                    result = 18;
                    break;
                case "SessionRemoteControl":
                    result = 19;
                    break;
                case "EchoLockInstalled":
                    result = 21;
                    break;
                case "EchoLockUnInstalled":
                    result = 22;
                    break;
                // Install-Issue shares id 22 with EchoLockUnInstalled, so the two cannot be told
                // apart from EventTypeId alone.
                case "Install-Issue":
                    result = 22;
                    break;
                case "Re-Installed":
                    result = 23;
                    break;
                case "InstallStarted":
                    result = 24;
                    break;
                case "InstallCompleted":
                    result = 25;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Session Log Record.
        /// </summary>
        public static void WriteSessionEventLog(int SessionNo, string SessionReasons, string UserAccount = "")
        {

            try
            {
                // Remote and console connect or disconnect events with no real account, either
                // empty or "System", are dropped entirely. Any other reason with such an account
                // goes on to the user name lookup below.
                if (SkipEvent.ExceptionList.Contains(SessionReasons))
                {
                    if (UserAccount == "" || UserAccount == "System")
                    {
                        return;
                    }
                }

                // An empty, null or "System" account is replaced by the user name looked up from
                // the machine, so the record carries a real user where one can be found.
                if (UserAccount == "" || UserAccount == "System" || UserAccount == null)
                {
                    UserAccount = UserInformation.getNtUserName_Manage();
                }

                string serviceTag = SysInformation.GetBoardSNO();
                string systemIP = SysInformation.GetSystemIP();
                string mACID = SysInformation.GetMacID(systemIP);
                using (var obj = new LockEventsDTO())
                {
                    obj.EventTypeId = GetEventTypeId(SessionReasons);
                    obj.EventTime = DateTime.UtcNow;
                    obj.UserDomain = SysInformation.GetDomainName();
                    obj.ComputerName = SysInformation.GetSystemName();
                    obj.ClientName = serviceTag;
                    obj.ComputerSession = Convert.ToString(SessionNo);
                    obj.ClientAddress = systemIP;
                    obj.SessionId = SysInformation.GetAppSessionID();
                    // Reason 3 marks a session start (logon, console or remote connect). Every
                    // other reason, including lock and logoff, gets 2.
                    if (SessionReasons == "SessionLogon" || SessionReasons == "ConsoleConnect" || SessionReasons == "RemoteConnect")
                    {
                        obj.ReasonId = 3;
                    }
                    else
                    {
                        obj.ReasonId = 2;
                    }
                    obj.VersionId = SysInformation.GetAppVersionID();
                    obj.LocalTimeZone = GetSysTime.GetLocalTimeZone();
                    obj.UserAccount = UserAccount;
                    // The MAC id is stored in UserFullName. Readers of the record must look there
                    // for it.
                    obj.UserFullName = mACID;
                    obj.CreatedOn = DateTime.Now;
                    obj.ReasonIdLog = "1";
                    obj.ReasonIdUpdatedOn = DateTime.Now;
                    obj.OperatingSystem = "Windows";
                    // On a lock (type 2), the logon user and app session id are remembered.
                    // WriteBreakReasonEventLog later reuses the same session id when the same user
                    // unlocks.
                    if (obj.EventTypeId == 2)
                    {
                        _lastNtUser = Flags.LogOnUser;
                        _SessionID = obj.SessionId;
                    }

                    // Hands the record to the local event queue. A failed write stays queued and
                    // is retried with the next event.
                    QueueSessionLog(obj, "EchoLock.ServerApi.Model.LockEventsDTO");


                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Session Log", ex.Message + "|" + SessionNo + "|" + SessionReasons);
            }
        }

        /// <summary>
        /// Server variant: the record is sent straight to the server log rather than through the
        /// local queue. The account is lower-cased, and the OS is reported as "Windows Server".
        /// </summary>
        public static void WriteServerSessionEventLog(int SessionNo, string SessionReasons, string UserAccount = "", string ServiceTag = "")
        {
            if (string.IsNullOrEmpty(ServiceTag))
                ServiceTag = SysInformation.GetBoardSNO();

            try
            {
                // Unlike the local variant, only an empty account drops a skipped event here.
                // "System" passes on and is then replaced by the looked-up user.
                if (SkipEvent.ExceptionList.Contains(SessionReasons))
                {
                    if (UserAccount == "")
                    {
                        return;
                    }
                }

                if (UserAccount == "" || UserAccount == "System" || UserAccount == null)
                {
                    UserAccount = UserInformation.getNtUserName_Manage();
                }

          
                string systemIP = SysInformation.GetSystemIP();
                string mACID = SysInformation.GetMacID(systemIP);
           
                using (var obj = new LockEventsDTO())
                {
                    obj.EventTypeId = GetEventTypeId(SessionReasons);
                    obj.EventTime = DateTime.UtcNow;
                    obj.UserDomain = SysInformation.GetDomainName();
                    obj.ComputerName = SysInformation.GetSystemName();
                    obj.ClientName = ServiceTag;
                    obj.ComputerSession = Convert.ToString(SessionNo);
                    obj.ClientAddress = systemIP;
                    obj.SessionId = SysInformation.GetAppSessionID();
                    if (SessionReasons == "SessionLogon" || SessionReasons == "ConsoleConnect" || SessionReasons == "RemoteConnect")
                    {
                        obj.ReasonId = 3;
                    }
                    else
                    {
                        obj.ReasonId = 2;
                    }
                    obj.VersionId = SysInformation.GetAppVersionID();
                    obj.LocalTimeZone = GetSysTime.GetLocalTimeZone();
                    obj.UserAccount = UserAccount.ToLower();
                    obj.UserFullName = mACID;
                    obj.CreatedOn = DateTime.Now;
                    obj.ReasonIdLog = "1";
                    obj.ReasonIdUpdatedOn = DateTime.Now;
                    obj.OperatingSystem = "Windows Server";
                    if (obj.EventTypeId == 2)
                    {
                        _lastNtUser = Flags.LogOnUser;
                        _SessionID = obj.SessionId;
                    }


                    var jsonString = JsonConvert.SerializeObject(obj);

                    // Sends to the server log and retries once on failure. After a second failure
                    // the event is lost, since nothing queues it.
                    if (jsonString.Length > 1)
                    {
                        bool logStatus = WriteEventLogs.SessionServerLogs(jsonString, UserAccount);
                        if (!logStatus)
                        {
                            logStatus = WriteEventLogs.SessionServerLogs(jsonString, UserAccount);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Session Log", ex.Message + "|" + SessionNo + "|" + SessionReasons);
            }
        }

        /// <summary>
        /// Appends the serialized record to the shared EventLogWatcher queue, then tries to flush
        /// the whole queue oldest-first. It makes at most one attempt per entry present at entry.
        /// </summary>
        internal static void QueueSessionLog(object logObject, string SessionInfo)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(logObject);

                EventLogWatcher.Add(jsonString);
                int howMany = EventLogWatcher.Count;

                // eventLogID is 1 only while the flush runs. The finally block resets both flags
                // to 0 whatever happens.
                if (howMany > 0)
                {
                    Flags.eventLogID = 1;
                    for (int i = 0; i < howMany; i++)
                    {
                        // A failed write leaves the head in place, so the remaining iterations
                        // retry that same head rather than skipping past it. Order is kept, and
                        // the queue survives for the next call.
                        if (EventLogWatcher.Count > 0)
                        {
                            bool logStatus = WriteEventLogs.SessionLogs(EventLogWatcher[0]);
                            if (logStatus)
                                EventLogWatcher.RemoveAt(0);
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Flags.eventLogID = 0;
                Flags.unLockEventID = 0;
            }
        }

        /// <summary>
        /// Writes an event for another host's session. Event time, computer name and client address
        /// come from the caller, not the local machine. The MAC is resolved from the passed
        /// SystemIP.
        /// </summary>
        public static void WriteMultisessionEventLog(int SessionNo, string SessionReasons, string ntUserName, DateTime LogOnTime, string OldHostName, string SystemIP, string CurrentSystem)
        {

            try
            {
                string serviceTag = SysInformation.GetBoardSNO();
                string systemIP = SysInformation.GetSystemIP();
                string mACID = SysInformation.GetMacID(SystemIP);

                using (var obj = new LockEventsDTO())
                {
                    DateTime eventtime = LogOnTime;
                    obj.EventTypeId = GetEventTypeId(SessionReasons);
                    obj.EventTime = eventtime;
                    obj.UserDomain = SysInformation.GetDomainName();
                    obj.ComputerName = OldHostName;
                    obj.ComputerSession = Convert.ToString(SessionNo);
                    obj.ClientAddress = SystemIP;
                    obj.SessionId = SysInformation.GetAppSessionID();
                    // Only SessionLogon counts as a start here. Connect reasons get 2, unlike the
                    // other writers.
                    obj.ReasonId = SessionReasons == "SessionLogon" ? 3 : 2;
                    obj.VersionId = SysInformation.GetAppVersionID();
                    obj.ClientName = serviceTag;
                    obj.LocalTimeZone = GetSysTime.GetLocalTimeZone();
                    obj.UserAccount = ntUserName;
                    obj.UserFullName = mACID;
                    obj.CreatedOn = DateTime.Now;
                    obj.ReasonIdLog = "1";
                    obj.ReasonIdUpdatedOn = DateTime.Now;
                    obj.OperatingSystem = "Windows";

                    QueueMultisessionLog(obj, "EchoLock.ServerApi.Model.LockEventsDTO");
                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Multisession Log", ex.Message);
            }
        }

        /// <summary>
        /// Same oldest-first flush as QueueSessionLog, but on its own MultisessionLogWatcher
        /// queue, so multisession backlogs never block the main queue.
        /// </summary>
        internal static void QueueMultisessionLog(object logObject, string SessionInfo)
        {
            try
            {

                var jsonString = JsonConvert.SerializeObject(logObject);
                MultisessionLogWatcher.Add(jsonString);
                int howMany = MultisessionLogWatcher.Count;

                if (howMany > 0)
                {
                    Flags.eventLogID = 1;
                    for (int i = 0; i < howMany; i++)
                    {
                        if (MultisessionLogWatcher.Count > 0)
                        {
                            bool logStatus = WriteEventLogs.SessionLogs(MultisessionLogWatcher[0]);
                            if (logStatus)
                                MultisessionLogWatcher.RemoveAt(0);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Convert Multisession Json", ex.Message);
            }
            finally
            {
                Flags.eventLogID = 0;
                Flags.unLockEventID = 0;
            }
        }

        /// <summary>
        /// Refreshes the current login user list for this session before building the record.
        /// Calling it first keeps Flags.LogOnUser up to date before it is read below.
        /// </summary>
        public static void WriteUnlockSessionEventLog(int SessionNo, string SessionReasons, DateTime UnlockTime)
        {
            try
            {
                string serviceTag = SysInformation.GetBoardSNO();
                string systemIP = SysInformation.GetSystemIP();
                string mACID = SysInformation.GetMacID(systemIP);
                using (var obj = new LockEventsDTO())
                {
                    UserInformation.AddCurrentLoginUsers(UserInformation.GetNTUserName(SessionNo, SysInformation.GetSystemName()), SessionNo);
                    UserInformation.GetLoginUserName(SessionNo, SessionReasons);

                    obj.EventTypeId = GetEventTypeId(SessionReasons);
                    obj.EventTime = UnlockTime;
                    obj.UserDomain = SysInformation.GetDomainName();
                    obj.ComputerName = SysInformation.GetSystemName();
                    obj.ClientName = serviceTag;
                    obj.ComputerSession = Convert.ToString(SessionNo);
                    obj.ClientAddress = systemIP;
                    obj.SessionId = SysInformation.GetAppSessionID();
                    // An unlock record is always a start (3), whatever reason name was passed.
                    // ReasonIdLog "ServiceUnlock" marks it as coming from this path.
                    obj.ReasonId = 3;
                    obj.VersionId = SysInformation.GetAppVersionID();
                    obj.LocalTimeZone = GetSysTime.GetLocalTimeZone();
                    // A "System" logon user is replaced by the looked-up user and written back to
                    // Flags.LogOnUser, so later events see the resolved name too.
                    if (Flags.LogOnUser == "System")
                    {
                        Flags.LogOnUser = UserInformation.getNtUserName_Manage();
                    }
                    obj.UserAccount = Flags.LogOnUser;
                    obj.UserFullName = mACID;
                    obj.CreatedOn = DateTime.Now;
                    obj.ReasonIdLog = "ServiceUnlock";
                    obj.ReasonIdUpdatedOn = DateTime.Now;
                    obj.OperatingSystem = "Windows";

                    QueueUnlockSessionLog(obj, "EchoLock.ServerApi.Model.LockEventsDTO");

                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Unlock Log", ex.Message);
            }
        }

        /// <summary>
        /// Flushes the separate unlock queue through unLockSessionLogs, with unLockEventID set
        /// while it runs. The same keep-head-on-failure rule applies.
        /// </summary>
        internal static void QueueUnlockSessionLog(object logObject, string SessionInfo)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(logObject);

                UnLockEventLogWatcher.Add(jsonString);
                int howMany = UnLockEventLogWatcher.Count;

                if (howMany > 0)
                {
                    Flags.unLockEventID = 1;
                    for (int i = 0; i < howMany; i++)
                    {
                        if (UnLockEventLogWatcher.Count > 0)
                        {
                            bool logStatus = WriteEventLogs.unLockSessionLogs(UnLockEventLogWatcher[0]);
                            if (logStatus)
                                UnLockEventLogWatcher.RemoveAt(0);
                        }
                    }
                    Flags.unLockEventID = 0;
                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Convert Unlock Json", ex.Message);
            }
            finally
            {
                Flags.unLockEventID = 0;
                Flags.eventLogID = 0;
            }
        }

        /// <summary>
        /// Logs a break reason as an unlock event (type 3), with ReasonId set to the caller's
        /// reason code. Both flags are held at 1 until the write finishes.
        /// </summary>
        public static void WriteBreakReasonEventLog(int Reason, DateTime unlockTime, string NtuserName, string domain, string SysName)
        {
            try
            {
                string serviceTag = SysInformation.GetBoardSNO();
                string systemIP = SysInformation.GetSystemIP();
                string mACID = SysInformation.GetMacID(systemIP);
                Flags.eventLogID = 1;
                Flags.unLockEventID = 1;
                // The session id saved at the last lock is reused only when the same user
                // (case-insensitive) unlocks. Otherwise the current app session id is used.
                string SessionID = _lastNtUser.ToLower() == NtuserName.ToLower() ? _SessionID : SysInformation.GetAppSessionID();

                // Keeps a saved session id once set, and fills it from the current one only when
                // it is empty.
                _SessionID = _SessionID.Length > 0 ? _SessionID : SysInformation.GetAppSessionID();
                uint sessionNo = SysInformation.GetSessionId();
                using (var obj = new LockEventsDTO())
                {
                    obj.EventTypeId = 3;
                    obj.EventTime = unlockTime;
                    obj.UserDomain = domain;
                    obj.ComputerName = SysName;
                    obj.ClientName = serviceTag;
                    obj.ComputerSession = Convert.ToString(sessionNo);
                    obj.ClientAddress = systemIP;
                    obj.SessionId = SessionID;
                    obj.ReasonId = Reason;
                    obj.VersionId = SysInformation.GetAppVersionID();
                    obj.LocalTimeZone = GetSysTime.GetLocalTimeZone();
                    obj.UserAccount = NtuserName;
                    obj.UserFullName = mACID;
                    obj.CreatedOn = DateTime.Now;
                    obj.ReasonIdLog = "1";
                    obj.ReasonIdUpdatedOn = DateTime.Now;
                    obj.OperatingSystem = "Windows";
                    QueueBreakReasonLog(obj, "EchoLock.ServerApi.Model.LockEventsDTO");
                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Unlock BR Log", ex.Message);
            }
            finally
            {
                Flags.eventLogID = 0;
                Flags.unLockEventID = 0;
            }
        }

        /// <summary>
        /// Shares EventLogWatcher with QueueSessionLog, so break reason and session records
        /// stay in one ordered queue.
        /// </summary>
        internal static void QueueBreakReasonLog(object logObject, string SessionInfo)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(logObject);
                EventLogWatcher.Add(jsonString);
                int howMany = EventLogWatcher.Count;

                if (howMany > 0)
                {
                    Flags.eventLogID = 1;
                    for (int i = 0; i < howMany; i++)
                    {
                        if (EventLogWatcher.Count > 0)
                        {
                            bool logStatus = WriteEventLogs.SessionLogs(EventLogWatcher[0]);
                            if (logStatus)
                                EventLogWatcher.RemoveAt(0);

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Convert BREvent Json", ex.Message);
            }
            finally
            {
                Flags.eventLogID = 0;
                Flags.unLockEventID = 0;
            }
        }

    }
}
