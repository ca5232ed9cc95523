/*
 * Data contract for one observed application interval on a user's computer. It carries the app
 * name, window title and browser URL, the start and end times and the time spent, plus the client
 * version, creation time and operating system.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class AppWatcherDTO : IDisposable
    {
        [DataMember]
        public string UserAccount { get; set; }
        [DataMember]
        public string UserDomain { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string WindowTitle { get; set; }
        [DataMember]
        public string BrowserUrl { get; set; }
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        /// <summary>
        /// TimeSpent is stored as sent, and nothing here derives it from StartTime and EndTime, so
        /// the sender must keep the three consistent.
        /// </summary>
        [DataMember]
        public TimeSpan TimeSpent { get; set; }
        [DataMember]
        public string VersionId { get; set; }
        [DataMember]
        public DateTime CreatedOn { get; set; }
        [DataMember]
        public string OperatingSystem { get; set; }
        /// <summary>
        /// Dispose frees nothing and only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
