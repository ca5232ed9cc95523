/*
 * Data contract describing one package: its long Id, the integer CompanyId that owns it, its name
 * and description, and an IsDefault flag.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class AppPackagesDTO
    {
        /// <summary>
        /// DataMember sets no Name or Order here, so each property serializes under its own name in
        /// alphabetical order, and renaming one changes the wire format.
        /// </summary>
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public string PackageName { get; set; }
        [DataMember]
        public string PackageDescription { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
    }
}
