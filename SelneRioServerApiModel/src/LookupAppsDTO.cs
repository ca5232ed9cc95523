/*
 * Data contract for one catalogued application with a long Id, name, base URL and alias, and
 * ConsolidatedAppPackageDetailsDTO lists these as a package's apps.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class LookupAppsDTO
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string BaseUrl { get; set; }
        [DataMember]
        public string AliasName { get; set; }
    }
}
