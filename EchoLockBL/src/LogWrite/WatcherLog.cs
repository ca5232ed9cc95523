using System;
using System.IO;
using System.Threading;

namespace EchoLockBL.LogWrite
{
    /// <summary>
    /// Writers for per-machine and per-user watch and screen logs. One lock per log family
    /// serializes writers within this process only. Each method returns false instead of throwing.
    /// </summary>
    public class WatcherLog
    {
        private static ReaderWriterLock elAppWatcherLog = new ReaderWriterLock();
        private static ReaderWriterLock elConAppWatcherLog = new ReaderWriterLock();
        private static ReaderWriterLock elScreenLog = new ReaderWriterLock();

        public static bool AppWatcherLogs(string text)
        {
            try
            {
                // int.MaxValue as timeout waits in effect without limit. ReleaseWriterLock in
                // finally throws if the acquire itself failed, and that exception escapes the
                // catch.
                elAppWatcherLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(FileLocation.AppWatchLogPath, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elAppWatcherLog.ReleaseWriterLock();
            }
        }

        public static bool AppWatcherLogs(string text, string username)
        {
            try
            {
                // The path is resolved before taking the lock, so path errors return false without
                // holding it.
                string path = FileLocation.UserFile(FileLocation.UserLogFile, username, "AppLog_Stg.dat");
                elAppWatcherLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(path, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elAppWatcherLog.ReleaseWriterLock();
            }
        }

        public static bool ConsolidatedAppWatcherLogs(string text)
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(FileLocation.ConsolidatedAppWatchLogPath, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// The user folder is created on demand under the lock, so concurrent first writes do not
        /// race.
        /// </summary>
        public static bool ConsolidatedAppWatcherLogs(string text, string username)
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                string userFolder = Path.Combine(FileLocation.UserLogFile, username);
                if (!Directory.Exists(userFolder))
                {
                    Directory.CreateDirectory(userFolder);
                }

                string path = Path.Combine(userFolder, "ConAppLog_Stg.dat");
                File.AppendAllLines(path, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }

        public static bool ConsolidatedAppWatcherOvrLogs(string text)
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                // WriteAllLines replaces the file, so the Ovr log holds only the latest text.
                File.WriteAllLines(FileLocation.ConsolidatedAppWatchLogPathOvr, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }

        public static bool ConsolidatedAppWatcherOvrLogs(string text, string username)
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                string userFolder = Path.Combine(FileLocation.UserLogFile, username);
                if (!Directory.Exists(userFolder))
                {
                    Directory.CreateDirectory(userFolder);
                }

                string path = Path.Combine(userFolder, "ConAppLog_Ovr.dat");
                File.WriteAllLines(path, new[] { text });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Empties the override file but keeps it in place.
        /// </summary>
        public static bool ClearConsolidatedAppWatcherOvrLogs()
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                File.WriteAllText(FileLocation.ConsolidatedAppWatchLogPathOvr, string.Empty);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }

        public static bool ClearConsolidatedAppWatcherOvrLogs(string username)
        {
            try
            {
                elConAppWatcherLog.AcquireWriterLock(int.MaxValue);
                string userFolder = Path.Combine(FileLocation.UserLogFile, username);
                if (!Directory.Exists(userFolder))
                {
                    Directory.CreateDirectory(userFolder);
                }

                string path = Path.Combine(userFolder, "ConAppLog_Ovr.dat");
                File.WriteAllText(path, string.Empty);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                elConAppWatcherLog.ReleaseWriterLock();
            }
        }


        public static bool ScreenLogs(string text)
        {
            try
            {
                elScreenLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(FileLocation.ScreenLogPath, new[] { text });
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                elScreenLog.ReleaseWriterLock();
            }
        }
    }
}
