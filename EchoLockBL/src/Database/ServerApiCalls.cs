using EchoLockBL.App_Resources;
using SelneRio.ServerApi.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace EchoLockBL.Database
{
    /// <summary>
    /// The EchoLock server's routes. Inserts answer the server's text: "Success", "User Not Found"
    /// or the failure.
    /// </summary>
    public class ServerApiCalls
    {
        public static CompanyToken GetAccessToken()
        {
            return Get<CompanyToken>("Token/GetAccessToken", null);
        }

        public static string EventsDBInsert(LockEventsDTO record, string tokenKey)
        {
            return Insert("LockEvents/Insert", record, tokenKey);
        }

        public static string AppWatchEntryDBInsert(AppWatcherDTO record, string tokenKey)
        {
            return Insert("AppWatch/Insert", record, tokenKey);
        }

        public static string ConsolidatedAppWatchEntryDBInsert(List<ConsolidatedAppWatcherDTO> records, string tokenKey)
        {
            return Insert("AppWatch/InsertConsolidated", records, tokenKey);
        }

        public static string ErrorEventsDBInsert(LockErrorLogsDTO record, string tokenKey)
        {
            return Insert("ErrorLogs/Insert", record, tokenKey);
        }

        public static ConsolidatedLookupDTO GetBreakReasonDetails(string tokenKey)
        {
            return Get<ConsolidatedLookupDTO>("Common/GetBreakReasonDetails", tokenKey);
        }

        public static ConsolidatedUserDetailsDTO GetUserConfig(string userAccount, string userDomain, string tokenKey)
        {
            return Get<ConsolidatedUserDetailsDTO>("UserDetails/GetUserConfig?UserAccount=" + Uri.EscapeDataString(userAccount)
                + "&UserDomain=" + Uri.EscapeDataString(userDomain), tokenKey);
        }

        public static List<LockEventsDTO> GetActiveSession(string userAccount, string userDomain, string tokenKey)
        {
            return Get<List<LockEventsDTO>>("LockEvents/GetActiveSession?UserAccount=" + Uri.EscapeDataString(userAccount)
                + "&UserDomain=" + Uri.EscapeDataString(userDomain), tokenKey);
        }

        private static HttpClient Client(string tokenKey)
        {
            var client = new HttpClient(new HttpClientHandler() { UseDefaultCredentials = true });
            client.BaseAddress = new Uri(AppResources.WebApiUrl);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (tokenKey != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenKey);
            return client;
        }

        private static string Insert<T>(string route, T record, string tokenKey)
        {
            try
            {
                using (var client = Client(tokenKey))
                {
                    HttpResponseMessage result = client.PostAsJsonAsync(route, record).Result;
                    return result.IsSuccessStatusCode ? result.Content.ReadAsAsync<string>().Result : result.ToString();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The typed answer, or null when the server refused or could not be reached.
        /// </summary>
        private static T Get<T>(string route, string tokenKey) where T : class
        {
            try
            {
                using (var client = Client(tokenKey))
                {
                    HttpResponseMessage result = client.GetAsync(route).Result;
                    return result.IsSuccessStatusCode ? result.Content.ReadAsAsync<T>().Result : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
