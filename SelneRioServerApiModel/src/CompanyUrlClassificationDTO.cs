/*
 * Data contract giving an integer classification to a URL string within one company, in the same
 * shape as the company app classification contract.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyUrlClassificationDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public int Classification { get; set; }
    }
}
