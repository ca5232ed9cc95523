using System;
using System.Runtime.InteropServices;

namespace EchoLockBL.Library
{
    /// <summary>
    /// The terminal-services functions of ELTerminal, and the session enumeration.
    /// </summary>
    public class OSdll : ELTerminal.WtsApi
    {
        [DllImport("wtsapi32.dll")]
        public static extern Int32 WTSEnumerateSessions(IntPtr hServer, Int32 reserved, Int32 version, ref IntPtr ppSessionInfo, ref Int32 pCount);
    }

    public class UserInfo
    {
        public string Domain { get; set; }
        public string NtUser { get; set; }
        public int SessionID { get; set; }
        public string State { get; set; }
    }
}
