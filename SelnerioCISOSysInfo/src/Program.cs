using System;
using System.Collections.Generic;
using CISOBL.DTO;
using Newtonsoft.Json;
using Selnerio.CISO.SysInfo.DB;
using Selnerio.CISO.SysInfo.DTO;
using Selnerio.CISO.SysInfo.DTO.DeviceDTO;
using Selnerio.CISO.SysInfo.Helper;

namespace Selnerio.CISO.SysInfo
{
    /// <summary>
    /// One pass of the CISO agent: the user's configuration, the device inventory, a ping, a speed
    /// test and the event log, each sent to the CISO server; a failed step is reported there.
    /// </summary>
    class Program
    {
        static void Main()
        {
            UserConfigurationModel config = ApiCall.GetUserConfig(Environment.UserName);
            CisoUserConfig cisoConfig = ApiCall.CISOUserConfigInfo();
            if (config == null)
            {
                Report("CisoApp_GetUserConfig", "No configuration for " + Environment.UserName + " " + cisoConfig.ErrorMsg);
                return;
            }
            Step("CisoApp_DeviceData", () => Report("CisoApp_DeviceData", ApiCall.UpdateUserDeviceData(ApiCall.DatatoDTOConversion(
                PCInfo.GetSysInfo(), PCInfo.GetNetworkInterfaces(), new List<PcNetworkInfo>(), DateTime.Now)) ? null : "Device data not stored"));
            Step("CisoApp_Ping", () => ApiCall.UpdateUserPingResponse(new UserPingResponseModel
            {
                UserAccount = Environment.UserName,
                SystemName = Environment.MachineName,
                PingURL = config.PingURL,
                PingResponseTime = (int)ApiCall.PingTest(config.PingURL).TotalMilliseconds,
                PingResult = "Success",
                PingCheckTime = DateTime.UtcNow
            }));
            Step("CisoApp_SpeedTest", () =>
            {
                SysInfoDTO.InternetSpeedInfoDTO speed = ApiCall.ManualInternetSpeedTest(config);
                ApiCall.UpdateInternetSpeedData(speed);
                ApiCall.CisoSpeedTestResultUpdate(JsonConvert.DeserializeObject<SpeedTestResult>(JsonConvert.SerializeObject(speed)));
            });
            Step("CisoApp_EventLogs", () => Console.WriteLine(ApiCall.UploadEventLogs(PCInfo.GetEventLogs(100), DateTime.UtcNow.Ticks)));
        }

        private static void Step(string name, Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                Report(name, ErrorLogInfo.ErrorLogDetails(ex));
            }
        }

        private static void Report(string name, string error)
        {
            if (error == null)
                return;
            ErrorLogInfo.WriteErrorLogEL(name, error);
            ApiCall.ErrorLog(new SysInfoDTO.ErrorLogs { EventDetails = name, ErrorMessage = error, ErrorOn = DateTime.UtcNow });
        }
    }
}
