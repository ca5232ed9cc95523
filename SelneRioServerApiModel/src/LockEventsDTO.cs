/*
 * Data contract for one session event on a user's computer. It holds the integer event type and
 * its time, the user, computer and session identities, and the client name and address. It also
 * holds a reason code with its log text and update time, the client version, the local time zone
 * and the operating system. ConsolidatedUserDetailsDTO reuses it for its list of active sessions.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LockEventsDTO : IDisposable
    {
        [DataMember]
        public int EventTypeId { get; set; }
        [DataMember]
        public DateTime EventTime { get; set; }
        [DataMember]
        public string UserAccount { get; set; }
        [DataMember]
        public string UserFullName { get; set; }
        [DataMember]
        public string UserDomain { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
        [DataMember]
        public string ComputerSession { get; set; }
        [DataMember]
        public string ClientName { get; set; }
        [DataMember]
        public string ClientAddress { get; set; }
        [DataMember]
        public string SessionId { get; set; }
        [DataMember]
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// ReasonId is a plain int, so a missing value deserializes as 0.
        /// </summary>
        [DataMember]
        public int ReasonId { get; set; }
        [DataMember]
        public string VersionId { get; set; }
        [DataMember]
        public string ReasonIdLog { get; set; }
        /// <summary>
        /// ReasonIdUpdatedOn is the only nullable timestamp here, so it can be null where the other
        /// DateTime fields fall back to DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? ReasonIdUpdatedOn { get; set; }

        [DataMember]
        public string LocalTimeZone { get; set; }

        [DataMember]
        public string OperatingSystem { get; set; }
        /// <summary>
        /// Dispose frees nothing and only calls GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
