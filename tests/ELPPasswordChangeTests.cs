using System;
using System.IO;
using System.Linq;
using ELCrypt;
using ELPPasswordChange.AD;
using ELPPasswordChange.DTO;
using ELPPasswordChange.Logs;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>What of the password window runs without WPF.</summary>
    public class ELPPasswordChangeTests
    {
        const string LogFile = @"C:\SelneRio\ELP\MiscErr_Stg.dat";

        [Fact]
        public void OutsideTheDomainTheExpiryCheckAnswersInvalidDomain()
        {
            ExpirDaysDTO result = DServices.IsPasswordExpired();
            Assert.Equal("Invalide domain: " + Environment.UserDomainName.ToLower(), result.IsError);
            Assert.False(result.IsVisible);
        }

        [Fact]
        public void ErrorLogWriteAppendsOneEncryptedRecord()
        {
            int before = File.Exists(LogFile) ? File.ReadAllLines(LogFile).Length : 0;
            string mark = Guid.NewGuid().ToString("N");
            Log.ErrorLogWrite("test event", mark);
            string[] lines = File.ReadAllLines(LogFile);
            Assert.Equal(before + 1, lines.Length);
            var record = JsonConvert.DeserializeObject<ErrorLogModel>(Crypto.Decrypt(lines.Last(), "<LOG_ENCRYPTION_PASSWORD>"));
            Assert.Equal(mark, record.ErrorMessage);
            Assert.Equal(Environment.UserName.ToLower(), record.UserAccount);
            Assert.Equal(Environment.MachineName.ToUpper(), record.HostName);
            Assert.StartsWith("test event|", record.EventDetails);
            Assert.NotEqual("test event|", record.EventDetails);
        }

        [Fact]
        public void ErrorMessagesDropTheHResultAndRepeats()
        {
            var error = new Exception("Access denied. (Exception from HRESULT: 0x80070005)",
                new Exception("Access denied.", new Exception("Server down")));
            Assert.Equal("Access denied.|Server down", ErrorLog.GetErrorMsg(error));
        }
    }
}
