/*
 * Two plain property containers with no behavior: one carries strings, integers and a bool, and
 * the other adds a DateTime stamp, which is why System is imported.
 */
using System;

namespace Selnerio.CISO.SysInfo.DB
{
    /// <summary>
    /// Auto-properties start as null, zero or false, so a new instance has no URLs and zero counts
    /// until a caller sets them.
    /// </summary>
    public class UserConfigurationModel
    {
         public string UserAccount { get; set; }
        public string PingURL { get; set; }
        public int RestartDays { get; set; }
        public bool IsRestart { get; set; }
        public int PingTime { get; set; }
        public int SpeedTestTime { get; set; }
        public int AssetInfoTime { get; set; }
        public int SchedulerTime { get; set; }
        public string DownloadTestUrl { get; set; }
        
        public string UploadTestUrl { get; set; }
        
        public string PingTestUrl { get; set; }
       

        public int ForceRestart { get; set; }
        public string ForceRestartMessage { get; set; }
    }

    public class UserPingResponseModel
    {
         public string UserAccount { get; set; }
         public string SystemName { get; set; }
        
         public string PingURL { get; set; }
        
         public int PingResponseTime { get; set; }
         public string PingResult { get; set; }
         /// <summary>
         /// DateTime is a value type, so an unset value reads as DateTime.MinValue rather than
         /// null.
         /// </summary>
         public DateTime PingCheckTime { get; set; }
    }
}
