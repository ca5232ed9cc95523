/*
 * Forwards encrypted log lines to a log service. Lines first move from a staging file into a
 * landing file, then each line is decrypted and sent, and the lines that were sent are removed
 * from the landing file, so failed lines wait there for a later call. Error-log paths first
 * decrypt their lines, merge duplicates and encrypt them again. Every failure is written to the
 * error staging file, encrypted with LogKey.
 */
using ELBL;
using ELBL.Directories;
using ELBL.Logging;
using ELCrypt;
using ELMod.Logging;
using ELMod.Scheduler;
using Newtonsoft.Json;
using OtherSvcEL.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileInfo = ELBL.Directories.FileInfo;

namespace OtherSvcEL.Helper
{
    using Logs = ELBL.Logs;

    class LogPusher
    {
        /// <summary>
        /// Key used by Crypto for error entries and by GroupError. Lines sent by SendLog are
        /// decrypted with the request's Password instead, so grouped error lines, which are
        /// encrypted again with this key, decrypt only when that Password matches it.
        /// </summary>
        internal const string LogKey = "YOUR_LOG_ENCRYPTION_KEY";

        internal static bool Send(LogPushRequest logPushRequest)
        {
            bool result = true;
            try
            {
                ELMod.DM.BaseURLInfo logAPIEndpoint = ConInfo.GetBaseUrl(logPushRequest.ServiceName);
                // When a base URL is configured but ReviewConnection returns false, nothing is
                // sent and result stays true. Only an exception or SendLog sets it to false.
                if (logAPIEndpoint != null && !string.IsNullOrEmpty(logAPIEndpoint.BaseURL))
                {
                    if (ELBL.DB.HttpReq.ReviewConnection(logAPIEndpoint.BaseURL, logAPIEndpoint.EndPoint))
                    {
                        result = SendLog(logPushRequest);
                    }
                }
                else
                {
                    // With no endpoint information, lines are sent without a connection check.
                    result = SendLog(logPushRequest);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the endpoint lookup or the send is logged twice, once as a
                // test log and once as an encrypted error entry, and Send returns false.
                Logs.LogTest("LogPushRequest: " + Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
                result = false;
                ELBL.Logging.Logger.WriteLog(new ErrorLogModel
                {
                    ErrorMessage = Logs.ErrorInfoLoop(ex),
                    ErrorOn = DateTime.UtcNow,
                    EventDetails = "LogPusher.Send " + logPushRequest.ApiPath,
                    HostName = Environment.MachineName,
                    UserAccount = FileInfo.username,
                    ServiceTag = FileInfo.serviceTag
                }, FileInfo.configErrStgFile, LogKey);
            }
            return result;
        }

        private static bool SendLog(LogPushRequest logPushRequest)
        {
            bool result = false;

            // Runs first so that lines staged since the last call are in the landing file before
            // it is read. Its result is ignored, so a landing file left from an earlier call is
            // still sent when there is no staging file.
            LandingMovement(logPushRequest.StagingFile, logPushRequest.LandingFile);
            if (File.Exists(logPushRequest.LandingFile))
            {
                List<string> logLines = File.ReadAllLines(logPushRequest.LandingFile).ToList();
                // Matches in any case, for example an ApiPath of "/api/ErrorLog".
                if (logPushRequest.ApiPath.ToLower().Contains("error"))
                {
                    // GroupError returns null only for an empty list, and the next check handles
                    // that.
                    logLines = GroupError(logLines);
                }

                if (logLines != null && logLines.Any())
                {
                    List<int> toRemove = new List<int>();
                    for (int i = 0; i < logLines.Count; i++)
                    {
                        // An empty line leaves result unchanged, so it is removed if the previous
                        // line succeeded. A line that does not decrypt stays, and the lines after it
                        // are still sent.
                        if (!string.IsNullOrEmpty(logLines[i]))
                        {
                            try
                            {
                                result = ELBL.Logging.Logger.SendLog(Crypto.Decrypt(logLines[i], logPushRequest.Password), logPushRequest.ServiceName, logPushRequest.ApiPath);
                            }
                            catch (Exception)
                            {
                                result = false;
                            }
                        }
                        if (result)
                        {
                            toRemove.Add(i);
                        }
                    }
                    if (toRemove != null && toRemove.Any())
                    {
                        // Indexes are removed from highest to lowest so that each removal leaves
                        // lower indexes valid. For example, with toRemove = [0, 2] over three
                        // lines, index 2 goes first and then index 0.
                        for (int i = toRemove.Count - 1; i >= 0; i--)
                        {
                            logLines.RemoveAt(toRemove[i]);
                        }
                        try
                        {
                            // The indexes refer to logLines after grouping, so for error paths the
                            // landing file is rewritten with the grouped lines that were not sent.
                            File.WriteAllLines(logPushRequest.LandingFile, logLines);
                        }
                        catch (Exception ex)
                        {
                            Logs.LogTest("LogPushRequest - WriteAllLines: " + Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
                            ELBL.Logging.Logger.WriteLog(new ErrorLogModel
                            {
                                ErrorMessage = Logs.ErrorInfoLoop(ex),
                                ErrorOn = DateTime.UtcNow,
                                EventDetails = "LogPusher.Send.File.WriteAllLines" + logPushRequest.ApiPath,
                                HostName = Environment.MachineName,
                                UserAccount = FileInfo.username,
                                ServiceTag = FileInfo.serviceTag
                            }, FileInfo.configErrStgFile, LogKey);
                        }
                    }
                }
            }
            else
            {
                result = false;
            }
            // The result reflects the last line processed. With three lines where the first two
            // send and the third fails, the first two are removed and the method returns false.
            return result;
        }

        /// <summary>
        /// Returns true whenever the staging file exists, even if it is empty. Returns false when
        /// the file is missing or an exception occurs.
        /// </summary>
        private static bool LandingMovement(string stagingFile, string landingFile)
        {
            string currentFile = string.Empty;
            try
            {
                if (File.Exists(stagingFile))
                {
                    currentFile = Path.GetFileNameWithoutExtension(stagingFile);
                    string[] logLines = File.ReadAllLines(stagingFile);
                    if (logLines != null && logLines.Length > 0)
                    {
                        File.AppendAllLines(landingFile, logLines);
                        // The staging file is emptied rather than deleted, so it still exists for
                        // the next write and the next call.
                        File.WriteAllText(stagingFile, string.Empty);
                        return true;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ELBL.Logging.Logger.WriteLog(new ErrorLogModel
                {
                    ErrorMessage = Logs.ErrorInfoLoop(ex),
                    ErrorOn = DateTime.UtcNow,
                    EventDetails = "LogPusher.LandingMovement " + currentFile,
                    HostName = Environment.MachineName,
                    UserAccount = FileInfo.username,
                    ServiceTag = FileInfo.serviceTag
                }, FileInfo.configErrStgFile, LogKey);
                return false;
            }
        }
        /// <summary>
        /// Merges error entries that share a message, event details and user. For example, three
        /// lines, two of them identical in those fields, become two lines. ErrorOn, host and
        /// service tag are taken from the last entry of each group in file order.
        /// </summary>
        private static List<string> GroupError(List<string> currentErrors)
        {
            List<string> groupedLines = null;
            List<ErrorLogModel> errorLogModels = new List<ErrorLogModel>();
            if (currentErrors != null && currentErrors.Any())
            {
                groupedLines = currentErrors;
                try
                {
                    for (int i = 0; i < currentErrors.Count; i++)
                    {
                        // The lines themselves stay encrypted, so if decryption or parsing fails
                        // partway, they are returned as they were read, ungrouped.
                        errorLogModels.Add(JsonConvert.DeserializeObject<ErrorLogModel>(Crypto.Decrypt(currentErrors[i], LogKey)));
                    }
                    groupedLines = errorLogModels.GroupBy(x => new { x.ErrorMessage, x.EventDetails, x.UserAccount })
                        .Select(x => new ErrorLogModel
                        {
                            ErrorMessage = x.Key.ErrorMessage,
                            EventDetails = x.Key.EventDetails,
                            ErrorOn = x.LastOrDefault().ErrorOn,
                            HostName = x.LastOrDefault().HostName == null ? x.LastOrDefault().ComputerName : x.LastOrDefault().HostName,
                            ServiceTag = x.LastOrDefault().ServiceTag,
                            UserAccount = x.Key.UserAccount
                        }).Select(x => JsonConvert.SerializeObject(x)).ToList();
                    groupedLines = groupedLines.Select(x => Crypto.Encrypt(x, LogKey)).ToList();
                }
                catch { }
            }
            return groupedLines;
        }
    }
}
