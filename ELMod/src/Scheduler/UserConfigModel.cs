/*
 * Holds the per-user settings sent in ReconfigResponseModel.UserConfig. Boolean switches turn
 * features on or off, such as break popups, multi-session, screen capture, push notifications, hot
 * keys, Kafka queueing and geolocation. Related integer, string and DateTime fields give each
 * feature's timings, URLs, resolution, mode and work hours.
 */
using System;

namespace ELMod.Scheduler
{
    public class UserConfigModel
    {
        public string UserId { get; set; }
        public bool BreakTimePopup { get; set; }
        /// <summary>
        /// The integer settings are plain numbers with no unit or range checked here, and they
        /// default to zero.
        /// </summary>
        public int AutoLockTime { get; set; }
        public bool MultiSession { get; set; }
        public bool OfflineTime { get; set; }
        public bool AppWatcher { get; set; }
        public bool IsConsolidate { get; set; }
        public int ConsolidateTiming { get; set; }
        public int DBPushTiming { get; set; }
        public bool ScreenCapture { get; set; }
        public int ScreenCaptureInterval { get; set; }
        public int ScreenCaptureResolution { get; set; }
        public int ScreenCaptureMode { get; set; }
        public bool PushNotification { get; set; }
        public string NotificationURL { get; set; }
        public bool EnableHotKeys { get; set; }
        public bool KafkaQueueing { get; set; }
        public string KafkaURL { get; set; }
        public bool CISOexe { get; set; }
        public bool CisoGPU { get; set; }
        public string DownloadRunexe { get; set; }
        public bool GeoLocation { get; set; }
        /// <summary>
        /// The three work-time fields are DateTime values, so WorkDuration is also held as a point
        /// in time.
        /// </summary>
        public DateTime WorkStartTime { get; set; }
        public DateTime WorkEndTime { get; set; }
        public DateTime WorkDuration { get; set; }

    }
}
