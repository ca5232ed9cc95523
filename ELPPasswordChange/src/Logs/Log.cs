/*
 * Writes encrypted error records to a shared file and manages a per-user folder of daily run-log
 * files. ErrorLogWrite gathers the user, host, app version and BIOS serial into an ErrorLogModel.
 * WriteLog serializes the record to JSON and encrypts it with Crypto, and LogWriteAppend appends
 * it as one line under a writer lock. GetAppRunLogFile names today's file from the UTC date,
 * CreateAppRunLogFile creates it when needed, and RemoveOldFiles deletes dated files older than
 * two days.
 */
using ELPPasswordChange.DTO;
using ELCrypt;
using ELPPasswordChange.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ELPPasswordChange.Logs
{
    class Log
    {
        /// <summary>
        /// Serializes appends only within this process; it does not coordinate with other processes
        /// writing the same file.
        /// </summary>
        private static  ReaderWriterLock logLock = new ReaderWriterLock();
        internal static void ErrorLogWrite(string Eventdetails, string ErrMsg)
        {
            string _userAccount = Environment.UserName.ToLower();
            // Each log call runs a version lookup and a WMI BIOS query to fill the record.
            string _appVersion = SysInfo.GetAppVersionID();
            ErrorLogModel _log = new ErrorLogModel
            {
                ErrorMessage = ErrMsg,
                ErrorOn = DateTime.UtcNow,
                EventDetails = Eventdetails + "|" +_appVersion,
                HostName = Environment.MachineName.ToUpper(),
                UserAccount = _userAccount, 
                ServiceTag = SysInfo.GetBiosSNo()
            };
            WriteLog(_log);
        }
        private static bool WriteLog(ErrorLogModel logData)
        {
            bool ret = false;            
            string _fileName = @"C:\SelneRio\ELP\MiscErr_Stg.dat";
            string _password = "<LOG_ENCRYPTION_PASSWORD>";
            try
            {
                // Base64 output has no line breaks, so each record takes exactly one line and can
                // be decrypted line by line with the same password.
                string _logInfo = Crypto.Encrypt(JsonConvert.SerializeObject(logData), _password);
                LogWriteAppend(_fileName, _logInfo);
            }
            catch { }            
            return ret;
        }        
        private static bool LogWriteAppend(string FullPathName, string TextLog)
        {
            try
            {
                // Waits up to int.MaxValue milliseconds to get the lock.
                logLock.AcquireWriterLock(int.MaxValue);
                
                // AppendAllLines creates the file when it is missing but not its folder; a missing
                // folder makes it throw, and the method returns false.
                File.AppendAllLines(FullPathName, new string[] { TextLog });
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                logLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Returns true when today's file already exists or has just been created empty, and false
        /// when the folder cannot be made or anything throws.
        /// </summary>
        internal static bool CreateAppRunLogFile()
        {
            bool _isFileAvailable = false;
            try
            {
                string _fullFileName = GetAppRunLogFile;

                if (CreateFolder(Path.GetDirectoryName(_fullFileName)))
                {
                    if(!IsFileExists())
                    {
                        // Dispose closes the stream that File.Create opens, so the new file is not
                        // left held open.
                        File.Create(_fullFileName).Dispose();
                        _isFileAvailable = true;
                    }
                    else
                    {
                        _isFileAvailable = true;
                    }
                }
            }
            catch (Exception)
            { }
            return _isFileAvailable;
        }
        internal static bool IsFileExists()
        {
            if(File.Exists(GetAppRunLogFile))
            {
                return true;
            }
            return false;
        }
        private static bool CreateFolder(string _dir)
        {
            bool _isFolderAvailable = false;
            try
            {
                if (!Directory.Exists(_dir))
                {
                    Directory.CreateDirectory(_dir);
                    _isFolderAvailable = true;
                }
                else 
                {
                    _isFolderAvailable = true;
                }
            }
            catch (Exception)
            { }
            return _isFolderAvailable;
        }
        /// <summary>
        /// Builds a path in a per-user RLog folder named by the lower-case user name, with a
        /// yyMMdd.txt file name from the UTC date, so the name changes at UTC midnight rather than
        /// local midnight.
        /// </summary>
        internal static string GetAppRunLogFile
        {
            get
            {
                string _fullFileName = string.Empty;
                try
                {
                    string _dir = @"C:\SelneRio\Users\" + Environment.UserName.ToLower() + @"\RLog";
                    //Log Files ==>C:\SelneRio\Users\<UserSched>\RLog\yyMMdd.txt
                    string _file = DateTime.UtcNow.ToString("yyMMdd") + ".txt";
                    _fullFileName = _dir + "\\" + _file;
                }
                catch (Exception)
                { }
                return _fullFileName;
            }
        }
        internal static void RemoveOldFiles()
        {
            try
            {
                {
                    //Delete all the older files
                    DateTime _expiryDate;
                    {
                        // The cutoff is UTC midnight two days back, and a file is deleted only
                        // when its name date is earlier, so today's file and the previous two
                        // days' files are kept.
                        _expiryDate = DateTime.UtcNow.Date;
                        _expiryDate = _expiryDate.AddDays(-2);
                    }
                    var _files = GetFileList();
                    if (_files != null && _files.Any())
                    {
                        foreach (string _file in _files)
                        {
                            try
                            {
                                DateTime _fileDT;
                                // A name not in yyMMdd form leaves _fileDT at MinValue, and that
                                // file is skipped.
                                DateTime.TryParseExact(Path.GetFileNameWithoutExtension(_file), "yyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _fileDT);
                                if (_fileDT != DateTime.MinValue && _fileDT < _expiryDate)
                                {
                                    if (File.Exists(_file))
                                    {
                                        File.Delete(_file);
                                    }
                                }
                            }
                            catch (Exception)
                            { }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Returns null when the folder does not exist; SearchOption.AllDirectories also picks up
        /// .txt files in subfolders.
        /// </summary>
        private static IEnumerable<string> GetFileList()
        {
            string _viewLogFolder = Path.GetDirectoryName(GetAppRunLogFile);
            if (Directory.Exists(_viewLogFolder))
            {
                string searchPattern = "*.txt";
                return Directory.EnumerateFiles(_viewLogFolder, searchPattern, SearchOption.AllDirectories).ToList();
            }
            return null;
        }
    }
}
