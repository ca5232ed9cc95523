using EchoLockBL.LogWrite;
using Newtonsoft.Json;
using SelneRio.ServerApi.Model;
using System;

namespace EchoLockBL.ErrorLog
{
    public class ManageErrorLog
    {
        /// <summary>
        /// Queues one error record for ErrLogtoDB.
        /// </summary>
        public static bool WriteErrorLog(DateTime errorOn, string errorEvent, string errorMessage)
        {
            return LogWrite.WriteErrorLog.ErrorEventLog(ErrorRecord(Environment.UserName, errorOn, errorEvent, errorMessage));
        }

        /// <summary>
        /// Writes one error record to the user's own error log.
        /// </summary>
        public static bool WriteServerErrorLog(string userAccount, DateTime errorOn, string errorEvent, string errorMessage)
        {
            return LogWrite.WriteErrorLog.ErrorEventServerLog(ErrorRecord(userAccount, errorOn, errorEvent, errorMessage), userAccount);
        }

        private static string ErrorRecord(string userAccount, DateTime errorOn, string errorEvent, string errorMessage)
        {
            using (var obj = new LockErrorLogsDTO())
            {
                obj.UserAccount = userAccount;
                obj.UserDomain = Environment.UserDomainName;
                obj.ComputerName = Environment.MachineName;
                obj.ErrorOn = errorOn;
                obj.ErrorEvent = errorEvent;
                obj.ErrorMessage = errorMessage;
                obj.CreatedOn = DateTime.Now;
                obj.OperatingSystem = "Windows";
                return JsonConvert.SerializeObject(obj);
            }
        }
    }
}
