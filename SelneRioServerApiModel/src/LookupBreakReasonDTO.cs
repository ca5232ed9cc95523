/*
 * Data contract for one break-reason lookup entry with an active flag, and ConsolidatedLookupDTO
 * carries a list of these.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupBreakReasonDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string BreakReason { get; set; }
        [DataMember]
        public bool IsActive { get; set; }        
    }
}
