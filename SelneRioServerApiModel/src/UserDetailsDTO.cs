/*
 * Carries one user's account, organization and schedule fields as a data-transfer object with no
 * behavior. Every property is a [DataMember], so all of them cross the data-contract boundary, and
 * [Serializable] also allows runtime serialization of the auto-property backing fields.
 */
using System;
using System.Runtime.Serialization;


namespace SelneRio.ServerApi.Model
{
    /// <summary>
    /// Under [DataContract], a property added without [DataMember] is silently left out of the
    /// serialized form.
    /// </summary>
    [DataContract]
    [Serializable]
    public class UserDetailsDTO
    {
       
            /// <summary>
            /// With no Name set on [DataMember], the property name is the serialized member name,
            /// so renaming a property changes the contract.
            /// </summary>
            [DataMember]
            public string UserID { get; set; }
            [DataMember]
            public int CompanyId { get; set; }
            [DataMember]
            public string EmailID { get; set; }
            [DataMember]
            public string NTLoginName { get; set; }
            [DataMember]
            public string DomainName { get; set; }
            [DataMember]
            public string EmployeeCode { get; set; }
            [DataMember]
            public string ManagerL1 { get; set; }   
            [DataMember]
            public string ManagerL2 { get; set; }
            [DataMember]
            public string Role { get; set; }
            [DataMember]
            public string Team { get; set; }
            [DataMember]
            public string Client { get; set; }
            [DataMember]
            public string Location { get; set; }
            [DataMember]
            public bool IsAdmin { get; set; }
            [DataMember]
            public int Status { get; set; }
            [DataMember]
            public string FirstName { get; set; }
            [DataMember]
            public string LastName { get; set; }
            [DataMember]
            public int Shift { get; set; }
            [DataMember]
            public string WorkDays { get; set; }
            [DataMember]
            public int TimeZone { get; set; }
       
    }
}
