/*
 * Data contract for one option with a string id and label, whose lowercase property names are the
 * serialized names, so renaming them changes the wire format.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class MultiSelectDropDownOptionsDTO
    {
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public string label { get; set; }
    }
}
