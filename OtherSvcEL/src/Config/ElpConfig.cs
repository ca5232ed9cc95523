using ELBL;
using ELBL.DB;
using ELMod.Authentication;
using OtherSvcEL.DB;
using System.Data;

namespace OtherSvcEL.Config
{
    class ElpConfig
    {
        /// <summary>
        /// The user's rows of one setting from the configuration service; null when it did not answer.
        /// </summary>
        internal static DataTable GetConfigInfo(string user, string info)
        {
            return HttpReq.GetAsyncToken<DataTable>(ConInfo.GetBaseUrl("Configuration").BaseURL, "api/Configuration/GetConfigInfo",
                Token.ReviewToken("Configuration"),
                new RequestParameterModel { ParameterName = "UserAccount", ParameterValue = user },
                new RequestParameterModel { ParameterName = "ConfigInfo", ParameterValue = info });
        }
    }
}
