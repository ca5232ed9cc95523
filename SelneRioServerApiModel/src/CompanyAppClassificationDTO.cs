/*
 * Data contract giving an integer classification to an application within one company, where the
 * application is identified by name instead of by a numeric id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyAppClassificationDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public int Classification { get; set; }
    }
}
