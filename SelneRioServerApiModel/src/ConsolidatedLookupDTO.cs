/*
 * Data contract wrapping a list of break-reason lookup entries in one response object, where the
 * list is null until assigned.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ConsolidatedLookupDTO
    {
        [DataMember]
        public List<LookupBreakReasonDTO> LookupBreakReason { get; set; }
    }
}
