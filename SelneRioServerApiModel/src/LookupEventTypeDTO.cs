/*
 * Data contract for an event type lookup row that carries both its own Id and a separate
 * EventTypeId, plus a name and an active flag.
 */
using System;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupEventTypeDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int EventTypeId { get; set; }
        [DataMember]
        public string EventName { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
    }
}
