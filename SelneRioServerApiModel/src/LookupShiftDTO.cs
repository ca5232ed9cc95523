/*
 * Data contract for a work shift with a name, start and end times held as TimeSpan values, a
 * duration and an active flag.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupShiftDTO
    {       
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string ShiftName { get; set; }
        [DataMember]
        public TimeSpan WorkStartTime { get; set; }
        [DataMember]
        public TimeSpan WorkEndTime { get; set; }
        /// <summary>
        /// WorkDuration is stored on its own and is not computed here from WorkStartTime and
        /// WorkEndTime.
        /// </summary>
        [DataMember]
        public TimeSpan WorkDuration { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }
}
