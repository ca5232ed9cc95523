/*
 * Data contract for a company profile: name, email, contact number, industry, status, currency,
 * employee count and date of establishment.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string ContactNumber { get; set; }
        [DataMember]
        public string Industry { get; set; }
        /// <summary>
        /// Status and Currency are bare integer codes, not nested objects, so their names have to
        /// be resolved separately.
        /// </summary>
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public int Currency { get; set; }
        [DataMember]
        public int EmployeeCount { get; set; }
        /// <summary>
        /// EstablishedOn is not nullable, so an unset value serializes as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime EstablishedOn { get; set; }
    }
}
