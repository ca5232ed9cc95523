/*
 * Data contract gathering in one object everything a single user's client receives. It holds the
 * account and domain, feature switches, screen capture settings, work days, the assigned shift and
 * currently open sessions. It also carries notification and queueing endpoints, hot-key and
 * time-zone settings, timing values and capture URLs. Shift and session entries reuse the
 * LookupShiftDTO and LockEventsDTO contracts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ConsolidatedUserDetailsDTO
    {
        [DataMember]
        public string UserAccount { get; set; }
        [DataMember]
        public string UserDomain { get; set; }
        [DataMember]
        public bool BreakTimePopup { get; set; }
        [DataMember]
        public int AutoLockTime { get; set; }
        [DataMember]
        public bool MultiSession { get; set; }
        [DataMember]
        public bool OfflineTime { get; set; }
        [DataMember]
        public bool AppWatcher { get; set; }
        [DataMember]
        public bool ScreenCapture { get; set; }
        [DataMember]
        public int ScreenCaptureInterval { get; set; }
        [DataMember]
        public int ScreenCaptureResolution { get; set; }
        [DataMember]
        public string WorkDays { get; set; }      
        /// <summary>
        /// UserShift, ActiveSessions and ScreenCaptureUrls are reference types that arrive as null
        /// when the sender omits them, so readers should check them before use.
        /// </summary>
        [DataMember]
        public LookupShiftDTO UserShift { get; set; }
        [DataMember]
        public List<LockEventsDTO> ActiveSessions { get; set; }
        [DataMember]
        public bool PushNotification { get; set; }
        [DataMember]
        public string NotificationURL { get; set; }
        [DataMember]
        public bool EnableHotKeys { get; set; }
        [DataMember]
        public bool KafkaQueueing { get; set; }
        [DataMember]
        public string KafkaURL { get; set; }
        /// <summary>
        /// TimeZoneOffset is a long with no unit stated here, not a TimeSpan.
        /// </summary>
        [DataMember]
        public long TimeZoneOffset { get; set; }

        /// <summary>
        /// IsConsolidate is an int rather than a bool, so any integer value can arrive, not only 0
        /// and 1.
        /// </summary>
        [DataMember]
        public int IsConsolidate { get; set; }

        [DataMember]
        public int ConsolidateTiming { get; set; }

        [DataMember]
        public int DBPushTiming { get; set; }
        [DataMember]
        public bool CISOexe { get; set; }
        [DataMember]
        public string DownloadRunexe { get; set; }

        /// <summary>
        /// ScreenCaptureMode is an integer code, and the class enforces no link between it and
        /// ScreenCaptureUrls.
        /// </summary>
        [DataMember]
        public int ScreenCaptureMode { get; set; }

        [DataMember]
        public List<string> ScreenCaptureUrls { get; set; }
    }
}
