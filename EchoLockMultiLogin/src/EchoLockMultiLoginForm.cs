/*
 * Gates a user's logon on this computer by the sessions that user already holds on other
 * computers. On load, a desktop machine with a database connection fetches a token and asks the
 * server API for active sessions; if any are on other computers, they are listed and Kill Old
 * Logon logs each one off through terminal services and writes event logs, after which Log On is
 * enabled. Every other outcome, errors included, goes to CallWinDesktop or errCallWinDesktop,
 * which log the logon, load the user's settings into static fields, launch helper programs from
 * them, start USERINIT.EXE and exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;
using SelneRio.ServerApi.Model;
using EchoLockBL.Database;
using EchoLockBL.ErrorLog;
using EchoLockBL.SessionWrapper;
using EchoLockBL.SysInfo;
using ELTerminal;
using EchoLockBL;

namespace EchoLockMultiLogin
{
    public partial class EchoLockMultiLogin : Form
    {
        /// <summary>
        /// Filled by MultiSessionReview with the server's list of the user's active sessions, then
        /// read by ValidateMultiLogon to fill the list box and by the kill handler to choose
        /// sessions to log off; both readers check for null because the API result is assigned as
        /// is.
        /// </summary>
        public static List<LockEventsDTO> _multiLogin = new List<LockEventsDTO>();
        private static readonly ITerminalServicesManager terminalServices = new TerminalServicesManager();
        /// <summary>
        /// Window-style index and flag used by HideForm; ORing the tool-window flag into the
        /// extended style keeps the hidden form out of the taskbar and the Alt+Tab list.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_APPWINDOW = 0x00040000;
        internal static bool _BreakTimePopup = false;
        /// <summary>
        /// Defaults that GetUserConfig resets and then overwrites from the user's configuration;
        /// OpenApplication formats them into the helper programs' command lines.
        /// </summary>
        internal static int _AutoLockTime = 90;
        internal static bool _MultiSession = true;
        internal static bool _OfflineTime = false;
        internal static bool _AppWatcher = false;
        internal static string _WorkDays = "";
        internal static string _WorkStartTime;
        internal static string _WorkEndTime;
        internal static string _WorkDuration;
        /// <summary>
        /// Account name returned with the configuration; OpenApplication launches the helpers only
        /// when it equals the current user name ignoring case, so while it stays empty nothing is
        /// launched.
        /// </summary>
        internal static string _getntuser = "";
        /// <summary>
        /// Access token from the active company token, cleared before each fetch so a failed fetch
        /// leaves it empty rather than holding the previous value.
        /// </summary>
        internal static string _Token = "";
        internal static DateTime _TokenValidity = DateTime.MinValue;
        /// <summary>
        /// Result of the PC type check; only the value "Desktop" leads to the session check, and
        /// any other value goes straight to the desktop.
        /// </summary>
        private static string pcType = "";
        private Label label1;
        private ListBox lst_SystemDetails;
        private string pcName = "";
        private Label label2;
        private Panel Bg_Panel;
        private Button btn_Cancel;
        string lastMessageResult = string.Empty;
        private Panel panel1;
        private Panel panel2;
        private Label label3;
        private Panel panel3;
        /// <summary>
        /// Set once in the load handler; when false, CreateLogonLog does not refresh the token
        /// before writing the event log.
        /// </summary>
        private bool _isConnect = false;
        /// <summary>
        /// Client address of the session currently handled in the kill loop, written into that
        /// session's event log entries.
        /// </summary>
        string RemoteHostIP = "";
        /// <summary>
        /// Message of the last LogoffSession failure, reset at each call and appended to the error
        /// log by the kill handler.
        /// </summary>
        string errLogoffSession = "";
        private Button btn_Logon;
        private Button btn_oldSessionKill;

        public EchoLockMultiLogin()
        {
            InitializeComponent();
        }

        //Form load
        private void EchoLockMultiLogin_Load(object sender, EventArgs e)
        {
            try
            {
                pcType = SysInformation.ReviewPCLap();
                if (pcType == "Desktop")
                {
                    // The database check runs only on desktops; without a connection the logon
                    // proceeds with no session check.
                    _isConnect = DBConnection.ReviewDBConnection();
                    if (_isConnect)
                    {
                        btn_Cancel.Cursor = Cursors.Hand;
                        // pcName must be set before ValidateMultiLogon runs, because it compares
                        // session computer names against it.
                        pcName = Environment.MachineName;
                        // Both buttons stay disabled until a kill attempt finishes, so the user
                        // can first only kill or cancel.
                        btn_oldSessionKill.Enabled = false;
                        btn_Logon.Enabled = false;

                        // The call returns false only when the service call throws.
                        GetToken();
                        // GetToken's result is not checked; if no active token exists, an empty
                        // _Token is sent with the session query.
                        bool Success = MultiSessionReview(Environment.UserName, Environment.UserDomainName, _Token);
                        if (Success)
                        {
                            if (_multiLogin != null)
                            {
                                // A positive count means sessions exist on other computers; the
                                // form then stays open with the kill button enabled instead of
                                // continuing to the desktop.
                                if (ValidateMultiLogon() > 0)
                                {
                                    btn_oldSessionKill.Enabled = true;
                                    btn_oldSessionKill.Cursor = Cursors.Hand;
                                }
                                else
                                {
                                    CallWinDesktop();
                                }
                            }
                            else
                            {                             
                                // A null session list is treated like having no other sessions.
                                CallWinDesktop();
                            }
                        }
                        else
                        {
                            errCallWinDesktop("LogOn Connection", DBConnection.mlErrLog);
                        }
                    }
                    else
                    {
                        CallWinDesktop();
                    }
                }
                else
                {
                    CallWinDesktop();
                }
            }
            catch (Exception ex)
            {
                // Any exception during the checks still lets the user reach the desktop, with the
                // message logged.
                errCallWinDesktop("Load LogOn", ex.Message);
            }

        }


        internal void GetUserConfig()
        {
            try
            {
                // Sends the lower-cased user name and the token set by CreateLogonLog, which
                // CallWinDesktop calls just before this.
                ConsolidatedUserDetailsDTO dto = ServerApiCalls.GetUserConfig(Environment.UserName.ToLower(), Environment.UserDomainName, _Token);
                if (dto != null)
                {
                    // Every setting is reset before copying from dto; if dto is null nothing is
                    // reset. Example: if dto.UserShift is null, reading it throws into the empty
                    // catch, so the account, lock time and flags come from dto while the duration
                    // stays "09:00:00" and start and end stay "0".
                    _getntuser = "";
                    _AutoLockTime = 90;
                    _MultiSession = true;
                    _OfflineTime = false;
                    _AppWatcher = false;
                    _WorkDays = "";
                    _WorkDuration = "09:00:00";
                    _WorkStartTime = "0";
                    _WorkEndTime = "0";
                    _BreakTimePopup = false;

                    _getntuser = dto.UserAccount;
                    _BreakTimePopup = dto.BreakTimePopup;
                    _AutoLockTime = dto.AutoLockTime;
                    _OfflineTime = dto.OfflineTime;
                    _AppWatcher = dto.AppWatcher;
                    _WorkDays = dto.WorkDays;
                    _WorkDuration = dto.UserShift.WorkDuration.ToString();
                    _WorkStartTime = dto.UserShift.WorkStartTime.ToString();
                    _WorkEndTime = dto.UserShift.WorkEndTime.ToString();
                }
            }
            catch
            {

            }

        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // If this call or the exit throws, the catch logs off the current session through
                // terminal services instead, passing the machine name, which GetServerFromName
                // opens as a remote server name rather than "local".
                OSAPI.ExitWindowsEx(0x00000004, 0);

                Application.Exit();
            }
            catch
            {
                LogoffSession(Environment.MachineName, OSAPI.GetSessionId().ToString());
            }
        }

        private void btn_Logon_Click(object sender, EventArgs e)
        {
            try
            {
                // Goes to the desktop without querying sessions again, so whether the kill worked
                // is not checked here.
                CallWinDesktop();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        private void btn_oldSessionKill_Click(object sender, EventArgs e)
        {
            DateTime logoffTime;
            string closePC = string.Empty;
            string closeSessionID = string.Empty;

            try
            {
                //get old sessions information 
                if (_multiLogin != null)
                {
                    int loggedinPC = _multiLogin.Count;

                    if (loggedinPC > 0)
                    {
                        for (int i = 0; i < loggedinPC; i++)
                        {
                            // Entries on this computer are skipped; names are compared ignoring
                            // case through ToLower.
                            if (_multiLogin[i].ComputerName.ToLower() != Environment.MachineName.ToLower())
                            {
                                closePC = _multiLogin[i].ComputerName;
                                closeSessionID = _multiLogin[i].ComputerSession.ToString();
                                RemoteHostIP = _multiLogin[i].ClientAddress.ToString();

                                // One timestamp per session is used for all of that session's log
                                // entries.
                                logoffTime = GetSysTime.CurrentUTCTime();
                                //closing another System
                                if (SysInformation.isSystemPing(closePC))
                                {
                                    // Logoff is attempted only when the computer answers the ping;
                                    // for an unreachable one the logoff and denied events are
                                    // logged without any call.
                                    bool LogoffSuccess = LogoffSession(closePC, closeSessionID);

                                    if (LogoffSuccess)
                                    {
                                        // A successful logoff records only the denied-logon event.
                                        SessionManage.WriteMultisessionEventLog(Convert.ToInt32(closeSessionID), "LogOndeniedbyEchoLock", Environment.UserName, logoffTime, closePC, RemoteHostIP, Environment.MachineName);
                                    }
                                    else
                                    {
                                        // When the logoff call fails, both events are still
                                        // written and the failure message from errLogoffSession
                                        // goes to the error log with the computer name.
                                        SessionManage.WriteMultisessionEventLog(Convert.ToInt32(closeSessionID), "SessionLogoff", Environment.UserName, logoffTime, closePC, RemoteHostIP, Environment.MachineName);
                                        SessionManage.WriteMultisessionEventLog(Convert.ToInt32(closeSessionID), "LogOndeniedbyEchoLock", Environment.UserName, logoffTime, closePC, RemoteHostIP, Environment.MachineName);
                                        ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "KillOldSession", closePC + " | " + errLogoffSession);
                                    }
                                }
                                else
                                {
                                    SessionManage.WriteMultisessionEventLog(Convert.ToInt32(closeSessionID), "SessionLogoff", Environment.UserName, logoffTime, closePC, RemoteHostIP, Environment.MachineName);
                                    SessionManage.WriteMultisessionEventLog(Convert.ToInt32(closeSessionID), "LogOndeniedbyEchoLock", Environment.UserName, logoffTime, closePC, RemoteHostIP, Environment.MachineName);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // An exception here ends the loop, so later sessions in the list are not handled,
                // though the finally block still runs.
                ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Multisession Logoff", err.Message);
            }
            finally
            {
                // Whatever happened, the kill button is disabled and Log On and Cancel are
                // enabled, so each showing of the form allows one kill attempt.
                btn_Cancel.Enabled = true;
                btn_Cancel.Cursor = Cursors.Hand;

                btn_Logon.Enabled = true;
                btn_Logon.Cursor = Cursors.Hand;

                btn_oldSessionKill.Enabled = false;
                btn_oldSessionKill.Cursor = Cursors.Default;
            }
        }
        internal int ValidateMultiLogon()
        {
            int count = 0;
            try
            {
                // The list is rebuilt from scratch, so calling again does not duplicate entries.
                lst_SystemDetails.Items.Clear();

                if (_multiLogin != null)
                {
                    int loggedinPC = _multiLogin.Count;
                    if (loggedinPC > 0)
                    {

                        for (int i = 0; i < loggedinPC; i++)
                        {
                            // Example: sessions on PC-A (this computer), PC-B and PC-B list PC-B
                            // twice and return 2, since the result counts list items, not distinct
                            // computers.
                            if (_multiLogin[i].ComputerName.ToLower() != pcName.ToLower())
                            {
                                lst_SystemDetails.Items.Add(_multiLogin[i].ComputerName);
                            }
                        }
                        count = lst_SystemDetails.Items.Count;
                        return count;
                    }
                    else
                    {
                        return 0;
                    }

                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                // count is assigned only right before the normal return, so this path yields 0.
                return count;
            }
        }

        private void CallWinDesktop()
        {
            try
            {
                // CreateLogonLog refreshes _Token before GetUserConfig sends it, and GetUserConfig
                // fills the fields OpenApplication reads, so this order is required.
                CreateLogonLog();
                GetUserConfig();
                OpenApplication();
                try
                {
                    // If starting USERINIT.EXE throws, it is started once more; a second failure
                    // leaves the inner catch, passes through the finally and reaches the caller.
                    Process.Start("C:\\WINDOWS\\SYSTEM32\\USERINIT.EXE");
                    HideForm();
                }
                catch (Exception err)
                {
                    Process.Start("C:\\WINDOWS\\SYSTEM32\\USERINIT.EXE");
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "View Desktop", err.Message);
                }
            }
            finally
            {
                // Application.Exit runs on every path, so the form closes whether or not the
                // desktop start succeeded.
                Application.Exit();
            }
        }
        /// <summary>
        /// Same sequence as CallWinDesktop, with the given error event and message written to the
        /// error log only after USERINIT.EXE has started.
        /// </summary>
        private void errCallWinDesktop(string errEvent, string errMsg)
        {
            try
            {
                CreateLogonLog();
                GetUserConfig();
                OpenApplication();
                try
                {
                    Process.Start("C:\\WINDOWS\\SYSTEM32\\USERINIT.EXE");
                    HideForm();
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), errEvent, errMsg);
                }
                catch (Exception err)
                {
                    Process.Start("C:\\WINDOWS\\SYSTEM32\\USERINIT.EXE");
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "View Desktop", err.Message);
                }
            }
            finally
            {
                Application.Exit();
            }
        }

        private void CreateLogonLog()
        {
            // The token is refreshed only when the database check succeeded; otherwise _Token
            // keeps its current value.
            if (_isConnect)
            {
                try
                {
                    _Token = "";

                    using (CompanyToken dto = DBConnection.GetActiveToken())
                    {
                        if (dto != null)
                        {
                            _Token = dto.AccessToken;
                            _TokenValidity = dto.ExpiresOn;
                        }
                    }
                }
                catch
                {

                }
            }

            //create local event log
            try
            {

                // The local session event is written first, and the database push sits in its own
                // try, so a database failure does not skip the local entry.
                SessionManage.WriteSessionEventLog(SysInformation.GetCurrentSessionId(), "SessionLogon", Environment.UserName);

                try
                {
                    DBConnection.EventLogtoDB(true, _Token);
                }
                catch
                {

                }
            }
            catch
            {

            }
        }

        // Get the active token
        private bool GetToken()
        {
            try
            {
                // Cleared before the fetch so that an exception or a null result leaves it empty;
                // true means a token and its expiry were stored.
                _Token = "";

                using (CompanyToken dto = DBConnection.GetActiveToken())
                {
                    if (dto != null)
                    {
                        _Token = dto.AccessToken;
                        _TokenValidity = dto.ExpiresOn;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        private void OpenApplication()
        {
            // Helpers launch only when the configured account matches the current user, which
            // fails when GetUserConfig got no configuration and _getntuser is still empty.
            if (_getntuser.ToLower() == Environment.UserName.ToLower())
            {
                //pass apps parameters 
                string callApp = "APP _OF" + _OfflineTime.ToString() + " _WD" + _WorkDuration + " _ST" + _WorkStartTime + " _ET" + _WorkEndTime + " _DAY" + _WorkDays;
                // Each value is appended directly after its prefix. Example with the defaults
                // after a reset: "ALock90 _BRFalse" here and "APP _OFFalse _WD09:00:00 _ST0 _ET0
                // _DAY" for the watcher.
                string callELockApp = "ALock" + _AutoLockTime + " _BR" + _BreakTimePopup;

                //run Autolock application
                try
                {
                    // Launch failures are swallowed, so a missing helper executable does not stop
                    // the logon.
                    Process.Start(EchoLockBL.FileLocation.elAutolockExe, callELockApp);
                }
                catch
                {

                }

                //run AppWatcher application
                if (_AppWatcher)
                {
                    try
                    {
                        Process.Start(EchoLockBL.FileLocation.AppWatcherExePath, callApp);
                    }
                    catch
                    {

                    }
                }

            }
        }

        //  Hide EchoLock Main Form
        private void HideForm()
        {
            try
            {
                // Minimizing, hiding and dropping the taskbar button take the form off screen
                // while USERINIT.EXE runs; failures are ignored because the caller exits the
                // application right after.
                this.WindowState = FormWindowState.Minimized;

                this.Visible = false;
                this.ShowInTaskbar = false;
                int windowStyle = OSAPI.GetWindowLong(this.Handle, GWL_EXSTYLE);
                OSAPI.SetWindowLong(this.Handle, GWL_EXSTYLE, windowStyle | WS_EX_TOOLWINDOW);
            }
            catch
            {
            }
        }

        //get User multi sessions
        public static bool MultiSessionReview(string userName, string domain, string tokenKey)
        {
            try
            {
                // The previous list is cleared and then replaced by the API result, so readers see
                // only the latest query.
                _multiLogin.Clear();
                _multiLogin = ServerApiCalls.GetActiveSession(userName, domain, tokenKey);
                return true;
            }
            catch (Exception err)
            {
                // The caller logs this message.
                DBConnection.mlErrLog = err.Message;
                return false;
            }
        }

        private bool LogoffSession(string pcNameKill, string SessionIDKill)
        {

            try
            {
                // Reset at each call so the caller's error log shows only this attempt's failure.
                errLogoffSession = "";
                //Get the terminal server

                int sessionId = int.Parse(SessionIDKill);

                // A session ID that is not a number makes int.Parse throw, which the catch turns
                // into false like any connection or logoff failure.
                using (var server = GetServerFromName(pcNameKill))
                {
                    // The server is opened before the session lookup and disposed by the using
                    // block afterwards.
                    server.Open();
                    //Get session and log it off for given session ID
                    var session = server.GetSession(sessionId);
                    session.Logoff();
                    return true;
                }
            }
            catch (Exception err)
            {
                errLogoffSession = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Unlike LogoffSession, nothing is caught here: a non-numeric session ID, a connection
        /// error or a message failure propagates to the caller.
        /// </summary>
        internal string SendMsg(string PcName, string sessionIDs, string msg)
        {
            //send message
            int sessionId = int.Parse(sessionIDs);
            using (var server = GetServerFromName(PcName))
            {
                server.Open();
                //Get session and send a message for given session ID
                var session = server.GetSession(sessionId);
                RemoteMessageBoxIcon icon = RemoteMessageBoxIcon.Asterisk;
                RemoteMessageBoxButtons buttons = RemoteMessageBoxButtons.Ok;

                RemoteMessageBoxResult result = session.MessageBox(msg, "EchoLock",
                            buttons,
                                        icon,
                            RemoteMessageBoxDefaultButton.Button1,
                                        RemoteMessageBoxOptions.None,
                                        TimeSpan.Zero, true);

                // The result is also kept in the field lastMessageResult.
                lastMessageResult = result.ToString();
                return lastMessageResult;
            }
        }

        internal ITerminalServer GetServerFromName(string serverName)
        {
            // Only the name "local", in any letter case, selects the local server; every other
            // name, this computer's own name included, is opened as a remote server.
            return serverName.Equals("local", StringComparison.InvariantCultureIgnoreCase) ?
                                terminalServices.GetLocalServer() :
                                  terminalServices.GetRemoteServer(serverName);
        }
    }
}
