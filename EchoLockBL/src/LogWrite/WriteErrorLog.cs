using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace EchoLockBL.LogWrite
{
    public class WriteErrorLog
    {
        private static ReaderWriterLock elErrorEventLog = new ReaderWriterLock();
        private static ReaderWriterLock elErrorEventServerLog = new ReaderWriterLock();

        public static bool ErrorEventLog(string text)
        {
            try
            {
                elErrorEventLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(FileLocation.ErrorLogPath, new[] { text });
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                elErrorEventLog.ReleaseWriterLock();
            }

        }

        /// <summary>
        /// Appends to the user's ErrorLog_Stg.dat under a fixed C: root, creating folders first.
        /// </summary>
        public static bool ErrorEventServerLog(string text, string ntusername)
        {
            try
            {
                FolderReview(ntusername);
                string userFolderPath = @"C:\EchoLock\Users\" + ntusername + @"\";
                elErrorEventServerLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(userFolderPath + "ErrorLog_Stg.dat", new[] { text });
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                elErrorEventServerLog.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Creates the users root and the user folder if missing. Errors are rethrown, so the
        /// caller returns false.
        /// </summary>
        private static void FolderReview(string UserName)
        {
            try
            {
                if (!Directory.Exists(@"C:\EchoLock\Users\"))
                {
                    Directory.CreateDirectory(@"C:\EchoLock\Users");
                }

                if (!Directory.Exists(@"C:\EchoLock\Users\" + UserName))
                {
                    Directory.CreateDirectory(@"C:\EchoLock\Users\" + UserName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Walks the exception and its inner chain, outer first, as "message lines | " per level.
        /// Lines come from ":line N" in stack traces, so builds without line info give only
        /// messages. A null exception gives an empty string.
        /// </summary>
        public static string ErrorInfoLoop(Exception exception)
        {
            string details = string.Empty;
            try
            {
                while (exception != null)
                {
                    string lineNumber = string.Empty;

                    try
                    {
                        string stackTrace = exception.StackTrace;
                        if (!string.IsNullOrEmpty(stackTrace))
                        {
                            MatchCollection matches = Regex.Matches(stackTrace, @":line\s+(\d+)");
                            if (matches != null && matches.Count > 0)
                            {
                                foreach (Match match in matches)
                                {
                                    lineNumber = lineNumber + match.Groups[1].Value + " ";
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    details = details + exception.Message + " " + lineNumber + " | ";

                    exception = exception.InnerException;
                }
            }
            catch
            {
            }

            return details;

        }
    }
}
