using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace ELBL.DB
{
    public class ConfigurationManager
    {
        /// <summary>
        /// The configuration saved in the file; when there is none, it is fetched from the service
        /// with its identity token and saved for the next call.
        /// </summary>
        public static TResp[] ReadConfigurations<TReq, TResp>(string file, TReq request, string serviceName, string apiPath)
        {
            TResp[] result = ReadConfigurationsOnly<TResp>(file);
            if (result != null)
                return result;
            try
            {
                string baseURL = ConInfo.GetBaseUrl(serviceName).BaseURL;
                string token = TokenInfo.GetIdentityToken(serviceName).Token;
                result = HttpReq.PostAsyncToken<TReq, TResp[]>(baseURL, apiPath, request, Encoding.UTF8, "application/json", token);
                if (result != null)
                    File.WriteAllText(file, JsonConvert.SerializeObject(result));
            }
            catch (Exception ex)
            {
                Logs.LogTest("ReadConfigurations: " + apiPath + ": " + Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
            }
            return result;
        }

        /// <summary>
        /// The configuration saved in the file, or null when there is none.
        /// </summary>
        public static T[] ReadConfigurationsOnly<T>(string file)
        {
            try
            {
                if (File.Exists(file))
                    return JsonConvert.DeserializeObject<T[]>(File.ReadAllText(file));
            }
            catch (Exception ex)
            {
                Logs.LogTest("ReadConfigurationsOnly: " + file + ": " + Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
            }
            return null;
        }
    }
}
