using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using EchoLockBL;
using EchoLockBL.App_Resources;
using EchoLockBL.Database;
using EchoLockBL.EnDe_Crypt;
using EchoLockBL.Helper;
using EchoLockBL.LogWrite;
using EchoLockBL.SessionWrapper;
using EchoLockBL.SysInfo;
using Newtonsoft.Json;
using SelneRio.ServerApi.Model;
using Xunit;

namespace Tests
{
    /// <summary>One class, so the tests that move FileLocation.Root run one at a time.</summary>
    public class EchoLockBLTests
    {
        static string Token() => DBConnection.GetActiveToken().AccessToken;

        static string Event(string user, int type, string computer) => JsonConvert.SerializeObject(new LockEventsDTO
            { UserAccount = user, EventTypeId = type, ComputerName = computer, EventTime = DateTime.UtcNow });

        [Fact]
        public void SessionEventsAreWrittenToTheirFiles()
        {
            FileLocation.Root = StandIn.Folder();
            SessionManage.WriteSessionEventLog(1, "SessionLogon", "alice");
            var logon = JsonConvert.DeserializeObject<LockEventsDTO>(Assert.Single(File.ReadAllLines(FileLocation.EventLogPath)));
            Assert.Equal(1, logon.EventTypeId);
            Assert.Equal(3, logon.ReasonId);
            Assert.Equal("alice", logon.UserAccount);

            SessionManage.WriteSessionEventLog(1, "RemoteConnect", "");
            Assert.Single(File.ReadAllLines(FileLocation.EventLogPath));

            SessionManage.WriteBreakReasonEventLog(4, DateTime.UtcNow, "alice", "CORP", "PC1");
            SessionManage.WriteMultisessionEventLog(1, "LogOndeniedbyEchoLock", "alice", DateTime.UtcNow, "PC9", "10.0.0.9", "PC1");
            string[] lines = File.ReadAllLines(FileLocation.EventLogPath);
            Assert.Equal(3, lines.Length);
            var reason = JsonConvert.DeserializeObject<LockEventsDTO>(lines[1]);
            Assert.Equal(3, reason.EventTypeId);
            Assert.Equal(4, reason.ReasonId);
            var denied = JsonConvert.DeserializeObject<LockEventsDTO>(lines[2]);
            Assert.Equal(4, denied.EventTypeId);
            Assert.Equal("PC9", denied.ComputerName);

            SessionManage.WriteUnlockSessionEventLog(1, "SessionUnlock", DateTime.UtcNow);
            var unlock = JsonConvert.DeserializeObject<LockEventsDTO>(Assert.Single(File.ReadAllLines(FileLocation.UnlockEventPath)));
            Assert.Equal(3, unlock.EventTypeId);
            Assert.Equal("ServiceUnlock", unlock.ReasonIdLog);
            Assert.Equal(3, File.ReadAllLines(FileLocation.EventLogPath).Length);
        }

        [Fact]
        public void QueuedEventsLeaveStagingOnceTheServerAnswered()
        {
            FileLocation.Root = StandIn.Folder();
            string mark = Guid.NewGuid().ToString("N");
            File.WriteAllLines(FileLocation.EventLogPath, new[]
            {
                Event("alice", 1, mark), Event("nobody-known", 1, mark), Event("alice", -1, mark), "{not json"
            });
            DBConnection.EventLogtoDB(true, Token());
            Assert.Equal("", File.ReadAllText(FileLocation.EventLogPath));
            var left = JsonConvert.DeserializeObject<LockEventsDTO>(Assert.Single(File.ReadAllLines(FileLocation.EventLogPathDB)));
            Assert.Equal(-1, left.EventTypeId);
            string state = StandIn.State();
            Assert.Contains("\"UserAccount\":\"alice\",\"UserFullName\":null,\"UserDomain\":null,\"ComputerName\":\"" + mark, state);
            Assert.DoesNotContain("nobody-known", state);
        }

