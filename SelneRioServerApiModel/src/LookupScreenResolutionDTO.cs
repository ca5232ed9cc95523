/*
 * Data contract for one screen resolution lookup entry, where Resolution is kept as a plain string
 * that nothing here parses or validates.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupScreenResolutionDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Resolution { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
    }
}
