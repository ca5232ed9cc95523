/*
 * Holds two data contracts: a company's named app category with an active flag, and a mapping from
 * an app identifier to a category identifier.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyAppCategoriesDTO
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public string CategoryName { get; set; }
        [DataMember] 
        public bool IsActive { get; set; }
    }

    [DataContract]
    [Serializable]
    public class AppCategoryMappingDTO
    {
        /// <summary>
        /// AppId and CategoryId are plain integers, and nothing here checks that they point to
        /// existing records.
        /// </summary>
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public int CategoryId { get; set; }
    }
}
