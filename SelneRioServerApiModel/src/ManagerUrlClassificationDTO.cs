/*
 * Data contract giving an integer classification to a URL for one user, which is the URL
 * counterpart of ManagerAppClassificationDTO.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ManagerUrlClassificationDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public int Classification { get; set; }
    }
}
