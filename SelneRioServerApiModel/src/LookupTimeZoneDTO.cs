/*
 * Data contract for a time zone lookup entry: a name, the current offset from UTC as a long,
 * whether daylight saving is in effect, and an offset string.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupTimeZoneDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public long CurrentUTCOffset { get; set; }
        [DataMember]
        public bool IsCurrentlyDST { get; set; }
        [DataMember]
        public string OffsetString { get; set; }
    }
}
