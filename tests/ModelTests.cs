using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ELMod.CisoApp;
using ELRegInfo;
using Microsoft.Win32;
using SelneRio.ServerApi.Model;
using Xunit;

// Tests share the parts' static state (file folders, flags), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ModelTests
    {
        [Fact]
        public void RegInfoReadsStatusAndOutputFromTheRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ELRegInfoTest"))
                key.SetValue("Version", "1.2.3");
            var list = new List<RegistryModel>
            {
                new RegistryModel { AppID = 7, RegistryHive = "CurrentUser", RegPath = @"Software\ELRegInfoTest", RegKey = "Version", RegValue = "1.2.3" },
                new RegistryModel { AppID = 8, RegistryHive = "currentuser", RegPath = @"Software\ELRegInfoTest", RegKey = "Version", RegValue = "9.9" },
                new RegistryModel { AppID = 9, RegistryHive = "CurrentUser", RegPath = @"Software\ELRegInfoTest", RegKey = "", RegValue = "1.2.3" },
                new RegistryModel { AppID = 10, RegistryHive = "CurrentUser", RegPath = @"Software\NoSuchKeyHere", RegKey = "Version", RegValue = "" },
            };
            var dt = RKey.RegInfo(list);
            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal(7, dt.Rows[0]["ID"]);
            Assert.Equal(2, dt.Rows[0]["StatusID"]);
            Assert.Equal("1.2.3", dt.Rows[0]["Output"]);
            Assert.Equal(3, dt.Rows[1]["StatusID"]);
            Assert.Equal(4, dt.Rows[2]["StatusID"]);
            Assert.Equal("Input not available", dt.Rows[2]["ErrorMsg"]);
            Assert.Equal(5, dt.Rows[3]["StatusID"]);
        }

        [Fact]
        public void CompareSeesOnlyWatchedSettings()
        {
            var a = new ConsolidatedUserDetailsDTO { WorkDays = "1,2,3", AutoLockTime = 5 };
            Func<ConsolidatedUserDetailsDTO> copy = () => new ConsolidatedUserDetailsDTO { WorkDays = a.WorkDays, AutoLockTime = a.AutoLockTime };
            var workDays = copy(); workDays.WorkDays = "1,2";
            var autoLock = copy(); autoLock.AutoLockTime = 10;
            Assert.False(echolockAppWatch.DB.CompareObject.Compare(a, workDays));
            Assert.True(echolockAppWatch.DB.CompareObject.Compare(a, autoLock));
            var noWorkDays = copy(); noWorkDays.WorkDays = null;
            Assert.False(echolockAppWatch.DB.CompareObject.Compare(noWorkDays, a));

            // A watched list: its items are compared, and neither list is changed by it.
            Func<int, Watched> watched = timing => new Watched { AppWatcher = new List<Watched> { new Watched { DBPushTiming = timing } } };
            Watched first = watched(5), second = watched(5);
            Assert.True(echolockAppWatch.DB.CompareObject.Compare(first, second));
            Assert.True(echolockAppWatch.DB.CompareObject.Compare(first, second));
            Assert.Single(second.AppWatcher);
            Assert.False(echolockAppWatch.DB.CompareObject.Compare(first, watched(6)));
            Assert.False(echolockAppWatch.DB.CompareObject.Compare(first, new Watched()));
        }

        public class Watched
        {
            public List<Watched> AppWatcher { get; set; }
            public int DBPushTiming { get; set; }
        }

        [Fact]
        public void LockEventKeepsItsMembersThroughTheContract()
        {
            var ev = new LockEventsDTO { EventTypeId = 3, EventTime = new DateTime(2026, 1, 2, 3, 4, 5), UserAccount = "alice",
                ComputerName = "PC1", ReasonId = 4, ReasonIdUpdatedOn = null, LocalTimeZone = "UTC" };
            var serializer = new DataContractSerializer(typeof(LockEventsDTO));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, ev);
            stream.Position = 0;
            var back = (LockEventsDTO)serializer.ReadObject(stream);
            Assert.Equal(ev.EventTypeId, back.EventTypeId);
            Assert.Equal(ev.EventTime, back.EventTime);
            Assert.Equal("alice", back.UserAccount);
            Assert.Equal("PC1", back.ComputerName);
            Assert.Equal(4, back.ReasonId);
            Assert.Null(back.ReasonIdUpdatedOn);
            Assert.Equal("UTC", back.LocalTimeZone);
        }
    }
}
