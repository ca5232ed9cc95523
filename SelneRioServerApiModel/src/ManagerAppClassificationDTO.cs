/*
 * Data contract giving an integer classification to an application name for one user, who is
 * identified by a string UserId, with a long Id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ManagerAppClassificationDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public int Classification { get; set; }
    }
}
