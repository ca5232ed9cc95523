/*
 * Data contract recording one captured file for a user account and computer, with the file's name,
 * path and creation time.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class AppSnapsDTO : IDisposable
    {
        [DataMember]
        public string UserAccount { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Dispose holds no resources and only calls GC.SuppressFinalize, so a using block compiles
        /// but releases nothing.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
