using System;
using System.IO;

namespace EcholockUnInstallerSetup.Common
{
    class Logs
    {
        private const string LogFile = @"C:\EchoLock\UnInstallLog.txt";

        /// <summary>
        /// Appends one line to the uninstaller's run log; a failure to write is ignored.
        /// </summary>
        internal static void WriteLogs(string text)
        {
            try
            {
                File.AppendAllLines(LogFile, new[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text });
            }
            catch (Exception) { }
        }
    }
}
