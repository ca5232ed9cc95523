/*
 * Finds out which user owns a Windows session. GetUsers opens a Terminal Services server handle,
 * walks the session array it returns, and yields each session's user and domain. GetNTUserName
 * searches that stream for one session ID. The static CurrentLogonUsers list caches user and
 * session pairs: AddCurrentLoginUsers fills it, and GetLoginUserName reads it into
 * Flags.LogOnUser, removing the entry on logoff. WMI queries give the console user and a process
 * owner, and failures fall back to "System".
 */
using EchoLockBL.Helper;
using EchoLockBL.Library;
using EchoLockEnum = ELBL.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace EchoLockBL.SysInfo
{
    public class UserInformation
    {
        /// <summary>
        /// Shared by every caller. An entry is added only when its exact user and session pair is
        /// missing, and it is removed only by GetLoginUserName on "SessionLogoff".
        /// </summary>
        public static List<AddCurrentUsers> CurrentLogonUsers = new List<AddCurrentUsers>();
        /// <summary>
        /// The sequential layout must match the native session record, because GetUsers steps
        /// through the returned array by Marshal.SizeOf of this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WTS_SESSION_INFO
        {
            public Int32 SessionID;

            [MarshalAs(UnmanagedType.LPStr)]
            public String pWinStationName;

            public EchoLockEnum.WTS_CONNECTSTATE_CLASS State;
        }

        public static IntPtr OpenServer(String Name)
        {
            IntPtr server = OSdll.WTSOpenServer(Name);
            return server;
        }

        public static void CloseServer(IntPtr ServerHandle)
        {
            OSdll.WTSCloseServer(ServerHandle);
        }

        /// <summary>
        /// As an iterator, no server handle is opened until enumeration starts. The finally block
        /// runs when enumeration ends or when the caller disposes the enumerator, including a break
        /// inside foreach.
        /// </summary>
        public static IEnumerable<UserInfo> GetUsers(string ServerName)
        {
            IntPtr server = IntPtr.Zero;
            server = OpenServer(ServerName);
            IntPtr SessionInfoPtr = IntPtr.Zero;

            try
            {
                IntPtr userPtr = IntPtr.Zero;
                IntPtr domainPtr = IntPtr.Zero;

                Int32 sessionCount = 0;
                // The reserved argument is 0 and the version is 1, as the WTS API requires. A zero
                // return means failure, so nothing is yielded, but finally still closes the
                // server.
                Int32 retVal = OSdll.WTSEnumerateSessions(server, 0, 1, ref SessionInfoPtr, ref sessionCount);
                Int32 dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                long current = SessionInfoPtr.ToInt64();
                uint bytes = 0;
                if (retVal != 0)
                {
                    for (int i = 0; i < sessionCount; i++)
                    {
                        WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_SESSION_INFO));
                        // On a 64-bit process the record is 24 bytes (int, padding, pointer, enum,
                        // padding), so the second session is read at offset 24 and the third at
                        // offset 48.
                        current += dataSize;
                        OSdll.WTSQuerySessionInformation(server, si.SessionID, EchoLockEnum.WTS_INFO_CLASS.WTSUserName, out userPtr, out bytes);
                        OSdll.WTSQuerySessionInformation(server, si.SessionID, EchoLockEnum.WTS_INFO_CLASS.WTSDomainName, out domainPtr, out bytes);
                        // The names are copied and their buffers freed before the yield return,
                        // because a caller that stops early never resumes past it; the session
                        // list and the server handle are released in the finally block.
                        UserInfo user = new UserInfo() { Domain = Marshal.PtrToStringAnsi(domainPtr), NtUser = Marshal.PtrToStringAnsi(userPtr), SessionID = si.SessionID, State = si.State.ToString() };
                        OSdll.WTSFreeMemory(userPtr);
                        OSdll.WTSFreeMemory(domainPtr);
                        yield return user;
                    }
                }
            }
            finally
            {
                if (SessionInfoPtr != IntPtr.Zero)
                    OSdll.WTSFreeMemory(SessionInfoPtr);
                CloseServer(server);
            }

        }

        /// <summary>
        /// Adding ("userA", 2) twice leaves one entry, while ("userA", 3) adds a second one. The
        /// empty-list branch gives the same result as the loop finding no match, and any exception
        /// is swallowed.
        /// </summary>
        public static void AddCurrentLoginUsers(string NtUser, int SessionID)
        {
            try
            {
                Boolean sessionAvail = false;
                if (CurrentLogonUsers.Count == 0)
                {
                    CurrentLogonUsers.Add(new AddCurrentUsers { NtUser = NtUser, SessionID = SessionID });
                }
                else
                {
                    for (int i = 0; i < CurrentLogonUsers.Count; i++)
                    {
                        if (CurrentLogonUsers[i].NtUser == NtUser && CurrentLogonUsers[i].SessionID == SessionID)
                        {
                            sessionAvail = true;
                            break;
                        }
                    }
                    if (!sessionAvail)
                    {
                        CurrentLogonUsers.Add(new AddCurrentUsers { NtUser = NtUser, SessionID = SessionID });
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Entries scanned before the match set Flags.LogOnUser to "System", and the match then
        /// overwrites it. If nothing matches it ends as "System". With an empty list,
        /// Flags.LogOnUser keeps its previous value.
        /// </summary>
        public static void GetLoginUserName(int SessionID, string Session)
        {
            try
            {
                if (CurrentLogonUsers.Count > 0)
                {
                    for (int i = 0; i < CurrentLogonUsers.Count; i++)
                    {
                        if (CurrentLogonUsers[i].SessionID == SessionID)
                        {
                            Flags.LogOnUser = CurrentLogonUsers[i].NtUser;
                            if (Session == "SessionLogoff")
                            {
                                // Removing at i is harmless here because the loop breaks right
                                // after.
                                CurrentLogonUsers.RemoveAt(i);
                            }
                            break;
                        }
                        else
                            Flags.LogOnUser = "System";
                    }
                }

            }
            catch
            {
                Flags.LogOnUser = "System";
            }
        }

        /// <summary>
        /// Get NT User Name
        /// </summary>
        public static string GetNTUserName(int SessionID, string HostName)
        {
            // Returns "System" when the session is not found, when its domain or user name is
            // empty, or on any exception. The break disposes the iterator, so GetUsers frees its
            // handles.
            string LoginUserName = "System";
            try
            {
                IEnumerable<UserInfo> results = GetUsers(HostName);
                foreach (var result in results)
                {
                    if (result.SessionID == SessionID)
                    {
                        if (result.Domain != "" && result.NtUser != "")
                        {

                            LoginUserName = result.NtUser;
                        }
                        break;
                    }
                }
                return LoginUserName;
            }
            catch { return "System"; }
        }

        public static string getNtUserName_Manage()
        {
            string LoginUserName = "System";
            try
            {
                string query = "select username from win32_computersystem";

                using (ManagementObjectSearcher objMOS = new ManagementObjectSearcher(query))
                {
                    ManagementObjectCollection objMOC = objMOS.Get();
                    LoginUserName = (String)objMOC.Cast<ManagementBaseObject>().First()["username"];

                    string[] DomainUserName = LoginUserName.Split('\\');

                    LoginUserName = DomainUserName[1];
                }
            }
            catch { return "System"; }

            return LoginUserName;
        }

        public static string GetProcessOwner(int processId)
        {
            string query = "Select * From Win32_Process Where ProcessID = " + processId;
            using (ManagementObjectSearcher objMOS = new ManagementObjectSearcher(query))
            using (ManagementObjectCollection objMOC = objMOS.Get())
            {
                foreach (ManagementObject mo in objMOC)
                using (mo)
                {
                    String[] argList = new string[] { string.Empty, string.Empty };
                    // GetOwner fills argList with the user name and then the domain, and returns 0
                    // on success. Only the user part is returned. With no matching process, or a
                    // nonzero result, the method returns "SYSTEM" in upper case.
                    int returnVal = Convert.ToInt32(mo.InvokeMethod("GetOwner", argList));
                    if (returnVal == 0) return argList[0];
                }
            }
            return "SYSTEM";
        }
    }

    /// <summary>
    /// One cached pair, compared by both fields in AddCurrentLoginUsers and by SessionID alone in
    /// GetLoginUserName.
    /// </summary>
    public class AddCurrentUsers
    {
        public string NtUser { get; set; }
        public int SessionID { get; set; }
    }
}
