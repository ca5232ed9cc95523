/*
 * Data contract for one company status lookup entry, keyed by an integer StatusId instead of a
 * property named Id, with a name and a description.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupCompanyStatusDTO
    {
        [DataMember]
        public int StatusId { get; set; }
        [DataMember]
        public string StatusName { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
