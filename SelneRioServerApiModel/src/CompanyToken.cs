/*
 * Data contract holding an access token string and its expiry time, where Dispose only suppresses
 * finalization and does not clear AccessToken.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SelneRio.ServerApi.Model
{
    [DataContract]
    [Serializable]
    public class CompanyToken :IDisposable
    {
        [DataMember]
        public string AccessToken { get; set; }
        [DataMember]
        public DateTime ExpiresOn { get; set; }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
