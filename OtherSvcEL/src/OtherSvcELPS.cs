/*
 * Resolves the user names behind terminal sessions and records each user name with its session ID
 * in a static list. GetNtUserName opens the server, reads the session's account and client name,
 * strips the domain and records the pair through AddCurrentUser. GetDisconnectUser later finds a
 * session's user in that list and can remove the entry. GetSessionId asks kernel32 for the active
 * console session. Failures give "System" or 0 rather than an exception.
 */
using ELBL;
using ELBL.Helper;
using ELTerminal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace OtherSvcEL
{
    internal class userInfo
    {
        const string DefaultUser = "System";
        private static readonly ITerminalServicesManager _terminalServices = new TerminalServicesManager();

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern uint WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Holds no duplicate user and session pairs, and never holds empty names or "System". The
        /// same user in two sessions gets two entries.
        /// </summary>
        public static List<CurrentUser> _currentUser = new List<CurrentUser>();
        /// <summary>
        /// Reset to empty on each GetNtUserName call, so it stays empty if that call fails before
        /// the session is read.
        /// </summary>
        public static string ClientName = "";
        private static ITerminalServer GetServerFromName(string serverName)
        {
            // The name "local", in any case, selects the local server. Any other name opens a
            // remote server.
            return !serverName.Equals("local", StringComparison.InvariantCultureIgnoreCase) ? _terminalServices.GetRemoteServer(serverName) : _terminalServices.GetLocalServer();
        }

        private static void AddCurrentUser(string NtUser, int SessionID)
        {
            try
            {
                if (!string.IsNullOrEmpty(NtUser) && NtUser != DefaultUser)
                {
                    bool found = false;
                    if (_currentUser.Count == 0)
                    {
                        _currentUser.Add(new CurrentUser
                        {
                            NtUser = NtUser,
                            SessionID = SessionID
                        });
                    }
                    else
                    {
                        for (int i = 0; i < _currentUser.Count; i++)
                        {
                            if (_currentUser[i].NtUser == NtUser && _currentUser[i].SessionID == SessionID)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            _currentUser.Add(new CurrentUser
                            {
                                NtUser = NtUser,
                                SessionID = SessionID
                            });
                        }
                    }
                }
            }
            catch
            {
            }
        }

        internal static string GetNtUserName(int sessionId)
        {
            try
            {
                string userName = DefaultUser;
                NTAccount ntAccount;
                ClientName = "";
                using (ITerminalServer server = GetServerFromName(ELBL.Helper.SysInfo.GetSystemName()))
                {
                    server.Open();
                    ntAccount = server.GetSession(sessionId).UserAccount;
                    ClientName = server.GetSession(sessionId).ClientName;
                    server.Close();
                }

                if (ntAccount.ToString().Contains('\\'))
                {
                    userName = ntAccount.ToString().Split('\\')[1];
                    try
                    {
                        AddCurrentUser(userName, sessionId);
                    }
                    catch
                    {
                    }
                    return userName;
                }

                userName = ntAccount.ToString();
                try
                {
                    AddCurrentUser(userName, sessionId);
                }
                catch
                {
                }
                return userName;
            }
            catch
            {
                return "System";
            }
        }

        /// <summary>
        /// Returns the user of the first entry whose session ID matches, or "System" if none
        /// matches. Passing "Del" also removes that entry.
        /// </summary>
        internal static string GetDisconnectUser(Int32 SessionID, string Session = "")
        {
            string userName = DefaultUser;
            try
            {
                if (_currentUser.Count > 0)
                {
                    for (int i = 0; i < _currentUser.Count; i++)
                    {
                        if (_currentUser[i].SessionID == SessionID)
                        {
                            userName = _currentUser[i].NtUser;
                            if (Session == "Del")
                            {
                                _currentUser.RemoveAt(i);
                                break;
                            }
                            break;
                        }
                        userName = DefaultUser;
                    }
                }
                return userName;
            }
            catch
            {
                return DefaultUser;
            }
        }

        internal static uint GetSessionId()
        {
            uint sessionId = 0;
            try
            {
                // If the native call throws, for example because the function cannot be loaded,
                // the session ID stays 0.
                sessionId = WTSGetActiveConsoleSessionId();
            }
            catch (Exception)
            {
            }
            return sessionId;
        }
    }

    class CurrentUser
    {
        public string NtUser { get; set; }

        public int SessionID { get; set; }
    }
}
