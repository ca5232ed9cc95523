/*
 * Data contract for one user status lookup entry, keyed by an integer StatusId with a name and a
 * description, shaped like the company status lookup.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupUserStatusDTO
    {
        [DataMember]
        public int StatusId { get; set; }
        [DataMember]
        public string StatusName { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
