using Newtonsoft.Json;
using SelneRio.ServerApi.Model;
using System;
using System.Collections.Generic;

namespace EchoLockBL.Helper
{
    /// <summary>
    /// Shared state: 1 while a writer (…ID) or an upload (…DBID) holds a log file, the last
    /// connection error and the signed-in user.
    /// </summary>
    public class Flags
    {
        public static string errDBConnection = "";
        public static int eventLogID = 0;
        public static int eventLogDBID = 0;
        public static int unLockEventID = 0;
        public static int appEventID = 0;
        public static int appDBID = 0;
        public static int errorLogID = 0;
        public static int errorLogDBID = 0;
        public static int brFileCreate = 0;
        public static string LogOnUser = "System";

        /// <summary>
        /// True when the line reads as the record an upload of that kind sends: "Event", "App",
        /// "ConApp" (a list) or "Error".
        /// </summary>
        public static bool ValidateJson(string json, string kind)
        {
            Type type;
            switch (kind)
            {
                case "Event": type = typeof(LockEventsDTO); break;
                case "App": type = typeof(AppWatcherDTO); break;
                case "ConApp": type = typeof(List<ConsolidatedAppWatcherDTO>); break;
                case "Error": type = typeof(LockErrorLogsDTO); break;
                default: return false;
            }
            try
            {
                return !string.IsNullOrWhiteSpace(json) && JsonConvert.DeserializeObject(json, type) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
