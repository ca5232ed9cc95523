/*
 * Sends blocking HTTP requests to JSON web APIs and turns the JSON replies into caller-chosen
 * types. Each request method sets the process-wide TLS protocol list, creates its own HttpClient
 * on the given base address, waits on the send task and deserializes a non-empty success body with
 * Json.NET. On a non-success status it returns default(ResponseModel), and it writes the status
 * and a description of the request to the test log only when the IsWriteLog setting is true.
 * GetHttpRequest instead returns a preconfigured client that the caller owns and must dispose, and
 * IsValidURL and ReviewConnection are yes/no reachability probes.
 */
using ELMod;
using ELMod.DM;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ELBL.DB
{
    public class HttpReq : IDisposable
    {
        /// <summary>
        /// Reads the setting on every access. A missing key gives Convert.ToBoolean(null), which is
        /// false. Text other than "true" or "false" (in any case, spaces trimmed), such as "1" or
        /// "yes", throws FormatException and is caught, so it also disables logging.
        /// </summary>
        internal static bool IsLocalLog
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsWriteLog"]);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #region IDisposable 实现抽象成员
        /// <summary>
        /// The class has no instance state, because every other member is static, so disposal only
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion

        #region http通讯14
        /// <summary>
        /// The body is reqModel serialized by Json.NET, sent with the caller's encoding and media
        /// type, for example UTF-8 and "application/json". A transport failure makes Wait throw an
        /// AggregateException, which is not caught here and reaches the caller. A non-success
        /// status and an empty success body both return default, so a caller that gets null cannot
        /// tell the two apart.
        /// </summary>
        internal static ResponseModel PostAsync<RequestModel, ResponseModel>(string BaseURL, string apiUrl,
            RequestModel reqModel, Encoding encoding, string mediaType)
        {
            // SecurityProtocol is static for the whole process, so this assignment replaces any
            // protocol set elsewhere for every later connection, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
               | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            ResponseModel responseModel = default(ResponseModel);
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseURL);
                client.DefaultRequestHeaders.Accept.Clear();
                StringContent content = new StringContent(JsonConvert.SerializeObject(reqModel), encoding, mediaType);
                Task<HttpResponseMessage> response = client.PostAsync(apiUrl, content);
                // Blocks the calling thread until the response headers arrive, with HttpClient's
                // default timeout of 100 seconds.
                response.Wait();
                HttpResponseMessage result = response.Result;
                if (result.IsSuccessStatusCode)
                {
                    string responseText = result.Content.ReadAsStringAsync().Result;
                    // An empty body leaves the default value, which is null for reference types,
                    // instead of passing an empty string to the deserializer.
                    if (!String.IsNullOrEmpty(responseText))
                    {
                        responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseText);
                    }
                }
                else
                {
                    string errorInfo = string.Empty;
                    // Building the message is guarded so that logging cannot throw out of the
                    // method; if it fails, the failure's own description is logged instead.
                    try
                    {
                        errorInfo = "PostAsync: " + apiUrl + ": " + result.StatusCode.ToString() + "|" +
                            result.RequestMessage.ToString();
                    }
                    catch (Exception ex)
                    {
                        errorInfo = Logs.ErrorInfoLoop(ex);
                    }
                    if (IsLocalLog)
                        Logs.LogTest(errorInfo + " " + DateTime.Now);
                }
            }
            return responseModel;
        }

        /// <summary>
        /// Works like PostAsync, but also sends a bearer token. For example, Token "abc" produces
        /// the header "Authorization: Bearer abc", and a null token still sends "Bearer ".
        /// </summary>
        public static ResponseModel PostAsyncToken<RequestModel, ResponseModel>(string BaseURL, string apiUrl,
            RequestModel reqModel, Encoding encoding, string mediaType, string Token)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            ResponseModel responseModel = default(ResponseModel);
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseURL);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);
                StringContent content = new StringContent(JsonConvert.SerializeObject(reqModel), encoding, mediaType);
                Task<HttpResponseMessage> response = client.PostAsync(apiUrl, content);
                response.Wait();
                HttpResponseMessage result = response.Result;
                if (result.IsSuccessStatusCode)
                {
                    string responseText = result.Content.ReadAsStringAsync().Result;
                    if (!String.IsNullOrEmpty(responseText))
                    {
                        responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseText);
                    }
                }
                else
                {
                    string errorInfo = string.Empty;
                    try
                    {
                        errorInfo = "PostAsyncToken: " + apiUrl + ": " + result.StatusCode.ToString() + "|" +
                            result.RequestMessage.ToString();
                    }
                    catch (Exception ex)
                    {
                        errorInfo = Logs.ErrorInfoLoop(ex);
                    }
                    if (IsLocalLog)
                        Logs.LogTest(errorInfo + " " + DateTime.Now);
                }
            }
            return responseModel;
        }

        /// <summary>
        /// Sends reqModel unchanged as the body, with no Json.NET serialization. The caller must
        /// therefore pass text that is already in the declared media type.
        /// </summary>
        public static ResponseModel PostAsyncToken<ResponseModel>(string BaseURL, string apiUrl,
            string reqModel, Encoding encoding, string mediaType, string Token)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            ResponseModel responseModel = default(ResponseModel);
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseURL);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);
                StringContent content = new StringContent(reqModel, encoding, mediaType);
                Task<HttpResponseMessage> response = client.PostAsync(apiUrl, content);
                response.Wait();
                HttpResponseMessage result = response.Result;
                if (result.IsSuccessStatusCode)
                {
                    string responseText = result.Content.ReadAsStringAsync().Result;
                    if (!String.IsNullOrEmpty(responseText))
                    {
                        responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseText);
                    }
                }
                else
                {
                    string errorInfo = string.Empty;
                    try
                    {
                        errorInfo = "PostAsyncToken: " + apiUrl + ": " + result.StatusCode.ToString() + "|" +
                            result.RequestMessage.ToString();
                    }
                    catch (Exception ex)
                    {
                        errorInfo = Logs.ErrorInfoLoop(ex);
                    }
                    if (IsLocalLog)
                        Logs.LogTest(errorInfo + " " + DateTime.Now);
                }
            }
            return responseModel;
        }

        //接收webapi传递值 多个参数方式（?id=1&name=2）
        public static ResponseModel GetAsyncToken<ResponseModel>(string BaseUrl, string apiUrl,
            string token, params ELMod.Authentication.RequestParameterModel[] parameters)
        {
            // Builds a query string from name/value pairs, then GETs it with a bearer token. Only
            // the values are URL-encoded; the names are inserted as given. The reply is handled
            // the same way as in the POST methods.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            ResponseModel responseModel = default(ResponseModel);
            // Values are URL-encoded, so '&', '=' or spaces inside them stay part of the value; no
            // parameters leaves a trailing "?", e.g. "items?".
            string url = apiUrl + "?";
            // For example, ("id","1") and ("name","a b") give "items?id=1&name=a+b", because
            // WebUtility.UrlEncode writes a space as '+'. A null value encodes to null and leaves
            // "name=".
            for (int i = 0; i < parameters.Length; i++)
            {
                // The last pair gets no trailing '&', so the separators fall only between pairs.
                if (parameters.Length == i + 1)
                {
                    url = url + parameters[i].ParameterName + "=" + System.Net.WebUtility.UrlEncode(parameters[i].ParameterValue);
                }
                else
                {
                    url = url + parameters[i].ParameterName + "=" + System.Net.WebUtility.UrlEncode(parameters[i].ParameterValue) + "&";
                }
            }
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseUrl);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                Task<HttpResponseMessage> response = client.GetAsync(url);
                response.Wait();
                HttpResponseMessage result = response.Result;
                if (result.IsSuccessStatusCode)
                {
                    string responseText = result.Content.ReadAsStringAsync().Result;
                    if (!String.IsNullOrEmpty(responseText))
                    {
                        responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseText);
                    }
                }
                else
                {
                    string errorInfo = string.Empty;
                    try
                    {
                        errorInfo = "GetAsyncToken: " + apiUrl + ": " + result.StatusCode.ToString() + "|" +
                            result.RequestMessage.ToString();
                    }
                    catch (Exception ex)
                    {
                        errorInfo = Logs.ErrorInfoLoop(ex);
                    }
                    if (IsLocalLog)
                        Logs.LogTest(errorInfo + " " + DateTime.Now);
                }
            }
            return responseModel;
        }

        //接收webapi传递值 多个参数方式（?id=1&name=2）
        public static ResponseModel GetAsyncToken<ResponseModel>(string BaseUrl, string apiUrl,
            string token, string queryString)
        {
            // queryString is appended exactly as given, so the caller must URL-encode it, for
            // example "id=1&name=a%20b". An empty string gives "apiUrl?".
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            ResponseModel responseModel = default(ResponseModel);
            string url = apiUrl + "?" + queryString;
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(BaseUrl);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                Task<HttpResponseMessage> response = client.GetAsync(url);
                response.Wait();
                HttpResponseMessage result = response.Result;
                if (result.IsSuccessStatusCode)
                {
                    string responseText = result.Content.ReadAsStringAsync().Result;
                    if (!String.IsNullOrEmpty(responseText))
                    {
                        responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseText);
                    }
                }
                else
                {
                    string errorInfo = string.Empty;
                    try
                    {
                        errorInfo = "GetAsyncToken: " + apiUrl + ": " + result.StatusCode.ToString() + "|" +
                            result.RequestMessage.ToString();
                    }
                    catch (Exception ex)
                    {
                        errorInfo = Logs.ErrorInfoLoop(ex);
                    }
                    if (IsLocalLog)
                        Logs.LogTest(errorInfo + " " + DateTime.Now);
                }
            }
            return responseModel;
        }

        #endregion

        #region Http请求
        /// <summary>
        /// The client gets the base address and one Accept media type, for example
        /// "application/json". A null or malformed base URL, or an invalid media type, throws
        /// inside the try and yields null, so callers must check for null before use and dispose
        /// the client they receive.
        /// </summary>
        internal static HttpClient GetHttpRequest(string ApiBaseUrl, string HeaderValue)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                HttpClient client = new HttpClient
                {
                    BaseAddress = new Uri(ApiBaseUrl),
                    DefaultRequestHeaders =
                    {
                        Accept =
                        {
                            new MediaTypeWithQualityHeaderValue(HeaderValue)
                        }
                    }
                };
                return client;
            }
            catch (Exception ex)
            {
                Logs.ErrorInfoLoop(ex);
                return null;
            }
        }
        #endregion

        #region 判断url是否正常
        /// <summary>
        /// Sends a HEAD request with a 15000 ms (15-second) timeout. It returns true only for 200
        /// OK, so another success code such as 204 gives false. Error statuses make GetResponse
        /// throw a WebException, which also lands in the catch and returns false, as do malformed
        /// URLs and timeouts.
        /// </summary>
        public static Boolean IsValidURL(string URL)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
                request.Timeout = 15000;
                request.Method = "HEAD";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion



        /// <summary>
        /// GETs baseAddress combined with url. It returns true only when the status is a success
        /// and the body is exactly "Success", compared case-sensitively with no trimming, so a
        /// JSON-quoted "\"Success\"" gives false. Reading Result blocks, and any exception,
        /// including a timeout, gives false.
        /// </summary>
        public static bool ReviewConnection(string baseAddress, string url)
        {
            bool returnValue = false;
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(baseAddress);
                    Task<HttpResponseMessage> response = client.GetAsync(url);
                    if (response.Result.IsSuccessStatusCode)
                    {
                        returnValue = response.Result.Content.ReadAsStringAsync().Result == "Success";
                    }
                }
            }
            catch
            {
                returnValue = false;
            }
            return returnValue;
        }
    }
}
