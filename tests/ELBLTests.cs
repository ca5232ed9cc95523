using System;
using System.Data;
using System.IO;
using System.Text;
using ELBL.DB;
using ELBL.Logging;
using ELCrypt;
using ELMod.Authentication;
using ELMod.Logging;
using ELMod.PCInfo;
using ELMod.Updater;
using ELTerminal;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class ELBLTests
    {
        const string ConfigService = "http://127.0.0.1:5080/ELPConfigurationAppService/";

        [Fact]
        public void AccessTokenExpiresFifteenSecondsEarly()
        {
            DateTime before = DateTime.UtcNow;
            TokenModel token = TokenInfo.GetAccessToken("root");
            Assert.False(string.IsNullOrEmpty(token.token));
            Assert.Equal(string.Empty, token.tokenError);
            // The stand-in's tokens live 600 s.
            double left = (token.tokenExpire.ToUniversalTime() - before).TotalSeconds;
            Assert.InRange(left, 600 - 15 - 5, 600 - 15 + 1);
        }

        [Fact]
        public void IdentityTokenForAConfiguredService()
        {
            ResponseTokenModel token = TokenInfo.GetIdentityToken("ELPLogService");
            Assert.False(string.IsNullOrEmpty(token.Token));
            Assert.True(token.Expiry.ToUniversalTime() < DateTime.UtcNow.AddSeconds(600 - 14));
        }

        [Fact]
        public void GetAsyncTokenBuildsTheQueryAndTypesTheAnswer()
        {
            string token = TokenInfo.GetIdentityToken("ELPConfigurationAppService").Token;
            DataTable table = HttpReq.GetAsyncToken<DataTable>(ConfigService, "api/Configuration/GetConfigInfo", token,
                new RequestParameterModel { ParameterName = "UserAccount", ParameterValue = "root" },
                new RequestParameterModel { ParameterName = "ConfigInfo", ParameterValue = "AppRun" });
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("report", table.Rows[0]["AppName"]);
            Assert.Null(HttpReq.GetAsyncToken<DataTable>(ConfigService, "api/Configuration/GetConfigInfo", "bad", "UserAccount=root&ConfigInfo=AppRun"));
        }

        [Fact]
        public void ReviewConnectionOnlyOnSuccessBody()
        {
            Assert.True(HttpReq.ReviewConnection("http://127.0.0.1:5080/ELPLogService/", "api/Log/Connection"));
            Assert.False(HttpReq.ReviewConnection("http://127.0.0.1:5080/ELPGatewayService/api/", "Authenticate/Connection"));
            Assert.False(HttpReq.ReviewConnection("http://127.0.0.1:1/", "api/Log/Connection"));
        }

        [Fact]
        public void WriteLogAppendsAnEncryptedRecord()
        {
            string file = Path.GetTempFileName();
            var record = new ErrorLogModel { UserAccount = "root", HostName = "PC1", ErrorMessage = "boom", EventDetails = "test", ErrorOn = new DateTime(2026, 1, 2) };
            Assert.True(Logger.WriteLog(record, file, "KEY"));
            Assert.True(Logger.WriteLog(record, file, "KEY"));
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.DoesNotContain("boom", lines[0]);
            var back = JsonConvert.DeserializeObject<ErrorLogModel>(Crypto.Decrypt(lines[0], "KEY"));
            Assert.Equal("boom", back.ErrorMessage);
            Assert.Equal("PC1", back.HostName);
        }

        [Fact]
        public void ReadConfigurationsFetchesOnceThenReadsTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            var host = new UserHostModel { UserAccount = "root", HostName = "PC1" };
            ServiceTimerModel[] timers = ConfigurationManager.ReadConfigurations<UserHostModel, ServiceTimerModel>(file, host, "ELPConfigurationAppService", "api/Configuration/GetServiceTimers");
            Assert.Equal(4, timers.Length);
            Assert.Equal("LogPush", timers[1].EventName);
            Assert.Equal(4, ConfigurationManager.ReadConfigurationsOnly<ServiceTimerModel>(file).Length);
            File.WriteAllText(file, "[{\"EventName\":\"FromFile\"}]");
            timers = ConfigurationManager.ReadConfigurations<UserHostModel, ServiceTimerModel>(file, host, "ELPConfigurationAppService", "api/Configuration/GetServiceTimers");
            Assert.Equal("FromFile", Assert.Single(timers).EventName);
        }

        [Fact]
        public void TerminalSessionOfThisMachine()
        {
            var manager = new TerminalServicesManager();
            using (ITerminalServer server = manager.GetRemoteServer(Environment.MachineName))
            {
                server.Open();
                var session = server.GetSession(1);
                Assert.Equal(Environment.UserName, session.UserAccount.ToString().Split('\\')[1]);
                Assert.Equal(Environment.MachineName, session.ClientName, StringComparer.OrdinalIgnoreCase);
                Assert.Equal(RemoteMessageBoxResult.Ok, session.MessageBox("hello", "EchoLock", RemoteMessageBoxButtons.Ok, RemoteMessageBoxIcon.Asterisk,
                    RemoteMessageBoxDefaultButton.Button1, RemoteMessageBoxOptions.None, TimeSpan.Zero, true));
            }
            Assert.Throws<InvalidOperationException>(() => manager.GetRemoteServer("no-such-host").Open());
        }
    }
}