        [Fact]
        public void QueuedAppErrorAndUserRecordsReachTheServer()
        {
            FileLocation.Root = StandIn.Folder();
            string mark = Guid.NewGuid().ToString("N");
            var app = new AppWatcherDTO { UserAccount = "alice", AppName = "app-" + mark };
            File.WriteAllLines(FileLocation.AppWatchLogPath, new[] { JsonConvert.SerializeObject(app) });
            File.WriteAllLines(FileLocation.ConsolidatedAppWatchLogPath, new[] { JsonConvert.SerializeObject(new List<ConsolidatedAppWatcherDTO>
                { new ConsolidatedAppWatcherDTO { UserAccount = "alice", AppName = "con-" + mark } }) });
            File.WriteAllLines(FileLocation.ErrorLogPath, new[] { JsonConvert.SerializeObject(new LockErrorLogsDTO { UserAccount = "alice", ErrorMessage = "err-" + mark }) });
            string user = "alice";
            Directory.CreateDirectory(@"C:\EchoLock\Users\" + user);
            File.WriteAllLines(@"C:\EchoLock\Users\" + user + @"\EventLog_Lnd.dat", new[] { Event(user, 1, "srv-" + mark) });

            string token = Token();
            DBConnection.AppWatchLogtoDB(token);
            DBConnection.ConsolidatedAppWatchLogtoDB(token);
            DBConnection.ErrLogtoDB(token);
            DBConnection.ServerEventLogtoDB(token, user);

            string state = StandIn.State();
            foreach (string sent in new[] { "app-", "con-", "err-", "srv-" })
                Assert.Contains(sent + mark, state);
            foreach (string staging in new[] { FileLocation.AppWatchLogPathDB, FileLocation.ConsolidatedAppWatchLogPathDB, FileLocation.ErrorLogPathDB,
                @"C:\EchoLock\Users\" + user + @"\EventLog_Lnd.dat" })
                Assert.Empty(File.ReadAllLines(staging));

            // While another upload holds the files, each upload leaves them and that upload's mark alone.
            File.WriteAllLines(FileLocation.ErrorLogPathDB, new[] { JsonConvert.SerializeObject(new LockErrorLogsDTO { UserAccount = "alice" }) });
            Flags.eventLogDBID = Flags.appDBID = Flags.errorLogDBID = 1;
            try
            {
                DBConnection.EventLogtoDB(true, token);
                DBConnection.AppWatchLogtoDB(token);
                DBConnection.ErrLogtoDB(token);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { Flags.eventLogDBID, Flags.appDBID, Flags.errorLogDBID });
                Assert.Single(File.ReadAllLines(FileLocation.ErrorLogPathDB));
            }
            finally { Flags.eventLogDBID = Flags.appDBID = Flags.errorLogDBID = 0; }
        }

        [Fact]
        public void BreakReasonsAreSavedAndKeptWhenTheServerIsAway()
        {
            FileLocation.Root = StandIn.Folder();
            DBConnection.GetBreakReason(Token());
            string xml = File.ReadAllText(FileLocation.BRPath_Decrypt);
            Assert.Contains("Lunch", xml);
            Assert.DoesNotContain("Retired reason", xml);
            Assert.True(File.Exists(FileLocation.BRPath_Encrypt));
            // The placeholder key is no valid key: the failed encryption is logged.
            Assert.Contains("Create Reason File", File.ReadAllText(FileLocation.ErrorLogPath));

            string twin = FileLocation.Root + "twin.dat", back = FileLocation.Root + "back.xml";
            FileCrypt.EncryptFile(FileLocation.BRPath_Decrypt, twin, "8charkey");
            Assert.True(FileCrypt.DecryptFile(twin, back, "8charkey"));
            Assert.Equal(xml, File.ReadAllText(back));

            string url = AppResources.WebApiUrl;
            AppResources.WebApiUrl = "http://127.0.0.1:1/echolock/api/";
            try
            {
                File.WriteAllText(FileLocation.BRPath_Decrypt, "old");
                DBConnection.GetBreakReason("token");
                Assert.Equal("old", File.ReadAllText(FileLocation.BRPath_Decrypt));
                Assert.False(DBConnection.ReviewDBConnection());
                Assert.NotEqual("", Flags.errDBConnection);
            }
            finally { AppResources.WebApiUrl = url; }
        }

        [Fact]
        public void LogonUsersAreTrackedPerSession()
        {
            UserInformation.CurrentLogonUsers.Clear();
            UserInformation.AddCurrentLoginUsers("alice", 5);
            UserInformation.AddCurrentLoginUsers("alice", 5);
            Assert.Single(UserInformation.CurrentLogonUsers);
            UserInformation.GetLoginUserName(5, "SessionLock");
            Assert.Equal("alice", Flags.LogOnUser);
            UserInformation.GetLoginUserName(5, "SessionLogoff");
            Assert.Empty(UserInformation.CurrentLogonUsers);
            UserInformation.AddCurrentLoginUsers("bob", 6);
            UserInformation.GetLoginUserName(7, "SessionUnlock");
            Assert.Equal("System", Flags.LogOnUser);
            Assert.Equal(Environment.UserName, UserInformation.GetNTUserName(1, SysInformation.GetSystemName()));
        }

        [Fact]
        public void TokenAndReachability()
        {
            Assert.False(string.IsNullOrEmpty(Token()));
            Flags.errDBConnection = "earlier failure";
            Assert.True(DBConnection.ReviewDBConnection());
            Assert.Equal("", Flags.errDBConnection);

            // The lookup asks for XML: a server that answers with it is reachable too.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:5081/echolock/api/");
            listener.Start();
            Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.ContentType = "application/xml";
                new DataContractSerializer(typeof(List<LookupBreakReasonDTO>)).WriteObject(context.Response.OutputStream,
                    new List<LookupBreakReasonDTO> { new LookupBreakReasonDTO { Id = 1, BreakReason = "Lunch", IsActive = true } });
                context.Response.Close();
            });
            string url = AppResources.WebApiUrl;
            AppResources.WebApiUrl = "http://127.0.0.1:5081/echolock/api/";
            try { Assert.True(DBConnection.ReviewDBConnection()); }
            finally { AppResources.WebApiUrl = url; listener.Close(); }
        }

        [Fact]
        public void WritersKeepTheirRules()
        {
            FileLocation.Root = StandIn.Folder();
            WatcherLog.ConsolidatedAppWatcherOvrLogs("first");
            WatcherLog.ConsolidatedAppWatcherOvrLogs("latest");
            Assert.Equal("latest", Assert.Single(File.ReadAllLines(FileLocation.ConsolidatedAppWatchLogPathOvr)));
            string text = WriteErrorLog.ErrorInfoLoop(new Exception("outer", new Exception("inner")));
            Assert.True(text.IndexOf("outer") < text.IndexOf("inner"));
        }
    }
}
