/*
 * Data contract that bundles one package's details, its classification rows and its list of apps,
 * so that a single object carries all three.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class ConsolidatedAppPackageDetailsDTO
    {
        [DataMember]
        public AppPackagesDTO PackageDetails { get; set; }
        /// <summary>
        /// Both lists stay null unless a caller assigns them.
        /// </summary>
        [DataMember]
        public List<AppPackageClassificationDTO> PackageClassificationDetails { get; set; }
        [DataMember]
        public List<LookupAppsDTO> PackageAppsList { get; set; }
    }
}
