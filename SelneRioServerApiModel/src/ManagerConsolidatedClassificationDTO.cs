/*
 * Data contract pairing an AppUrlName string with a Type string under a long Id, and nothing here
 * restricts the Type values.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ManagerConsolidatedClassificationDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string AppUrlName { get; set; }
        [DataMember]
        public string Type { get; set; }
    }
}
