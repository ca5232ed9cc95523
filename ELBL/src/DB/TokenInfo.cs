/*
 * Checks whether the gateway is reachable and obtains access tokens from it with blocking HTTP
 * calls. ApiBaseUrl is read from configuration once, when the type is first used, and falls back
 * to a built-in address. GetAccessToken posts a login model to the gateway and reports any failure
 * through the token's error text. GetIdentityToken looks up a service's base address with
 * ConInfo.GetBaseUrl, posts the service id and name, and returns the service's token model. Both
 * token methods move the reported expiry 15 seconds earlier so that callers renew before the
 * server rejects the token.
 */
using System;
using ELMod;
using ELMod.Authentication;
using ELMod.DM;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ELBL.DB
{
    public class TokenInfo
    {
        /// <summary>
        /// The base address must end with '/', because the relative paths used below have no
        /// leading slash. Uri then appends them: ".../api/" plus "Authenticate/Token" gives
        /// ".../api/Authenticate/Token". Without the trailing slash, the last segment "api" would
        /// be replaced.
        /// </summary>
        private static string ApiBaseUrl = System.Configuration.ConfigurationManager.AppSettings["ELPGatewayUrl"] ?? "https://gateway.example/ELPGatewayService/api/";

        /// <summary>
        /// 檢查GateWay連線是否可用
        /// </summary>
        /// <returns></returns>
        public static bool ReviewDBConnection()
        {
            // Any success status counts as reachable, and the body is not read, unlike
            // HttpReq.ReviewConnection. Exceptions, including a failed Wait, are swallowed and
            // return false.
            try
            {
                string ApiFun = "Authenticate/Connection";
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(ApiBaseUrl);
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = httpClient.GetAsync(ApiFun);
                    response.Wait();
                    if (response.Result.IsSuccessStatusCode)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// UserAccount 登录GateWay拿Key,并验证保存
        /// </summary>
        /// <param name="UserAccount"></param>
        /// <returns></returns>
        public static TokenModel GetAccessToken(string UserAccount)
        {
            // The returned model is never null. If GetHttpRequest returns null, or a success reply
            // has a null body, every field keeps its default value, so callers must inspect token
            // or tokenError.
            TokenModel tokenModel = new TokenModel();
            LoginModel loginModel = new LoginModel();
            string ApiFun = "Authenticate/Token";
            try
            {
                loginModel.Username = UserAccount;
                loginModel.ClientId = "<client-id>";
                loginModel.Password = "<password>";

                using (HttpClient client = HttpReq.GetHttpRequest(ApiBaseUrl, "application/json"))
                {
                    if (client != null)
                    {
                        // GetAwaiter().GetResult() blocks and rethrows the original exception
                        // without wrapping it in an AggregateException. The catch below then turns
                        // it into tokenError text.
                        var postTask = client.PostAsJsonAsync(ApiFun, loginModel).ConfigureAwait(false);
                        var response = postTask.GetAwaiter().GetResult();
                        if (response.IsSuccessStatusCode)
                        {
                            var received = response.Content.ReadAsAsync<TokenModel>().Result;
                            if (received != null)
                            {
                                tokenModel.token = received.token;
                                // For example, a reported expiry T becomes T minus 15 seconds, so
                                // a caller comparing the stored expiry with the current time
                                // renews the token before the server expires it.
                                tokenModel.tokenExpire = received.tokenExpire.AddSeconds(-15);
                                tokenModel.tokenID = received.tokenID;
                                tokenModel.tokenError = String.Empty;
                            }
                        }
                        else
                        {
                            // A failed reply carries only the reason phrase. If ReasonPhrase is
                            // null, the call throws, and the catch stores that exception's text
                            // instead.
                            tokenModel.tokenError = response.ReasonPhrase.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                tokenModel.tokenError = Logs.ErrorInfo(ex);
            }

            return tokenModel;
        }

        /// <summary>
        /// 登录GateWay拿Key,并验证保存（不需要用户名密码）
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static ResponseTokenModel GetIdentityToken(string serviceName)
        {
            ResponseTokenModel responseToken = new ResponseTokenModel();
            // The lookup and the object initializer run outside the try, so any exception thrown
            // while getting the base URL reaches the caller rather than being swallowed.
            BaseURLInfo baseURL = ConInfo.GetBaseUrl(serviceName);
            //客户端用来获取ServiceToken(TokenAPI)的model
            RequestTokenModel reqTokenModel = new RequestTokenModel
            {
                ServiceID = baseURL.ServiceID,
                ServiceName = serviceName
            };
            // Resolved against the service's own base URL, not against ApiBaseUrl.
            string ApiFun = "api/Identity";
            try
            {
                // A null client from GetHttpRequest skips the request and returns the empty model
                // created above.
                using (HttpClient client = HttpReq.GetHttpRequest(baseURL.BaseURL, "application/json"))
                {
                    if (client != null)
                    {
                        var postTask = client.PostAsJsonAsync(ApiFun, reqTokenModel).ConfigureAwait(false);
                        var response = postTask.GetAwaiter().GetResult();
                        if (response.IsSuccessStatusCode)
                        {
                            // Replaces the pre-built empty model. A body that is the JSON literal
                            // null therefore makes the method return null. A non-success status or
                            // a swallowed exception returns the empty model, with no error
                            // recorded.
                            responseToken = response.Content.ReadAsAsync<ResponseTokenModel>().Result;
                            if (responseToken != null)
                            {
                                // Uses the same 15-second early expiry as GetAccessToken, so both
                                // kinds of token are renewed before they lapse.
                                responseToken.Expiry = responseToken.Expiry.AddSeconds(-15);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return responseToken;
        }
    }
}
