/*
 * Data contract for one currency lookup entry: an integer Id, the currency code, a display name,
 * and an active flag that is false when not sent.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupCurrencyDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string CurrencyCode { get; set; }
        [DataMember]
        public string CurrencyName { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
    }
}
