/*
 * Sends device inventory, network status, speed-test results, ping replies and error reports to a
 * web API and reads per-user configuration back, all as blocking static calls. Each HttpClient
 * method sets TLS 1.2 and Expect100Continue on the process-wide ServicePointManager, builds a
 * fresh client that sends the current Windows credentials, and blocks on the task with Wait.
 * DatatoDTOConversion turns inventory records and two network lists into the consolidated DTO that
 * UpdateUserDeviceData posts. ManualInternetSpeedTest averages five pings, then times downloads
 * and uploads through DownloadTest and UploadTest, filling the DTO type that
 * UpdateInternetSpeedData posts.
 */
using Selnerio.CISO.SysInfo.DTO;
using Selnerio.CISO.SysInfo.DTO.DeviceDTO;
using Selnerio.CISO.SysInfo.Helper;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Serialization;
using System.Net.Http.Headers;
using System.Web;
using System.IO;
using System.Net.Http.Formatting;
namespace Selnerio.CISO.SysInfo.DB
{
    /// <summary>
    /// Holds only static methods and constants, so the only state calls share is the process-wide
    /// ServicePointManager settings each HttpClient method rewrites before connecting.
    /// </summary>
    internal class ApiCall
    {
        private const string Ping = null;
        /// <summary>
        /// Read once when the class is first used; AppSettings returns null for a missing key,
        /// which selects the built-in default. Relative paths below resolve against it, so it needs
        /// a trailing slash: a base ending in "/ciso/api/" plus "AssetActivities/ErrorLog" gives
        /// "/ciso/api/AssetActivities/ErrorLog", while "/ciso/api" without the slash would drop the
        /// "api" segment.
        /// </summary>
        private static readonly string ServerApiBaseUrl = System.Configuration.ConfigurationManager.AppSettings["ServerApiBaseUrl"] ?? "https://server.example/ciso/api/";
        /// <summary>
        /// Endpoint paths are relative, with no leading slash, so they append to the base path
        /// rather than replacing it from the host root.
        /// </summary>
        private const string GetConfigUrl = "AssetActivities/GetUserConfiguration";
        private const string GetCISOUserConfig = "AssetActivities/GetCISOUserConfig";
        private const string UpdateCISOSpeedTest = "AssetActivities/UpdateCISOSpeedTest";
        private const string GetCISOUserConfigInfo = "AssetActivities/GetCISOUserConfigInfo";
        private const string InsertCISOSpeedTest = "AssetActivities/CISOSpeedTestResultUpdate";
        private const string PingResponseUpdateUrl = "AssetActivities/UpdatePingResponseInfo";
        private const string CheckApiConnectionUrl = "AssetActivities/ReviewConnection";
        private const string UpdateUserDeviceDataUrl = "AssetActivities/UpdateUserDeviceData";
        private const string ErrorLogUrl = "AssetActivities/ErrorLog";
        private const string InternetSpeedUrl = "AssetActivities/UpdateInternetSpeedInfo";

        /// <summary>
        /// Internal so other classes can build request paths from them; PingURL holds the same path
        /// as CheckApiConnectionUrl.
        /// </summary>
        internal const string PingURL = "AssetActivities/ReviewConnection";
        internal const string DownloadURL = "AssetActivities/DownloadTest";
        internal const string UploadURL = "AssetActivities/UploadTest";
        internal const string UploadBinaryURL = "AssetActivities/UploadBinaryTest";
        internal const string DownloadImageURL = null;

