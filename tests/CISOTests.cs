using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Selnerio.CISO.SysInfo.DB;
using Selnerio.CISO.SysInfo.DTO;
using Selnerio.CISO.SysInfo.DTO.DeviceDTO;
using Xunit;

namespace Tests
{
    public class CISOTests
    {
        public CISOTests()
        {
            // In the test host, Mono's default URL encoder reads web settings and leaves the
            // host's own settings unreadable for the tests that follow; the plain one does not.
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }

        static SysInfo Item(int id, params object[] pairs) => new SysInfo
            { ID = id, Results = Enumerable.Range(0, pairs.Length / 2).ToDictionary(i => (string)pairs[2 * i], i => pairs[2 * i + 1]) };

        [Fact]
        public void ConfigurationOfKnownUsersOnly()
        {
            UserConfigurationModel config = ApiCall.GetUserConfig("root");
            Assert.Equal("127.0.0.1", config.PingTestUrl);
            Assert.Null(ApiCall.GetUserConfig("nobody"));
            var ciso = ApiCall.CISOUserConfigInfo();
            Assert.Null(ciso.ErrorMsg);
            Assert.Equal(Environment.UserName, ciso.UserAccount);
        }

        [Fact]
        public void DeviceInventoryIsConvertedAndStored()
        {
            var items = new List<SysInfo>
            {
                Item(1, "Caption", "Test OS", "LastBootUpTime", "20261213"),
                Item(2, "Manufacturer", "Maker", "Model", "M1", "NumberOfProcessors", "2"),
                Item(3, "processorID", "P-1", "Name", "CPU"),
                Item(5, "Capacity", "8589934592"),
                Item(5, "Capacity", "8589934592"),
                Item(9, "Manufacturer", "BiosMaker", "Name", "BIOS", "SerialNumber", "SN-1", "Version", "1.2"),
                Item(10, "GUID", "{ABC-DEF}", "MACAddress", "00:11:22:33:44:55"),
            };
            var adapters = new List<PCNetworkInterfaceInfo>
            {
                new PCNetworkInterfaceInfo { ID = "{abc-def}", Name = "eth0", PCIPaddress = "192.0.2.5" },
                new PCNetworkInterfaceInfo { ID = "{other}", Name = "eth1" },
            };
            var dto = ApiCall.DatatoDTOConversion(items, adapters, new List<PcNetworkInfo>(), new DateTime(2026, 12, 13, 10, 0, 0));
            Assert.Equal("Test OS", dto.DeviceInfo.OSVersion);
            Assert.Equal("Maker", dto.DeviceInfo.MachineMake);
            Assert.Equal("M1", dto.DeviceInfo.MachineModel);
            Assert.Equal(2, dto.DeviceInfo.ProcessorCount);
            Assert.Equal("SN-1", dto.DeviceInfo.BIOSSerialNumber);
            Assert.Equal("1.2", dto.DeviceInfo.BIOSVersion);
            Assert.Equal("17179869184", dto.DeviceInfo.TotalMemory);
            Assert.Equal(new[] { "00:11:22:33:44:55", null }, dto.NetworkStatus.Select(n => n.MACAddress));
            Assert.True(ApiCall.UpdateUserDeviceData(dto));
            Assert.Contains(StandIn.Held("UpdateUserDeviceData"), d => (string)d["DeviceInfo"]["BIOSSerialNumber"] == "SN-1");

            items[1].Results.Remove("NumberOfProcessors");
            var stopped = ApiCall.DatatoDTOConversion(items, adapters, new List<PcNetworkInfo>(), DateTime.Now);
            Assert.Equal("Maker", stopped.DeviceInfo.MachineMake);
            Assert.Null(stopped.DeviceInfo.ProcessorCount);
            Assert.Null(stopped.DeviceInfo.TotalMemory);
            Assert.Empty(stopped.NetworkStatus);
        }

        [Fact]
        public void OnePassOfTheAgentSendsPingAndSpeed()
        {
            int pings = StandIn.Held("UpdatePingResponseInfo").Count;
            typeof(ApiCall).Assembly.EntryPoint.Invoke(null, null);
            JToken ping = StandIn.Held("UpdatePingResponseInfo").Skip(pings).Single();
            Assert.Equal("127.0.0.1", (string)ping["PingURL"]);
            Assert.True((int)ping["PingResponseTime"] >= 0);
        }

        [Fact]
        public void SpeedTestMeasuresAgainstTheConfiguredUrls()
        {
            var speed = ApiCall.ManualInternetSpeedTest(ApiCall.GetUserConfig("root"));
            Assert.True(speed.Latency >= 0);
            Assert.True(speed.DownloadSpeed > 0);
            Assert.True(speed.UploadSpeed > 0);
            Assert.Equal("Success", ApiCall.UpdateInternetSpeedData(speed));
            Assert.Equal("Success", ApiCall.CisoSpeedTestResultUpdate(Newtonsoft.Json.JsonConvert.DeserializeObject<CISOBL.DTO.SpeedTestResult>(Newtonsoft.Json.JsonConvert.SerializeObject(speed))));
            Assert.Contains(StandIn.Held("UpdateInternetSpeedInfo"), s => (double)s["DownloadSpeed"] == speed.DownloadSpeed);
            Assert.Contains(StandIn.Held("CISOSpeedTestResultUpdate"), s => (double)s["UploadSpeed"] == speed.UploadSpeed);

            var noDownload = ApiCall.ManualInternetSpeedTest(new UserConfigurationModel { PingTestUrl = "127.0.0.1", DownloadTestUrl = "",
                UploadTestUrl = "http://127.0.0.1:5080/ciso/api/AssetActivities/UploadTest" });
            Assert.Equal(0, noDownload.DownloadSpeed);
            Assert.True(noDownload.UploadSpeed > 0);
        }

        [Fact]
        public void EventLogRowsReachTheServer()
        {
            var table = new DataTable("EventLogs");
            table.Columns.Add("Source");
            table.Columns.Add("Message");
            string mark = Guid.NewGuid().ToString("N");
            for (int i = 0; i < 3; i++)
                table.Rows.Add("source " + i, mark + " & <" + i + ">");
            Assert.Equal("Success 3", ApiCall.UploadEventLogs(table, 42));
            var rows = StandIn.Held("UploadEventLogs").Where(r => ((string)r["Message"])?.StartsWith(mark) == true).ToList();
            Assert.Equal(3, rows.Count);
            Assert.Equal(mark + " & <2>", (string)rows[2]["Message"]);
            Assert.Equal(TimeZoneInfo.Local.Id, (string)rows[0]["TimeZone"]);
            Assert.Equal("42", (string)rows[0]["RunTime"]);
            Assert.False(string.IsNullOrEmpty((string)rows[0]["VersionID"]));
        }

        [Fact]
        public void ErrorReportCarriesVersionUserAndHost()
        {
            string mark = Guid.NewGuid().ToString("N");
            ApiCall.ErrorLog(new SysInfoDTO.ErrorLogs { EventDetails = "test", ErrorMessage = mark });
            JToken error = StandIn.Held("ErrorLog").Single(e => ((string)e["ErrorMessage"]).EndsWith("|" + mark));
            Assert.Equal(Selnerio.CISO.SysInfo.Helper.PCInfo.GetAppVersionID() + "|" + mark, (string)error["ErrorMessage"]);
            Assert.Equal(Environment.UserName, (string)error["UserName"]);
            Assert.Equal(Environment.MachineName, (string)error["HostName"]);
        }
    }
}
