using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EchoLockBL;
using EchoLockBL.Database;
using SelneRio.ServerApi.Model;
using Xunit;
using Form = EchoLockMultiLogin.EchoLockMultiLogin;

namespace Tests
{
    /// <summary>The logon form, made on the test display and driven through its own handlers.</summary>
    public class EchoLockMultiLoginTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        static object Call(Form form, string method, params object[] args) => typeof(Form).GetMethod(method, Private).Invoke(form, args);

        static T Field<T>(Form form, string name) => (T)typeof(Form).GetField(name, Private).GetValue(form);

        /// <summary>A form for this machine that asked the server for the user's other sessions.</summary>
        static Form Reviewed(string token)
        {
            var form = new Form();
            typeof(Form).GetField("pcName", Private).SetValue(form, Environment.MachineName);
            Assert.True(Form.MultiSessionReview(Environment.UserName, Environment.UserDomainName, token));
            return form;
        }

        static void KillOldLogons(Form form, string token)
        {
            Call(form, "btn_oldSessionKill_Click", null, EventArgs.Empty);
            DBConnection.EventLogtoDB(true, token);
        }

        [Fact]
        public void OtherSessionsAreListedAndKilled()
        {
            FileLocation.Root = StandIn.Folder();
            string token = DBConnection.GetActiveToken().AccessToken;
            KillOldLogons(Reviewed(token), token);
            // localhost resolves and answers the ping, so its session is logged off; the DESK name is unreachable.
            string[] computers = { "localhost", "DESK-" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            int sent = StandIn.Held("LockEvents").Count;
            foreach (string computer in computers.Concat(new[] { Environment.MachineName }))
                ServerApiCalls.EventsDBInsert(new LockEventsDTO { UserAccount = Environment.UserName, UserDomain = Environment.UserDomainName,
                    ComputerName = computer, ComputerSession = "2", ClientAddress = "192.0.2.10", EventTypeId = 1, EventTime = DateTime.UtcNow }, token);

            // The form's own load fetches a token and reviews the user's other sessions.
            var form = new Form();
            Call(form, "EchoLockMultiLogin_Load", null, EventArgs.Empty);
            Assert.True(Field<Button>(form, "btn_oldSessionKill").Enabled);
            Assert.Equal(2, form.ValidateMultiLogon());
            Assert.Equal(computers, Field<ListBox>(form, "lst_SystemDetails").Items.Cast<string>());

            KillOldLogons(form, token);
            Assert.False(Field<Button>(form, "btn_oldSessionKill").Enabled);
            Assert.True(Field<Button>(form, "btn_Logon").Enabled);
            var events = StandIn.Held("LockEvents").Skip(sent).ToLookup(e => (string)e["ComputerName"], e => (int)e["EventTypeId"]);
            Assert.Equal(new[] { 1, 4 }, events["localhost"]);
            Assert.Equal(new[] { 1, 0, 4 }, events[computers[1]]);
            Assert.Equal(0, Reviewed(token).ValidateMultiLogon());
        }

        [Fact]
        public void LogOnSendsTheLogonReadsTheConfigurationThenStartsTheDesktop()
        {
            FileLocation.Root = StandIn.Folder();
            var form = new Form();
            typeof(Form).GetField("_isConnect", Private).SetValue(form, true);
            int sent = StandIn.Held("LockEvents").Count;
            // userinit is not on this machine: the desktop start ends in the code's own exception.
            var desktop = Assert.Throws<TargetInvocationException>(() => Call(form, "CallWinDesktop"));
            Assert.IsType<System.ComponentModel.Win32Exception>(desktop.InnerException);
            var logon = StandIn.Held("LockEvents").Skip(sent).Single();
            Assert.Equal(1, (int)logon["EventTypeId"]);
            Assert.Equal(Environment.UserName, (string)logon["UserAccount"]);
            Assert.Equal(Environment.UserName, Form._getntuser);
            Assert.Equal("09:00:00", Form._WorkDuration);
            Assert.Equal(5, Form._AutoLockTime);
        }
    }
}
