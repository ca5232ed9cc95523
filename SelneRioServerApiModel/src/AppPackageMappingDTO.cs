/*
 * Data contract pairing a string user identifier with a long package identifier, with its own long
 * Id.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class AppPackageMappingDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public long PackageId { get; set; }
    }
}
