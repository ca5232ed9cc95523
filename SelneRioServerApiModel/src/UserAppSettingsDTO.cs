/*
 * Data contract for per-user client settings keyed by a string UserId, covering break popups,
 * auto-lock time, multiple sessions, offline time, app watching and screen capture.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class UserAppSettingsDTO
    {
        [DataMember]
        public string UserId { get; set; }
        /// <summary>
        /// These fields match the CompanyAppSettingsDTO fields of the same name and type, but the
        /// time zone, shift, work days and operating system are absent here.
        /// </summary>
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
    }
}
