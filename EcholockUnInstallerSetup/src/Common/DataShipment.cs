using EchoLockBL.Database;
using EchoLockBL.ErrorLog;
using EchoLockBL.LogWrite;
using EchoLockBL.SysInfo;
using Newtonsoft.Json;
using SelneRio.ServerApi.Model;
using System;

namespace EcholockUnInstallerSetup.Common
{
    /// <summary>
    /// Records the uninstaller's errors and events in EchoLock's queues and ships them to the
    /// EchoLock server.
    /// </summary>
    class DataShipment
    {
        internal static void WriteDBErrorLog(DateTime errorOn, string errorEvent, string errorMessage)
        {
            ManageErrorLog.WriteErrorLog(errorOn, errorEvent, errorMessage);
        }

        internal static void SendLog(int eventTypeId)
        {
            WriteEventLogs.SessionLogs(JsonConvert.SerializeObject(new LockEventsDTO
            {
                EventTypeId = eventTypeId,
                EventTime = DateTime.UtcNow,
                UserAccount = Environment.UserName,
                UserDomain = SysInformation.GetDomainName(),
                ComputerName = SysInformation.GetSystemName(),
                SessionId = SysInformation.GetAppSessionID(),
                VersionId = SysInformation.GetAppVersionID(),
                LocalTimeZone = GetSysTime.GetLocalTimeZone(),
                CreatedOn = DateTime.Now,
                OperatingSystem = "Windows"
            }));
        }

        internal static void DBMovement()
        {
            CompanyToken token = DBConnection.GetActiveToken();
            if (token == null)
                return;
            DBConnection.EventLogtoDB(true, token.AccessToken);
            DBConnection.ErrLogtoDB(token.AccessToken);
        }

        internal static string ErrorInfo(Exception ex)
        {
            return WriteErrorLog.ErrorInfoLoop(ex);
        }
    }
}
