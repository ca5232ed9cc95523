/*
 * Holds one user-to-manager link as a serializable data-transfer object, repeating CompanyId,
 * NTLoginName and ManagerL1 from UserDetailsDTO and adding Id, ManagerUserId and ManagerLevel.
 */
using System;
using System.Runtime.Serialization;


namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class UserHierarchyDTO
    {
            [DataMember]
            public long Id { get; set; }
            [DataMember]
            public int CompanyId { get; set; }
            [DataMember]
            public string UserId { get; set; }
            [DataMember]
            public string NTLoginName { get; set; }
            [DataMember]
            public string ManagerL1 { get; set; }
            [DataMember]
            public string ManagerUserId { get; set; }
            [DataMember]
            public int ManagerLevel { get; set; }
       
    }
}
