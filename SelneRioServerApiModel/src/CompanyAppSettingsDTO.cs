/*
 * Data contract carrying one company's client settings: break popups, auto-lock time, multiple
 * sessions, time zone, app watching, offline time, screen capture options, operating system, shift
 * and work days.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyAppSettingsDTO
    {
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public bool BreakTimePopup { get; set; }
        [DataMember]
        public int AutoLockTime { get; set; }
        [DataMember]
        public bool MultiSession { get; set; }
        [DataMember]
        public int TimeZoneId { get; set; }
        [DataMember]
        public bool AppWatcher { get; set; }
        [DataMember]
        public bool OfflineTime { get; set; }
        [DataMember]
        public bool ScreenCapture { get; set; }
        /// <summary>
        /// Interval and resolution are raw integers with no range checks, and a member missing from
        /// the payload deserializes as zero.
        /// </summary>
        [DataMember]
        public int ScreenCaptureInterval { get; set; }
        [DataMember]
        public int ScreenCaptureResolution { get; set; }

        [DataMember]
        public string OperatingSystem { get; set; }

        [DataMember]
        public int Shift { get; set; }
        /// <summary>
        /// WorkDays is a free-form string, and the class imposes no format on it.
        /// </summary>
        [DataMember]
        public string WorkDays { get; set; }

    }
}
