using ELBL.DB;
using System;
using System.IO;

namespace ELBL
{
    public class Logs
    {
        private const string LogFile = @"C:\SelneRio\ELPTrace.txt";

        /// <summary>
        /// Appends one plain trace line, only when the host program's "IsWriteLog" setting is true.
        /// </summary>
        public static void LogTest(string text)
        {
            try
            {
                if (HttpReq.IsLocalLog)
                    File.AppendAllLines(LogFile, new string[] { text });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Every message from the outermost to the innermost exception, each followed by " | ".
        /// </summary>
        public static string ErrorInfoLoop(Exception exception)
        {
            string msg = string.Empty;
            while (exception != null)
            {
                msg = msg + exception.Message + " | ";
                exception = exception.InnerException;
            }
            return msg;
        }

        public static string ErrorInfo(Exception exception)
        {
            return exception == null ? string.Empty : exception.Message;
        }
    }
}
