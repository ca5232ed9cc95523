using System.Configuration;
using System.IO;

namespace EchoLockBL
{
    /// <summary>
    /// The files of the EchoLock programs, under the folder of the "EchoLockFolder" setting.
    /// </summary>
    public class FileLocation
    {
        public static string Root = ConfigurationManager.AppSettings["EchoLockFolder"] ?? @"C:\EchoLock\";

        public static string EventLogPath { get { return Root + "EventLog_Lnd.dat"; } }
        public static string EventLogPathDB { get { return Root + "EventLog_Stg.dat"; } }
        public static string UnlockEventPath { get { return Root + "UnlockEventLog_Lnd.dat"; } }
        public static string AppWatchLogPath { get { return Root + "AppLog_Lnd.dat"; } }
        public static string AppWatchLogPathDB { get { return Root + "AppLog_Stg.dat"; } }
        public static string ConsolidatedAppWatchLogPath { get { return Root + "ConAppLog_Lnd.dat"; } }
        public static string ConsolidatedAppWatchLogPathDB { get { return Root + "ConAppLog_Stg.dat"; } }
        public static string ConsolidatedAppWatchLogPathOvr { get { return Root + "ConAppLog_Ovr.dat"; } }
        public static string ErrorLogPath { get { return Root + "ErrorLog_Lnd.dat"; } }
        public static string ErrorLogPathDB { get { return Root + "ErrorLog_Stg.dat"; } }
        public static string ScreenLogPath { get { return Root + "ScreenLog.dat"; } }
        public static string BRPath_Decrypt { get { return Root + "BreakReason.xml"; } }
        public static string BRPath_Encrypt { get { return Root + "BreakReason.dat"; } }
        public static string UserLogFile { get { return Root + "Users"; } }
        public static string elAutolockExe { get { return Root + "ELAutoLock.exe"; } }
        public static string AppWatcherExePath { get { return Root + "echolockAppWatch.exe"; } }

        /// <summary>
        /// A file in the user's own folder under root; the folder is created when missing.
        /// </summary>
        public static string UserFile(string root, string user, string name)
        {
            string folder = Path.Combine(root, user);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }
    }
}
