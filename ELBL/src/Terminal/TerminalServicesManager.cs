using ELBL.Helper;
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ELTerminal
{
    /// <summary>
    /// The terminal-services functions of wtsapi32 that the session classes below use.
    /// </summary>
    public class WtsApi
    {
        [DllImport("wtsapi32.dll")]
        public static extern IntPtr WTSOpenServer(string pServerName);

        [DllImport("wtsapi32.dll")]
        public static extern void WTSCloseServer(IntPtr hServer);

        [DllImport("wtsapi32.dll")]
        public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

        [DllImport("wtsapi32.dll")]
        public static extern void WTSFreeMemory(IntPtr pMemory);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSLogoffSession(IntPtr hServer, int sessionId, bool bWait);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSSendMessage(IntPtr hServer, int sessionId, string pTitle, int titleLength,
            string pMessage, int messageLength, int style, int timeout, out int pResponse, bool bWait);
    }

    public interface ITerminalServicesManager
    {
        ITerminalServer GetLocalServer();
        ITerminalServer GetRemoteServer(string serverName);
    }

    public class TerminalServicesManager : ITerminalServicesManager
    {
        public ITerminalServer GetLocalServer()
        {
            return new TerminalServer(null);
        }

        public ITerminalServer GetRemoteServer(string serverName)
        {
            return new TerminalServer(serverName);
        }
    }

    public interface ITerminalServer : IDisposable
    {
        void Open();
        void Close();
        TerminalServicesSession GetSession(int sessionId);
    }

    /// <summary>
    /// A terminal server by name (null: this machine); its handle is held between Open and Close.
    /// </summary>
    public class TerminalServer : ITerminalServer
    {
        private readonly string serverName;
        internal IntPtr Handle { get; private set; }

        public TerminalServer(string serverName)
        {
            this.serverName = serverName;
        }

        public void Open()
        {
            if (Handle == IntPtr.Zero)
                Handle = WtsApi.WTSOpenServer(serverName);
            if (Handle == IntPtr.Zero)
                throw new InvalidOperationException("Terminal server not available: " + serverName);
        }

        public void Close()
        {
            if (Handle != IntPtr.Zero)
                WtsApi.WTSCloseServer(Handle);
            Handle = IntPtr.Zero;
        }

        public void Dispose()
        {
            Close();
        }

        public TerminalServicesSession GetSession(int sessionId)
        {
            return new TerminalServicesSession(this, sessionId);
        }
    }

    public class TerminalServicesSession
    {
        private readonly TerminalServer server;
        private readonly int sessionId;

        internal TerminalServicesSession(TerminalServer server, int sessionId)
        {
            this.server = server;
            this.sessionId = sessionId;
        }

        public NTAccount UserAccount
        {
            get
            {
                string user = Query(WTS_INFO_CLASS.WTSUserName);
                string domain = Query(WTS_INFO_CLASS.WTSDomainName);
                if (string.IsNullOrEmpty(user))
                    return null;
                return string.IsNullOrEmpty(domain) ? new NTAccount(user) : new NTAccount(domain, user);
            }
        }

        public string ClientName
        {
            get { return Query(WTS_INFO_CLASS.WTSClientName); }
        }

        public void Logoff()
        {
            if (!WtsApi.WTSLogoffSession(server.Handle, sessionId, true))
                throw new InvalidOperationException("Logoff failed for session " + sessionId + ", error " + Marshal.GetLastWin32Error());
        }

        public RemoteMessageBoxResult MessageBox(string text, string caption, RemoteMessageBoxButtons buttons, RemoteMessageBoxIcon icon,
            RemoteMessageBoxDefaultButton defaultButton, RemoteMessageBoxOptions options, TimeSpan timeout, bool synchronous)
        {
            int style = (int)buttons | (int)icon | (int)defaultButton | (int)options;
            int response;
            if (!WtsApi.WTSSendMessage(server.Handle, sessionId, caption, caption.Length, text, text.Length, style,
                (int)timeout.TotalSeconds, out response, synchronous))
                throw new InvalidOperationException("Message not sent to session " + sessionId + ", error " + Marshal.GetLastWin32Error());
            return (RemoteMessageBoxResult)response;
        }

        private string Query(WTS_INFO_CLASS infoClass)
        {
            IntPtr buffer;
            uint bytes;
            if (!WtsApi.WTSQuerySessionInformation(server.Handle, sessionId, infoClass, out buffer, out bytes))
                return string.Empty;
            try
            {
                return Marshal.PtrToStringAnsi(buffer);
            }
            finally
            {
                WtsApi.WTSFreeMemory(buffer);
            }
        }
    }

    public enum RemoteMessageBoxButtons
    {
        Ok = 0
    }

    public enum RemoteMessageBoxIcon
    {
        Asterisk = 0x40
    }

    public enum RemoteMessageBoxDefaultButton
    {
        Button1 = 0
    }

    public enum RemoteMessageBoxOptions
    {
        None = 0
    }

    public enum RemoteMessageBoxResult
    {
        Ok = 1,
        Timeout = 32000,
        Asynchronous = 32001
    }
}
