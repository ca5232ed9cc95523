/*
 * Provides the Windows service entry point, an error-log writer, and a plain record of application
 * trigger data. Main hands control to the service runtime and logs any exception that escapes it.
 * The log writer tags each error record with the user, the host, the UTC time and the BIOS serial
 * number.
 */
using OtherSvcEL;
using System;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Timers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using ELBL;

namespace OtherSvcEL
{
    class Logs
    {
        internal static void ErrorLogWrite(string Eventdetails, string ErrMsg, string FilePath)
        {
            // Any exception raised while building or writing the entry is swallowed, so logging
            // never throws to its caller.
            try
            {
                // Uses the NT user name of the current session first, then a second lookup; if
                // both come back empty, the record names the account "System".
                string userAccount = userInfo.GetNtUserName((int)userInfo.GetSessionId());
                if (string.IsNullOrEmpty(userAccount))
                {
                    userAccount = Helper.MngObject.GetUsernamefromMngObject();
                }
                
                ELBL.Logging.Logger.WriteLog(new ELMod.Logging.ErrorLogModel
                {
                    ErrorMessage = ErrMsg,
                    ErrorOn = System.DateTime.UtcNow,
                    EventDetails = Eventdetails,
                    HostName = System.Environment.MachineName,
                    UserAccount = (string.IsNullOrEmpty(userAccount)) ? "System" : userAccount,
                    ServiceTag = Helper.MngObject.GetBiosSNo()
                }, FilePath, Helper.LogPusher.LogKey);
            }
            catch (System.Exception ex)
            {
            }
        }
    }

    class AppTriggerInfo
    {
        /// <summary>
        /// just Name of the application 
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Number of times the application triggered. 
        /// </summary>
        public int TriggerCount { get; set; }

        /// <summary>
        /// Timer string of the application triggered
        /// </summary>
        public string TriggerAt { get; set; }

        /// <summary>
        /// App Triggered date time 
        /// </summary>
        public DateTime TriggerOn { get; set; }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            try
            {
                // Blocks until the service stops.
                System.ServiceProcess.ServiceBase.Run(new OtherSvcEL());
            }
            catch (System.Exception ex)
            {
                // Stamps local time here, unlike the UTC time that ErrorLogWrite records.
                ELBL.Logs.LogTest("Main: " + ELBL.Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
            }
        }
    }
}
