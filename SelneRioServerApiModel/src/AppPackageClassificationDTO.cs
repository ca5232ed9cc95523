/*
 * Data contract linking an app to a package by their long identifiers and giving the pair an
 * integer classification, all sent as data members.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class AppPackageClassificationDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public long PackageId { get; set; }
        [DataMember]
        public long AppId { get; set; }
        [DataMember]
        public int Classification { get; set; }
    }
}
