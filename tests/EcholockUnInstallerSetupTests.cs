using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EchoLockBL;
using Microsoft.Win32;
using Xunit;
using Uninstaller = EcholockUnInstallerSetup.echolockUninstaller;

namespace Tests
{
    public class EcholockUnInstallerSetupTests
    {
        const string EchoLockService = @"SYSTEM\CurrentControlSet\Services\Echolock";

        [Fact]
        public void UpgradeRunLogsItsFailureAndShipsTheError()
        {
            FileLocation.Root = StandIn.Folder();
            int shipped = StandIn.Held("ErrorLogs").Count;
            var form = new Uninstaller();
            Label running = (Label)typeof(Uninstaller).GetField("label1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Assert.Equal("Running.....", running.Text);
            // Mono has no WMI: the removal ends in its own failure, which Load passes on.
            var load = Assert.Throws<TargetInvocationException>(() => typeof(Uninstaller).GetMethod("echolockUninstaller_Load", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, EventArgs.Empty }));
            Assert.IsType<NotImplementedException>(load.InnerException);
            Label version = (Label)typeof(Uninstaller).GetField("label2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Assert.Equal("v1.0.0.0", version.Text);
            string[] log = File.ReadAllLines(@"C:\EchoLock\UnInstallLog.txt");
            Assert.EndsWith("Product Remove Start:", log[log.Length - 2]);
            Assert.Contains("Final Reslult: " + load.InnerException.Message, log.Last());
            Assert.Contains(StandIn.Held("ErrorLogs").Skip(shipped), e => (string)e["ErrorEvent"] == "UninstallSetup - Remove prod err");
            Assert.Empty(File.ReadAllLines(FileLocation.ErrorLogPathDB));
        }

        [Fact]
        public void RemoveServiceOnlyWhenARegistryRemovalSucceeded()
        {
            Registry.LocalMachine.CreateSubKey(EchoLockService).Dispose();
            Assert.True(Uninstaller.RemoveService());
            Assert.Null(Registry.LocalMachine.OpenSubKey(EchoLockService));
            Assert.False(Uninstaller.RemoveService());
        }

        [Fact]
        public void InstallNeedsAPackagePath()
        {
            var missing = Assert.Throws<Exception>(() => Uninstaller.InstallNewApp("a.b", null));
            Assert.Equal("Install file not available", missing.Message);
        }
    }
}