        /// <summary>
        /// Stamps the caller's log object with the current user and machine, prefixes the message
        /// with the app version and a pipe, and posts it as JSON. The object itself is changed, so
        /// logging the same instance twice prefixes twice, giving for a version "3.1" the text
        /// "3.1|3.1|Timeout". The response status is ignored and every exception is swallowed, so
        /// the caller never learns whether the entry arrived.
        /// </summary>
        public static void ErrorLog(SysInfoDTO.ErrorLogs log)
        {
            try
            {
                // These ServicePointManager properties are static, so they apply to every later
                // connection in the process, and they are set before the client is created so this
                // request already uses TLS 1.2.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var hch = new HttpClientHandler();
                // Sends the logged-on Windows user's credentials when the server challenges for
                // integrated authentication.
                hch.UseDefaultCredentials = true;
                using (var client = new HttpClient(hch))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
                    log.UserName = Environment.UserName;
                    log.HostName = Environment.MachineName;
                    log.ErrorMessage = PCInfo.GetAppVersionID() + "|" + log.ErrorMessage;
                    var result = client.PostAsJsonAsync(ErrorLogUrl, log);
                    // Wait blocks the calling thread until the post finishes; a network failure
                    // surfaces here as an AggregateException and ends in the empty catch.
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Posts the speed-test result and returns text in three shapes: the response body
        /// re-serialized from JSON on success, the response's status and headers on a failure
        /// status, or the exception details on any exception. All three are plain strings, so
        /// callers cannot tell success from failure by type alone.
        /// </summary>
        public static string UpdateInternetSpeedData(SysInfoDTO.InternetSpeedInfoDTO speedInfo)
        {
            try
            {
                object answer = null;
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    // Add an Accept header for JSON format.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var result = client.PostAsJsonAsync(InternetSpeedUrl, speedInfo);
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = response.Content;
                        var readTask = responseContent.ReadAsStringAsync();
                        readTask.Wait();
                        var body = readTask.Result;
                        // The untyped DeserializeObject yields a JSON token or primitive, and its
                        // ToString below returns a primitive's bare value, so a body holding the
                        // JSON string "OK" comes back as OK without quotes, while an object comes
                        // back as formatted JSON text.
                        answer = JsonConvert.DeserializeObject(body);
                    }
                    else
                    {
                        answer = response.ToString();
                    }
                    return answer.ToString();
                }
            }
            catch (Exception ex)
            {
                // The detail text is both written to the error log and returned, so the caller
                // receives it as the result string.
                ErrorLogInfo.WriteErrorLogEL("CisoApp_UpdateUserDeviceData", ErrorLogInfo.ErrorLogDetails(ex));
                return ErrorLogInfo.ErrorLogDetails(ex);
            }
        }

