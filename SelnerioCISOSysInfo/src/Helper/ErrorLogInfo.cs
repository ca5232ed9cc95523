using System;
using System.IO;

namespace Selnerio.CISO.SysInfo.Helper
{
    class ErrorLogInfo
    {
        private const string ErrorLogFile = @"C:\SelneRio\CISO\ErrorLog.txt";

        /// <summary>
        /// Appends one line to the local error log; a failure to write is ignored.
        /// </summary>
        internal static void WriteErrorLogEL(string eventName, string details)
        {
            try
            {
                File.AppendAllLines(ErrorLogFile, new[] { DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "|" + eventName + "|" + details });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Every message from the outermost to the innermost exception.
        /// </summary>
        internal static string ErrorLogDetails(Exception ex)
        {
            string details = string.Empty;
            for (; ex != null; ex = ex.InnerException)
                details = details + ex.Message + " | ";
            return details;
        }
    }
}
