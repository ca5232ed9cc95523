/*
 * Data contract for one logged event on a computer, holding an integer event type, its time, and a
 * Remarks field that is an integer rather than text.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ReviewAppLogsDataDTO
    {
        [DataMember]
        public string ComputerName { get; set; }
        [DataMember]
        public int EventTypeId { get; set; }
        [DataMember]
        public DateTime EventTime { get; set; }
        [DataMember]
        public int Remarks { get; set; }
    }
}
