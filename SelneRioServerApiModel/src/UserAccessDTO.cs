/*
 * Data contract describing a user's place in the organisation as strings: id, name, two manager
 * levels, role, team, client and location.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class UserAccessDTO
    {
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        /// <summary>
        /// ManagerL1 and ManagerL2 are plain strings, and no link to another user record is
        /// enforced here.
        /// </summary>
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
    }
}
