using System;
using System.IO;
using System.Threading;

namespace EchoLockBL.LogWrite
{
    public class WriteEventLogs
    {
        private static ReaderWriterLock elEventLog = new ReaderWriterLock();

        public static bool SessionLogs(string text)
        {
            return Append(FileLocation.EventLogPath, text);
        }

        public static bool unLockSessionLogs(string text)
        {
            return Append(FileLocation.UnlockEventPath, text);
        }

        /// <summary>
        /// The user's landing file that DBConnection.ServerEventLogtoDB sends.
        /// </summary>
        public static bool SessionServerLogs(string text, string ntusername)
        {
            return Append(@"C:\EchoLock\Users\" + ntusername + @"\EventLog_Lnd.dat", text);
        }

        private static bool Append(string path, string text)
        {
            try
            {
                elEventLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(path, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elEventLog.ReleaseWriterLock();
            }
        }
    }
}
