/*
 * Data contract for one error reported from a user's computer: when it happened, the event it
 * arose in, its message, the record's creation time and the operating system.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LockErrorLogsDTO :IDisposable
    {
        [DataMember]
        public string UserAccount { get; set; }
        [DataMember]
        public string UserDomain { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
        /// <summary>
        /// ErrorOn and CreatedOn are separate timestamps, and neither is filled in automatically.
        /// </summary>
        [DataMember]
        public DateTime ErrorOn { get; set; }
        [DataMember]
        public string ErrorEvent { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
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
