/*
 * Moves locally written log lines from landing files into staging files, uploads the staged lines
 * to a server web API as one JSON record per line, and then deletes the lines the server accepted
 * or that can never be sent. Each kind of log has a movement method and an upload method. Most
 * upload methods call the movement first and set a static Flags mark while they work on the
 * staging file. A movement runs only while that mark and the writer's own flag are both zero.
 * Before sending, each upload probes the API with ReviewDBConnection and sends nothing if the
 * probe fails, which leaves the lines for a later call. Break reasons are also fetched from the
 * server, saved as an XML file and then encrypted.
 */
using EchoLockBL.App_Resources;
using EchoLockBL.EnDe_Crypt;
using EchoLockBL.ErrorLog;
using EchoLockBL.Helper;
using EchoLockBL.SysInfo;
using SelneRio.ServerApi.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Serialization;
using System.Xml;

namespace EchoLockBL.Database
{
    /// <summary>
    /// Holds only static members, and its methods share state through the static Flags fields and
    /// the paths in FileLocation, so concurrent callers coordinate through those flags.
    /// </summary>
    public class DBConnection
    {
        public static string mlErrLog = "";
        public static DateTime tokenValidity;
        #region Master_Maintenance Connection

        /// <summary>
        /// Probes the web API with a blocking GET of the break-reason lookup, sent with the
        /// process's default Windows credentials and asking for XML. It returns true and clears
        /// Flags.errDBConnection whenever the request finishes without an exception, whatever the
        /// status code. On a success status the body must also be read without an exception. Any
        /// exception stores its message in Flags.errDBConnection and returns false. The uploads
        /// call it once before sending and again before logging a failure.
        /// </summary>
        public static bool ReviewDBConnection()
        {
            try
            {
                List<LookupBreakReasonDTO> breakReasons = new List<LookupBreakReasonDTO>();

                var handler = new HttpClientHandler()
                {
                    UseDefaultCredentials = true
                };
                using (var client = new HttpClient(handler))
                {
                    // AppResources.WebApiUrl must be an absolute URI, because the relative path in
                    // the GET is resolved against it.
                    client.BaseAddress = new Uri(AppResources.WebApiUrl);

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));

                    var lookupTask = client.GetAsync("Common/GetBreakReasonLookup");
                    // Wait blocks the calling thread until the response arrives, and a network
                    // failure surfaces here as an exception that sends control to the catch.
                    lookupTask.Wait();

                    var result = lookupTask.Result;
                    if (result.IsSuccessStatusCode)
                    {
                        // ReadAsAsync comes from the System.Net.Http formatting extensions and
                        // picks a formatter from the response content type; a body that does not
                        // parse throws on Wait and makes the probe fail.
                        var readTask = result.Content.ReadAsAsync<List<LookupBreakReasonDTO>>();
                        readTask.Wait();

                        breakReasons = readTask.Result;
                    }
                    else
                    {
                        var readTask = result.Content.ReadAsStringAsync();
                        readTask.Wait();
                    }
                }
                // Cleared after every completed request so a message from an earlier failure is
                // not kept.
                Flags.errDBConnection = "";
                return true;


            }
            catch (Exception ex)
            {
                Flags.errDBConnection = ex.Message;

                return false;
            }


        }
        /// <summary>
        /// Wraps ServerApiCalls.GetAccessToken and turns any exception into a null return, so
        /// callers must check for null before using the token.
        /// </summary>
        public static CompanyToken GetActiveToken()
        {
            try
            {
                using (CompanyToken obj = ServerApiCalls.GetAccessToken())
                {
                    return obj;
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region Event_Transaction Connection

        /// <summary>
        /// Appends every line of the event landing file to the event staging file and empties the
        /// landing file, but only while Flags.eventLogID and Flags.eventLogDBID are both zero. It
        /// returns true when the move ran, including when the landing file was empty and nothing
        /// was copied. It returns false when a flag was set or a file call threw, for example on a
        /// missing landing file.
        /// </summary>
        public static bool EventLogMovement()
        {
            try
            {
                if (Flags.eventLogID == 0 && Flags.eventLogDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.EventLogPath);

                    if (inputLines.Length != 0)
                    {
                        // The append comes before the truncate, so a failed append leaves the
                        // landing file intact; a failed truncate after a successful append leaves
                        // the lines in both files, and the next move copies them again.
                        File.AppendAllLines(FileLocation.EventLogPathDB, inputLines);
                        File.WriteAllText(FileLocation.EventLogPath, string.Empty);
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Does the same move as EventLogMovement, but from the unlock-event file into the same
        /// event staging file and gated by Flags.unLockEventID and Flags.eventLogDBID, so the event
        /// upload sends both kinds of lines together.
        /// </summary>
        public static bool UnLockEventLogMovement()
        {
            try
            {
                if (Flags.unLockEventID == 0 && Flags.eventLogDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.UnlockEventPath);
                    if (inputLines != null)
                    {
                        if (inputLines.Length != 0)
                        {
                            File.AppendAllLines(FileLocation.EventLogPathDB, inputLines);
                            File.WriteAllText(FileLocation.UnlockEventPath, string.Empty);
                        }
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// With ReviewUnlock set, the upload runs only if the landing file was moved. Without it,
        /// moved stays false, so only the already staged file is sent, unless another upload holds it.
        /// </summary>
        public static void EventLogtoDB(bool ReviewUnlock, string tokenKey)
        {
            // Becomes true only after this call sets Flags.eventLogDBID, so the finally block
            // clears a mark this call set and never one set by a concurrent call.
            bool held = false;
            try
            {
                bool moved = false;
                if (ReviewUnlock)
                {
                    moved = EventLogMovement();
                }
                // Example: with ReviewUnlock true and the move refused because a writer flag was
                // set, moved is false and nothing is sent; with ReviewUnlock false the move is
                // skipped and the upload proceeds if no other upload holds the staging file.
                if (((moved && ReviewUnlock) || (!ReviewUnlock && !moved)) && Flags.eventLogDBID == 0)
                {
                    // Claims the staging file, so EventLogMovement and UnLockEventLogMovement
                    // refuse to touch it until the finally block clears the mark.
                    Flags.eventLogDBID = 1;
                    held = true;

                    List<int> sentLines = new List<int>();
                    // The file is read twice. The indices collected from inputLines are removed
                    // from lines, so both must see the same content.
                    string[] inputLines = File.ReadAllLines(FileLocation.EventLogPathDB);
                    string strEvent = string.Empty;

                    List<string> lines = new List<string>(File.ReadAllLines(FileLocation.EventLogPathDB));

                    if (lines != null)
                    {

                        if (inputLines != null)
                        {
                            if (inputLines.Length != 0)
                            {
                                // If the probe fails no index is collected, so the removal pass
                                // deletes nothing and every line waits for a later call.
                                bool reachable = ReviewDBConnection();

                                if (reachable)
                                {


                                    for (int i = 0; i < inputLines.Length; i++)
                                    {
                                        strEvent = inputLines[i];
                                        // A line that fails this check, or deserializes to null as
                                        // the JSON literal null does, is counted as done and
                                        // removed, since sending it again could not succeed.
                                        bool validjson = Flags.ValidateJson(strEvent, "Event");

                                        if (validjson)
                                        {



                                            object resObject = JsonConvert.DeserializeObject(strEvent, typeof(LockEventsDTO));
                                            if (resObject != null)
                                            {
                                                // Only "Success" and "User Not Found" count as
                                                // delivered, and any other returned text keeps the
                                                // line for a retry. An exception thrown here skips
                                                // the removal pass, so lines already accepted in
                                                // this call stay staged and are sent again next
                                                // time.
                                                string insertResult = ServerApiCalls.EventsDBInsert((LockEventsDTO)resObject, tokenKey);

                                                if (insertResult == "Success" || insertResult == "User Not Found")
                                                {
                                                    sentLines.Add(i);
                                                }
                                            }
                                            else
                                            {
                                                sentLines.Add(i); // if Object has bad data then ignore consider it as completed
                                            }
                                        }
                                        else
                                        {
                                            sentLines.Add(i); //Invalid type of Json record
                                        }

                                    }
                                }
                            }

                            int ctr = sentLines.Count;
                            if (ctr > 0)
                            {
                                while (ctr-- > 0)
                                {
                                    try
                                    {
                                        int index = sentLines[ctr];
                                        lines.RemoveAt(index);
                                        // The whole file is rewritten after each removal. A failed
                                        // write is swallowed, and because the line is already gone
                                        // from the list, the next write saves that removal too.
                                        File.WriteAllLines(FileLocation.EventLogPathDB, lines.ToArray());
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged only when the API probe succeeds, and is dropped when the
                // server cannot be reached.
                if (ReviewDBConnection())
                {
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Event DBImport", ex.Message);
                }
            }
            finally
            {
                // Releases the staging file when this call took it, even after an exception, so the
                // movement step is never blocked for good. A skipped call leaves another upload's mark.
                if (held)
                    Flags.eventLogDBID = 0;
            }
        }
        /// <summary>
        /// Uploads one user's event landing file directly, with no movement step or staging mark,
        /// building the folder path from UserAccount. An empty or null token returns at once.
        /// Accepted and unsendable lines are removed from the landing file itself by the same rules
        /// as EventLogtoDB, and failures go to that user's server error log.
        /// </summary>
        public static void ServerEventLogtoDB(string tokenKey, string UserAccount)
        {
            try
            {
                if (string.IsNullOrEmpty(tokenKey))
                {
                    return;
                }

                string uFolder = "C:\\EchoLock\\Users\\" + UserAccount + "\\";
                var eventLogPathDB = uFolder + "EventLog_Stg.dat";
                var eventLogPath = uFolder + "EventLog_Lnd.dat";
                List<int> sentLines = new List<int>();
                // A missing landing file throws here and ends in the catch, which logs the failure
                // when the API is reachable.
                string[] inputLines = File.ReadAllLines(eventLogPath);
                string strEvent = string.Empty;

                List<string> lines = new List<string>(File.ReadAllLines(eventLogPath));

                if (lines != null)
                {

                    if (inputLines != null)
                    {
                        if (inputLines.Length != 0)
                        {
                            bool reachable = ReviewDBConnection();

                            if (reachable)
                            {


                                for (int i = 0; i < inputLines.Length; i++)
                                {
                                    strEvent = inputLines[i];
                                    bool validjson = Flags.ValidateJson(strEvent, "Event");

                                    if (validjson)
                                    {



                                        object resObject = JsonConvert.DeserializeObject(strEvent, typeof(LockEventsDTO));
                                        if (resObject != null)
                                        {
                                            string insertResult = ServerApiCalls.EventsDBInsert((LockEventsDTO)resObject, tokenKey);

                                            if (insertResult == "Success" || insertResult == "User Not Found")
                                            {
                                                sentLines.Add(i);
                                            }
                                        }
                                        else
                                        {
                                            sentLines.Add(i); // if Object has bad data then ignore consider it as completed
                                        }
                                    }
                                    else
                                    {
                                        sentLines.Add(i); //Invalid type of Json record
                                    }

                                }
                            }
                        }

                        // Uses the same backward removal as EventLogtoDB, except that the landing
                        // file itself is rewritten.
                        int ctr = sentLines.Count;
                        if (ctr > 0)
                        {
                            while (ctr-- > 0)
                            {
                                try
                                {
                                    int index = sentLines[ctr];
                                    lines.RemoveAt(index);
                                    File.WriteAllLines(eventLogPath, lines.ToArray());
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (ReviewDBConnection())
                {
                    // Goes to the per-user server error log instead of the local one, and only
                    // when the API probe succeeds.
                    ManageErrorLog.WriteServerErrorLog(UserAccount, GetSysTime.CurrentUTCTime(), "Event DBImport", ex.Message);
                }
            }
        }

        #endregion

        #region AppWatch_Transaction Connection

        /// <summary>
        /// Moves app-watch landing lines into their staging file, gated by Flags.appEventID and
        /// Flags.appDBID; true means the move ran, even with nothing to copy.
        /// </summary>
        public static bool AppWatchLogMovement()
        {
            try
            {
                if (Flags.appEventID == 0 && Flags.appDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.AppWatchLogPath);

                    if (inputLines.Length != 0)
                    {
                        File.AppendAllLines(FileLocation.AppWatchLogPathDB, inputLines);
                        File.WriteAllText(FileLocation.AppWatchLogPath, string.Empty);
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Does the same move for the consolidated app-watch files, gated by the same two flags as
        /// AppWatchLogMovement, so an upload of either app-watch kind blocks both moves.
        /// </summary>
        public static bool ConAppWatchLogMovement()
        {
            try
            {
                if (Flags.appEventID == 0 && Flags.appDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.ConsolidatedAppWatchLogPath);

                    if (inputLines.Length != 0)
                    {
                        File.AppendAllLines(FileLocation.ConsolidatedAppWatchLogPathDB, inputLines);
                        File.WriteAllText(FileLocation.ConsolidatedAppWatchLogPath, string.Empty);
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Moves lines from the consolidated override file into the consolidated landing file, not
        /// into staging, so they reach the server only after a later ConAppWatchLogMovement carries
        /// them on.
        /// </summary>
        public static bool ConOvrAppWatchLogMovement()
        {
            try
            {
                if (Flags.appEventID == 0 && Flags.appDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.ConsolidatedAppWatchLogPathOvr);

                    if (inputLines.Length != 0)
                    {
                        File.AppendAllLines(FileLocation.ConsolidatedAppWatchLogPath, inputLines);
                        File.WriteAllText(FileLocation.ConsolidatedAppWatchLogPathOvr, string.Empty);
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        public static void AppWatchLogtoDB(string tokenKey)
        {
            bool held = false;
            try
            {
                // Unlike the event upload, this upload runs only when the move ran. A refused move
                // means a writer or another app-watch upload holds the flags, and the call then
                // returns without sending.
                bool moved = AppWatchLogMovement();
                if (moved)
                {
                    // Sets appDBID, the mark shared with ConsolidatedAppWatchLogtoDB, so neither
                    // app-watch move runs while this upload works.
                    Flags.appDBID = 1;
                    held = true;
                    List<int> sentLines = new List<int>();
                    string[] inputLines = File.ReadAllLines(FileLocation.AppWatchLogPathDB);
                    string strApp = string.Empty;

                    List<string> lines = new List<string>(File.ReadAllLines(FileLocation.AppWatchLogPathDB));

                    if (inputLines != null && lines != null)
                    {
                        if (inputLines.Length != 0)
                        {
                            bool reachable = ReviewDBConnection();

                            if (reachable)
                            {


                                for (int i = 0; i < inputLines.Length; i++)
                                {
                                    strApp = inputLines[i];
                                    // Each line must pass the "App" check and deserialize to a
                                    // single AppWatcherDTO; the rules for keeping or removing a
                                    // line match the event upload.
                                    bool validjson = Flags.ValidateJson(strApp, "App");

                                    if (validjson)
                                    {

                                        object resObject = JsonConvert.DeserializeObject(strApp, typeof(AppWatcherDTO));
                                        if (resObject != null)
                                        {
                                            string insertResult = ServerApiCalls.AppWatchEntryDBInsert((AppWatcherDTO)resObject, tokenKey);

                                            if (insertResult == "Success" || insertResult == "User Not Found")
                                            {
                                                sentLines.Add(i);
                                            }
                                        }
                                        else
                                        {
                                            sentLines.Add(i); // if Object has bad data then ignore consider it as completed
                                        }
                                    }
                                    else
                                    {
                                        sentLines.Add(i); //Invalid type of Json record
                                    }

                                }
                            }
                        }

                        int ctr = sentLines.Count;
                        if (ctr > 0)
                        {
                            while (ctr-- > 0)
                            {
                                try
                                {
                                    int index = sentLines[ctr];
                                    lines.RemoveAt(index);
                                    File.WriteAllLines(FileLocation.AppWatchLogPathDB, lines.ToArray());
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ReviewDBConnection())
                {
                    // Failures whose text contains this sharing-violation phrase are not logged;
                    // the lines stay staged and the next call tries again.
                    if (!ex.ToString().Contains("it is being used by another process"))
                    {
                        ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "AppWatch DBImport", ex.Message);
                    }
                }
            }
            finally
            {
                // A skipped call leaves the mark of the upload that holds the files.
                if (held)
                    Flags.appDBID = 0;
            }
        }

        /// <summary>
        /// Uploads the consolidated app-watch staging file, where each line holds a JSON array sent
        /// as one list per insert call, so a line is removed only when its whole list is accepted.
        /// </summary>
        public static void ConsolidatedAppWatchLogtoDB(string tokenKey)
        {
            bool held = false;
            try
            {
                bool moved = ConAppWatchLogMovement();
                if (moved)
                {
                    Flags.appDBID = 1;
                    held = true;
                    List<int> sentLines = new List<int>();
                    string[] inputLines = File.ReadAllLines(FileLocation.ConsolidatedAppWatchLogPathDB);
                    string strApp = string.Empty;

                    List<string> lines = new List<string>(File.ReadAllLines(FileLocation.ConsolidatedAppWatchLogPathDB));

                    if (inputLines.Length != 0)
                    {
                        bool reachable = ReviewDBConnection();

                        if (reachable)
                        {


                            for (int i = 0; i < inputLines.Length; i++)
                            {
                                strApp = inputLines[i];
                                // The "ConApp" check applies to the whole line before the line is
                                // parsed as a list.
                                bool validjson = Flags.ValidateJson(strApp, "ConApp");

                                if (validjson)
                                {

                                    object resObject = JsonConvert.DeserializeObject(strApp, typeof(List<ConsolidatedAppWatcherDTO>));
                                    if (resObject != null)
                                    {
                                        string insertResult = ServerApiCalls.ConsolidatedAppWatchEntryDBInsert((List<ConsolidatedAppWatcherDTO>)resObject, tokenKey);

                                        if (insertResult == "Success" || insertResult == "User Not Found")
                                        {
                                            sentLines.Add(i);
                                        }
                                    }
                                    else
                                    {
                                        sentLines.Add(i); // if Object has bad data then ignore consider it as completed
                                    }
                                }
                                else
                                {
                                    sentLines.Add(i); //Invalid type of Json record
                                }

                            }
                        }
                    }

                    int ctr = sentLines.Count;
                    if (ctr > 0)
                    {
                        while (ctr-- > 0)
                        {
                            try
                            {
                                int index = sentLines[ctr];
                                lines.RemoveAt(index);
                                File.WriteAllLines(FileLocation.ConsolidatedAppWatchLogPathDB, lines.ToArray());
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ReviewDBConnection())
                {
                    if (!ex.ToString().Contains("it is being used by another process"))
                    {
                        ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "AppWatch DBImport", ex.Message);
                    }
                }
            }
            finally
            {
                // A skipped call leaves the mark of the upload that holds the files.
                if (held)
                    Flags.appDBID = 0;
            }
        }
        /// <summary>
        /// Sends an already built list straight to the server without touching any file or flag. It
        /// returns true when the server answers "Success" or "User Not Found", and any exception
        /// gives false, so the caller can keep the data and retry.
        /// </summary>
        public static bool ConsolidatedAppLogToDB(string tokenKey, List<ConsolidatedAppWatcherDTO> data)
        {
            bool sent = false;
            try
            {
                string insertResult = ServerApiCalls.ConsolidatedAppWatchEntryDBInsert(data, tokenKey);

                if (insertResult == "Success" || insertResult == "User Not Found")
                {
                    sent = true;
                }
            }
            catch (Exception)
            {
            }
            return sent;
        }
        #endregion

        #region ErrorLog_Transaction Connection

        /// <summary>
        /// Moves error landing lines into error staging under Flags.errorLogID and
        /// Flags.errorLogDBID, appending and truncating even when the landing file is empty, which
        /// leaves both files' content unchanged.
        /// </summary>
        public static bool ErrLogEventMovement()
        {
            try
            {
                if (Flags.errorLogID == 0 && Flags.errorLogDBID == 0)
                {
                    string[] inputLines = File.ReadAllLines(FileLocation.ErrorLogPath);

                    File.AppendAllLines(FileLocation.ErrorLogPathDB, inputLines);
                    File.WriteAllText(FileLocation.ErrorLogPath, string.Empty);

                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static void ErrLogtoDB(string tokenKey)
        {
            bool held = false;
            try
            {
                // The result is ignored, so staged error lines are uploaded even when a writer
                // kept the movement from running; while another upload holds them, this one stops.
                ErrLogEventMovement();
                if (Flags.errorLogDBID != 0)
                    return;

                // Until the finally block clears this mark, error movement is refused and new
                // error lines stay in the landing file.
                Flags.errorLogDBID = 1;
                held = true;
                List<int> sentLines = new List<int>();
                string[] inputLines = File.ReadAllLines(FileLocation.ErrorLogPathDB);
                List<string> lines = new List<string>(File.ReadAllLines(FileLocation.ErrorLogPathDB));


                // An empty staging file skips the probe, so sentLines stays empty and nothing is
                // rewritten.
                if (inputLines.Length != 0)
                {
                    string strErrLog = string.Empty;
                    bool reachable = ReviewDBConnection();
                    if (reachable)
                    {
                        for (int i = 0; i < inputLines.Length; i++)
                        {
                            strErrLog = inputLines[i];

                            bool validjson = Flags.ValidateJson(strErrLog, "Error");

                            if (validjson)
                            {

                                object resObject = JsonConvert.DeserializeObject(strErrLog, typeof(LockErrorLogsDTO));
                                if (resObject != null)
                                {
                                    string insertResult = ServerApiCalls.ErrorEventsDBInsert((LockErrorLogsDTO)resObject, tokenKey);

                                    if (insertResult == "Success" || insertResult == "User Not Found")
                                    {
                                        sentLines.Add(i);
                                    }
                                }
                                else
                                {
                                    sentLines.Add(i); // if Object has bad data then ignore consider it as completed
                                }
                            }
                            else
                            {
                                sentLines.Add(i); //Invalid type of Json record
                            }

                        }
                    }
                }
                // Uses the same backward removal as the other uploads: indices come from
                // inputLines and are removed from the separately read lines, both read in this
                // call.
                int ctr = sentLines.Count;
                if (ctr > 0)
                {


                    while (ctr-- > 0)
                    {
                        try
                        {
                            int index = sentLines[ctr];
                            lines.RemoveAt(index);
                            File.WriteAllLines(FileLocation.ErrorLogPathDB, lines.ToArray());
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ReviewDBConnection())
                {
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Error DBImport", ex.Message);
                }
            }
            finally
            {
                if (held)
                    Flags.errorLogDBID = 0;
            }
        }

        #endregion

        #region break Reason

        /// <summary>
        /// Fetches break-reason details with the given token, serializes them to XML and replaces
        /// both the plain and the encrypted break-reason files. Flags.brFileCreate is 1 while this
        /// runs and is reset in the finally block whether or not a file was written. A null result
        /// from the server leaves both existing files in place.
        /// </summary>
        public static void GetBreakReason(string tokenKey)
        {
            try
            {
                Flags.brFileCreate = 1;
                var result = ServerApiCalls.GetBreakReasonDetails(tokenKey);
                    
                if(result != null)
                {
                var xml = Serialize(result);
                    if (xml.Length> 0 || xml != null)
                    {
                        XmlDocument document = new XmlDocument();
                        // LoadXml parses the serialized text, so malformed output throws here
                        // before any existing file is deleted.
                        document.LoadXml(xml);
                        if (File.Exists(FileLocation.BRPath_Decrypt))
                        {
                            // Both old files are deleted before the new ones are written, so if
                            // saving or encryption fails afterwards, the encrypted file is absent
                            // until the next successful call.
                            File.Delete(FileLocation.BRPath_Decrypt);
                        }
                        if (File.Exists(FileLocation.BRPath_Encrypt))
                        {
                            File.Delete(FileLocation.BRPath_Encrypt);
                        }
                        document.Save(FileLocation.BRPath_Decrypt);
                        // FileCrypt.EncryptFile reads the plain file and writes the encrypted one,
                        // and the third argument is passed exactly as given.
                        FileCrypt.EncryptFile(FileLocation.BRPath_Decrypt, FileLocation.BRPath_Encrypt, "BREAK_REASON_FILE_KEY");
                        Flags.brFileCreate = 0;
                    }
                }

                
            }
            catch (Exception ex)
            {
                if (ReviewDBConnection())
                {
                    ManageErrorLog.WriteErrorLog(GetSysTime.CurrentUTCTime(), "Create Reason File", ex.Message);
                }
            }
            finally
            {
                Flags.brFileCreate = 0;
            }
        }

        #endregion
        /// <summary>
        /// Serializes any object with XmlSerializer for its runtime type and returns the text, or
        /// null for a null object. Because the writer is a Utf8StringWriter, the XML declaration
        /// names utf-8, which XmlDocument.Save then uses as the file's encoding.
        /// </summary>
        internal static string Serialize(object obj)
        {
            if (obj == null) return null;

            string strFile = string.Empty;

            // XmlSerializer needs a public type with a parameterless constructor; any other type
            // throws here and the exception reaches the caller.
            XmlSerializer xmls = new XmlSerializer(obj.GetType());
            StringWriter stringwriter;
            using (stringwriter = new Utf8StringWriter())
            {
                xmls.Serialize(stringwriter, obj);// write object data in xml format
                strFile = stringwriter.ToString();

                return strFile;
            }
        }

     

    }
    /// <summary>
    /// StringWriter subclass that reports UTF-8 as its encoding. XmlSerializer takes the
    /// declaration's encoding from this property, which a plain StringWriter reports as UTF-16.
    /// </summary>
    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }

}