        /// <summary>
        /// Builds the consolidated device DTO with its info object and both lists created up front,
        /// so the caller always gets a non-null result; a null or empty inventory list returns that
        /// empty shell. Inventory records are picked by numeric ID and their Results dictionaries
        /// read by key, the two network lists each add one status entry per item, and any exception
        /// stops filling, is logged, and returns whatever was filled so far.
        /// </summary>
        internal static SysInfoDTO.ConsolidatedDeviceInfoDTO DatatoDTOConversion(List<Selnerio.CISO.SysInfo.DTO.DeviceDTO.SysInfo> _DeviceInfo, List<PCNetworkInterfaceInfo> networkInterfaceInfo, List<PcNetworkInfo> networkInfo, DateTime runat)
        {
            var MainDTO = new SysInfoDTO.ConsolidatedDeviceInfoDTO()
            {
                DeviceInfo = new SysInfoDTO.UserDeviceInfoDTO(),
                DeviceStatus = new List<SysInfoDTO.UserDeviceStatusDTO>(),
                NetworkStatus = new List<SysInfoDTO.UserNetworkStatusDTO>()
            };
            try
            {
                if (_DeviceInfo != null && _DeviceInfo.Any())
                {
                    MainDTO.DeviceInfo.UserAccount = Environment.UserName;
                    MainDTO.DeviceInfo.HostName = Environment.MachineName;
                    MainDTO.DeviceInfo.UserDomain = Environment.UserDomainName;
                    // Each field runs its own lookup and reads only the first record with the
                    // given ID, so further records with ID 9 are ignored. A missing record or key
                    // yields null through GetSysInfoDictionaryResult rather than an exception.
                    MainDTO.DeviceInfo.BIOSMake = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(9)).FirstOrDefault(), "Manufacturer");
                    MainDTO.DeviceInfo.BIOSName = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(9)).FirstOrDefault(), "Name");
                    MainDTO.DeviceInfo.BIOSSerialNumber = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(9)).FirstOrDefault(), "SerialNumber");
                    MainDTO.DeviceInfo.BIOSVersion = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(9)).FirstOrDefault(), "Version");
                    // EventDate keeps only the date part of runat in year-month-day form, while
                    // RunAt below keeps the time down to milliseconds.
                    MainDTO.DeviceInfo.EventDate = runat.Date.ToString("yyyy-MM-dd");
                    MainDTO.DeviceInfo.MachineMake = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(2)).FirstOrDefault(), "Manufacturer");
                    MainDTO.DeviceInfo.MachineModel = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(2)).FirstOrDefault(), "Model");
                    MainDTO.DeviceInfo.OSVersion = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(1)).FirstOrDefault(), "Caption");
                    // int.Parse throws on null, so a missing ID-2 record or NumberOfProcessors key
                    // ends the conversion here; the fields after this line and both network lists
                    // then stay empty.
                    MainDTO.DeviceInfo.ProcessorCount = int.Parse(GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(2)).FirstOrDefault(), "NumberOfProcessors"));
                    MainDTO.DeviceInfo.ProcessorId = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(3)).FirstOrDefault(), "processorID");
                    MainDTO.DeviceInfo.ProcessorName = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(3)).FirstOrDefault(), "Name");
                    MainDTO.DeviceInfo.RunAt = runat.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    MainDTO.DeviceInfo.ServiceTag = PCInfo.ServiceTag;
                    MainDTO.DeviceInfo.SystemType = PCInfo.ReviewPCLap();
                    MainDTO.DeviceInfo.VersionId = PCInfo.GetAppVersionID();
                    // UpTime carries the raw LastBootUpTime text from the record, not a computed
                    // duration.
                    MainDTO.DeviceInfo.UpTime = GetSysInfoDictionaryResult(_DeviceInfo.Where(e => e.ID.Equals(1)).FirstOrDefault(), "LastBootUpTime");
                    // Sums Capacity over every ID-5 record that has the key, skipping the rest; a
                    // long is used because the total easily passes int range, e.g. two records of
                    // 8589934592 give 17179869184. A non-numeric Capacity makes long.Parse throw
                    // into the catch.
                    long TotalMemory = 0;
                    foreach (var item in _DeviceInfo.Where(e => e.ID.Equals(5) && e.Results != null).Select(e => e.Results).ToList())
                    {
                        if (item.ContainsKey("Capacity"))
                        {
                            TotalMemory += long.Parse(item["Capacity"].ToString());
                        }
                    }
                    MainDTO.DeviceInfo.TotalMemory = TotalMemory.ToString();
                    // Keeps only ID-10 records that carry both GUID and MACAddress, so the lookups
                    // below can index both keys without a missing-key exception.
                    var networkAdapterConfig = _DeviceInfo.Where(e => e.ID.Equals(10) && e.Results != null && e.Results.ContainsKey("GUID") && e.Results.ContainsKey("MACAddress")).Select(e => e.Results).ToList();

                    // Adds one status entry per interface. The MAC address is taken from the first
                    // adapter record whose GUID equals the interface ID apart from letter case,
                    // e.g. "{AB12}" matches "{ab12}"; with no match MACAddress stays unset. A null
                    // list or a null ID throws and ends the conversion.
                    foreach (var networkItem in networkInterfaceInfo)
                    {
                        var networkstatusItem = new SysInfoDTO.UserNetworkStatusDTO();
                        networkstatusItem.NetworkId = networkItem.ID;
                        networkstatusItem.ConnectionStatus = networkItem.OperationalStatus;
                        networkstatusItem.NetworkInterface = networkItem.NetworkInterfaceType;
                        networkstatusItem.NetworkName = networkItem.Description;
                        networkstatusItem.NetworkDescription = networkItem.Name;
                        networkstatusItem.IP4Address = networkItem.PCIPaddress;
                        if (networkAdapterConfig != null && networkAdapterConfig.Where(e => e["GUID"].ToString().ToLower() == networkItem.ID.ToLower()).Any())
                        {
                            networkstatusItem.MACAddress = networkAdapterConfig.Where(e => e["GUID"].ToString().ToLower() == networkItem.ID.ToLower()).FirstOrDefault()["MACAddress"].ToString();
                        }
                        MainDTO.NetworkStatus.Add(networkstatusItem);
                    }

                    // Appends a second set of entries after the first loop's, so an adapter
                    // present in both lists is reported twice, and every entry here gets
                    // DeviceInfoId 1. The MAC lookup matches on NIID the same way as above.
                    foreach (var networkItem in networkInfo)
                    {
                        var networkstatusItem = new SysInfoDTO.UserNetworkStatusDTO();
                        networkstatusItem.DeviceInfoId = 1;
                        networkstatusItem.NetworkId = networkItem.NIID;
                        networkstatusItem.NetworkInterface = networkItem.NINetworkInterfaceType;
                        networkstatusItem.NetworkName = networkItem.NIDescription;
                        networkstatusItem.NetworkDescription = networkItem.Description;
                        networkstatusItem.ConnectedTime = networkItem.ConnectedTime;
                        networkstatusItem.ConnectionName = networkItem.ConnectionName;
                        networkstatusItem.ConnectionStatus = networkItem.NIOperationalStatus;
                        networkstatusItem.ConnectionType = networkItem.NINetworkInterfaceType;
                        networkstatusItem.Connectivity = networkItem.Connectivity;
                        networkstatusItem.CreatedTime = networkItem.CreatedTime;
                        networkstatusItem.DomainType = networkItem.DomaintypeInfo;
                        networkstatusItem.IP4Address = networkItem.NIPCIPaddress;
                        // bool.Parse accepts only True or False, ignoring case and surrounding
                        // whitespace; any other text, null included, throws and ends the
                        // conversion with the list partly filled.
                        networkstatusItem.IsConnected = bool.Parse(networkItem.IsConnected);
                        networkstatusItem.IsConnectedToInternet = bool.Parse(networkItem.IsConnectedToInternet);
                        if (networkAdapterConfig != null && networkAdapterConfig.Where(e => e["GUID"].ToString().ToLower() == networkItem.NIID.ToLower()).Any())
                        {
                            networkstatusItem.MACAddress = networkAdapterConfig.Where(e => e["GUID"].ToString().ToLower() == networkItem.NIID.ToLower()).FirstOrDefault()["MACAddress"].ToString();
                        }
                        MainDTO.NetworkStatus.Add(networkstatusItem);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInfo.WriteErrorLogEL("CisoApp_DatatoDTOConversion", ErrorLogInfo.ErrorLogDetails(ex));
            }
            return MainDTO;
        }

        /// <summary>
        /// Returns the value under term as text, or null when the record, its Results or the key is
        /// missing, letting callers treat absent data as null instead of checking each level.
        /// </summary>
        private static string GetSysInfoDictionaryResult(DTO.DeviceDTO.SysInfo sysInfo, string term)
        {
            if (sysInfo != null && sysInfo.Results != null && sysInfo.Results.ContainsKey(term))
            {
                return sysInfo.Results[term].ToString();
            }
            else
                return null;
        }

        /// <summary>
        /// Posts the consolidated DTO and returns the boolean the server sends back. A failure
        /// status, a body that cannot be read as a boolean, or any exception returns false; only
        /// exceptions are logged.
        /// </summary>
        public static bool UpdateUserDeviceData(SysInfoDTO.ConsolidatedDeviceInfoDTO deviceData)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
                    var result = client.PostAsJsonAsync(UpdateUserDeviceDataUrl, deviceData);
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var readTask = response.Content.ReadAsAsync<bool>();
                        readTask.Wait();  return readTask.Result;

                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInfo.WriteErrorLogEL("CisoApp_UpdateUserDeviceData", ErrorLogInfo.ErrorLogDetails(ex));
            }
            return false;
        }
        /// <summary>
        /// Fetches the configuration for the given login name, returning null on a failure status
        /// or any exception, including a null name, which EscapeDataString rejects. Exceptions are
        /// swallowed without logging, so callers must check for null.
        /// </summary>
        public static UserConfigurationModel GetUserConfig(string ntLoginName)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The user name is URL-encoded, so characters like & or # stay in the name.
                    var result = client.GetAsync(GetConfigUrl + "?NTUserName=" + Uri.EscapeDataString(ntLoginName));
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var readTask = response.Content.ReadAsAsync<UserConfigurationModel>();
                        readTask.Wait();
                        if (readTask.IsCompleted)
                        {
                            return readTask.Result;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Posts the ping result; the response status is ignored and exceptions are swallowed, so
        /// the call gives the caller no signal either way.
        /// </summary>
        public static void UpdateUserPingResponse(UserPingResponseModel log)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var result = client.PostAsJsonAsync(PingResponseUpdateUrl, log);
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Measures latency, download and upload speed against the URLs in the user configuration.
        /// The stopwatch starts before the try block, so RunDuration covers the whole run, failures
        /// included, truncated to whole seconds, e.g. 12.9 s becomes 12. A null configuration
        /// throws inside each ping attempt's own catch, so all five are skipped and only
        /// StatusCheckTime and RunDuration get set.
        /// </summary>
        internal static SysInfoDTO.InternetSpeedInfoDTO ManualInternetSpeedTest(UserConfigurationModel userconfig)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var result = new SysInfoDTO.InternetSpeedInfoDTO();
            var sw = new Stopwatch();
            sw.Reset();
            sw.Start();
            try
            {
                result.StatusCheckTime = DateTime.UtcNow;
                double dlvalue = 0;
                double utvalue = 0;
                List<TimeSpan> tsList = new List<TimeSpan>();
                List<double> dlList = new List<double>();
                List<double> utList = new List<double>();
                // Five pings run in sequence; one that throws is skipped. If none succeed, the
                // download and upload tests never run and the result keeps defaults apart from
                // StatusCheckTime and RunDuration.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        tsList.Add(PingTest(userconfig.PingTestUrl));
                    }
                    catch { }

                }
                if (tsList.Any())
                {
                    // Averages only the successful pings: replies of 20, 30 and 41 ms with two
                    // failures give 91 / 3 = 30.33 ms. Converting through ticks (10,000 per ms)
                    // and back, then casting to int, makes Latency 30.
                    var averageMilliseconds = tsList.Sum(e => e.TotalMilliseconds) / tsList.Count();
                    var tsAvg = new TimeSpan((long)(averageMilliseconds * TimeSpan.TicksPerMillisecond));
                    result.Latency = (int)tsAvg.TotalMilliseconds;
                    result.HostName = Environment.MachineName;
                    result.NTUserName = Environment.UserName;
                    // Download 
                    if (!String.IsNullOrWhiteSpace(userconfig.DownloadTestUrl))
                    {
                        // Runs five sequential downloads. A failed download returns 0 and is
                        // skipped, so it does not pull the average down.
                        for (int i = 0; i < 5; i++)
                        {
                            double dlSample = DownloadTest(tsAvg, userconfig.DownloadTestUrl);
                            if (dlSample > 0) dlList.Add(dlSample);

                        }
                    }
                    if (!String.IsNullOrWhiteSpace(userconfig.UploadTestUrl))
                    { //Upload
                        // Runs five sequential uploads. As with downloads, a failure is skipped.
                        for (int i = 0; i < 5; i++)
                        {
                            double utSample = UploadTest(tsAvg, userconfig.UploadTestUrl);
                            if (utSample > 0) utList.Add(utSample);
                        }
                    }

                    // An empty download or upload URL, or only failed runs, leave an empty list,
                    // whose speed is 0; the other test's speed is kept.
                    dlvalue = dlList.Any() ? dlList.Average() : 0;
                    utvalue = utList.Any() ? utList.Average() : 0;
                    result.DownloadSpeed = dlvalue;
                    result.UploadSpeed = utvalue;
                    // ProviderName receives the ping target exactly as given in the configuration.
                    result.ProviderName = userconfig.PingTestUrl;
                }
            }
            catch (Exception)
            {
            }
            sw.Stop();
            result.RunDuration = (int)sw.Elapsed.TotalSeconds;
            return result;
        }

        /// <summary>
        /// Sends one ICMP echo to the given host name or address with the Ping class's default
        /// timeout and returns its round-trip time. Every failure, including a non-Success reply,
        /// leaves the method as an exception, so callers must catch; ManualInternetSpeedTest does
        /// so per attempt.
        /// </summary>
        internal static TimeSpan PingTest(string pingSystem)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            TimeSpan ts = new TimeSpan(0);
            try
            {
                using (var httpClient = new System.Net.NetworkInformation.Ping())
                {
                    var result = httpClient.SendPingAsync(pingSystem);
                    // Wait wraps any send failure, such as an unresolvable host or a null name, in
                    // an AggregateException, which the catch below rethrows.
                    result.Wait();
                    if (result.IsCompleted)
                    {
                        // RoundtripTime is 0 when the reply status is not Success, so a timed-out
                        // or unreachable ping throws, and the caller skips the sample.
                        if (result.Result.Status != System.Net.NetworkInformation.IPStatus.Success)
                            throw new System.Net.NetworkInformation.PingException(result.Result.Status.ToString());
                        ts = TimeSpan.FromMilliseconds(result.Result.RoundtripTime);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ts;
        }
        /// <summary>
        /// Times one complete DownloadData of the URL and returns bytes per second, computed as
        /// bytes × 1000 / elapsed ms: 2,000,000 bytes in 500 ms give 4,000,000. Connection setup
        /// and server time fall inside the timing. An empty body or any exception returns 0.
        /// </summary>
        internal static double DownloadTest(TimeSpan PingTime, string DownloadTestUrl)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            double dl = 0;
            TimeSpan DownloadTime = new TimeSpan(0);
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.UseDefaultCredentials = true;

                    Stopwatch swatch = new Stopwatch();
                    swatch.Reset();
                    swatch.Start();
                    byte[] image = webclient.DownloadData(DownloadTestUrl);
                    swatch.Stop();
                    if (image != null && image.Length > 0)
                    {
                        var cLen = image.Length;
                        DownloadTime = swatch.Elapsed;
                        dl = (1000L * cLen) / (DownloadTime.TotalMilliseconds);

                    }
                }
                return dl;
            }
            catch (Exception ex)
            {
            }
            return dl;
        }
        /// <summary>
        /// Posts a payload of random bytes, sized in MiB by bytesize (1 × 1024 × 1024 = 1,048,576
        /// bytes), and returns bytes per second: that payload sent in 250 ms gives 4,194,304. The
        /// data is filled before the stopwatch starts, so generating it is not timed; the response
        /// body is ignored and any exception returns 0.
        /// </summary>
        internal static double UploadTest(TimeSpan PingTime, string UploadTestUrl)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            double ut = 0;
            TimeSpan UploadTime = new TimeSpan(0);
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.UseDefaultCredentials = true;
                    webclient.Headers.Add(HttpRequestHeader.ContentType, "application/bson");
                    int bytesize = 1;
                    byte[] data = new byte[bytesize * 1024 * 1024];
                    new Random().NextBytes(data);
                    Stopwatch swatch = new Stopwatch();
                    swatch.Reset();
                    swatch.Start();
                    // UploadData with no method argument sends the bytes as a POST.
                    webclient.UploadData(UploadTestUrl, data);
                    swatch.Stop();
                    if (data != null && data.Length > 0)
                    {
                        var cLen = data.Length;
                        UploadTime = swatch.Elapsed;
                        ut = (1000L * cLen) / UploadTime.TotalMilliseconds;

                    }
                }
                return ut;
            }
            catch (Exception ex)
            {

            }
            return ut;
        }

        /// <summary>
        /// Serializes the DataTable to XML, URL-encodes it, and posts it as a form together with
        /// the run time, time zone, address, OS edition, app version and local date and time
        /// formats. Returns the response body on success, "Error" on a failure status, or the
        /// exception message when anything throws.
        /// </summary>
        internal static string UploadEventLogs(DataTable dt, long RunTime)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string ipaddress = string.Empty, Timezonevalue = string.Empty;
                string xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
                string xmlItem = string.Empty;
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(DataTable));
                using (System.IO.StringWriter sw = new System.IO.StringWriter())
                {
                    // XmlSerializer writes a DataTable through its own schema-and-data XML; a
                    // table with no TableName cannot be written and throws, which returns the
                    // exception message.
                    xs.Serialize(sw, dt);
                    //Remove unwanted node previosuly added
                    string tableXml = sw.ToString().Replace(xml, "").Replace("\r\n<DataTable", "<DataTable");
                    xmlItem = HttpUtility.UrlEncode(tableXml);
                }
                string localTimeZone = PCInfo.GetLocalTimeZone();
                ipaddress = PCInfo.GetSystemIPOld();
                try
                {
                    // The offset prints as hours, minutes and seconds, e.g. 05:30:00 or -05:00:00;
                    // on failure the field is sent empty.
                    Timezonevalue = DateTimeOffset.Now.Offset.ToString();
                }
                catch
                {
                    Timezonevalue = string.Empty;
                }

                string osEdition = PCInfo.GetOSEdition();
                string versionId = PCInfo.GetAppVersionID();
                string dateFormat = PCInfo.LocalDateFormat();
                string timeFormat = PCInfo.LocalTimeFormat();
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    // Removes the api segment so the form post goes to a path beside it: a base
                    // ending in "/ciso/api/" becomes "/ciso/", and "Home/UploadEventLogs" resolves
                    // to "/ciso/Home/UploadEventLogs". A base without "/api/" is left unchanged.
                    client.BaseAddress = new Uri(ServerApiBaseUrl.Replace("/api/", "/"));
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
                    var parameters = new List<KeyValuePair<string, string>>();
                    parameters.Add(new KeyValuePair<string, string>("xmlData", xmlItem));
                    parameters.Add(new KeyValuePair<string, string>("RunTime", RunTime.ToString()));
                    parameters.Add(new KeyValuePair<string, string>("TimeZone", localTimeZone));
                    parameters.Add(new KeyValuePair<string, string>("IPv4", ipaddress));
                    parameters.Add(new KeyValuePair<string, string>("IPv6", Timezonevalue));
                    parameters.Add(new KeyValuePair<string, string>("OSversionName", osEdition));
                    parameters.Add(new KeyValuePair<string, string>("VersionID", versionId));
                    parameters.Add(new KeyValuePair<string, string>("DateFormat", dateFormat));
                    parameters.Add(new KeyValuePair<string, string>("TimeFormat", timeFormat));

                    // FormUrlEncodedContent encodes every value again, so xmlData, already
                    // URL-encoded above, reaches the server encoded twice and needs one more
                    // decode after normal form parsing.
                    var httpContent = new FormUrlEncodedContent(parameters);
                    var result = client.PostAsync("Home/UploadEventLogs", httpContent);
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var readTask = response.Content.ReadAsStringAsync();
                        readTask.Wait();
                        return readTask.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "Error";
        }

        /// <summary>
        /// Posts the speed-test result and expects a JSON string back: a body of "Saved" in quotes
        /// returns Saved. A failure status returns "Err: " plus the response's status and headers,
        /// and any exception, including a body that is not valid JSON for a string, returns "Error"
        /// without logging.
        /// </summary>
        public static string CisoSpeedTestResultUpdate(CISOBL.DTO.SpeedTestResult speedTestResult)
        {
            string answer = null;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var result = client.PostAsJsonAsync(InsertCISOSpeedTest, speedTestResult);
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = response.Content;
                        var readTask = responseContent.ReadAsStringAsync();
                        readTask.Wait();
                        var body = readTask.Result;
                        answer = JsonConvert.DeserializeObject<string>(body);
                    }
                    else
                        answer = "Err: " + response.ToString();
                }
            }
            catch (Exception ex)
            {
                answer = "Error";
            }
            return answer;
        }

        /// <summary>
        /// Fetches the configuration for the current Windows user. A new config is created first so
        /// failures can be reported through its ErrorMsg: a failure status stores the response's
        /// status and headers there, and an exception stores the messages. On success the object is
        /// replaced by the deserialized body, which is null if the body is empty or the JSON null.
        /// </summary>
        public static CISOBL.DTO.CisoUserConfig CISOUserConfigInfo()
        {
            var config = new CISOBL.DTO.CisoUserConfig();
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var handler = new HttpClientHandler();
                handler.UseDefaultCredentials = true;
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri(ServerApiBaseUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var result = client.GetAsync(GetCISOUserConfigInfo + "?NTUserName=" + Uri.EscapeDataString(Environment.UserName));
                    result.Wait();
                    HttpResponseMessage response = result.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = response.Content;
                        var readTask = responseContent.ReadAsStringAsync();
                        readTask.Wait();
                        var body = readTask.Result;
                        config = JsonConvert.DeserializeObject<CISOBL.DTO.CisoUserConfig>(body);
                    }
                    else
                        config.ErrorMsg = response.ToString();
                }
            }
            catch (Exception ex)
            {
                // Because Wait wraps failures in an AggregateException, its own message is generic
                // and the cause sits one level down; only that one level is read, so ErrorMsg
                // holds the wrapper text, a pipe, then the inner cause's message.
                var sysErr = ex.InnerException != null && ex.InnerException.Message != null ? ex.InnerException.Message : "";
                config.ErrorMsg = "Err: " + ex.Message + "|" + sysErr;
            }
            return config;
        }

    }
}
