using ELBL.DB;
using ELCrypt;
using ELMod.DM;
using ELMod.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace ELBL.Logging
{
    public class Logger
    {
        private static ReaderWriterLock aLog = new ReaderWriterLock();

        /// <summary>
        /// Appends the record as one JSON line, encrypted with the key.
        /// </summary>
        public static bool WriteLog(ErrorLogModel logData, string fileName, string key)
        {
            try
            {
                aLog.AcquireWriterLock(int.MaxValue);
                File.AppendAllLines(fileName, new string[] { Crypto.Encrypt(JsonConvert.SerializeObject(logData), key) });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                aLog.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Posts one JSON record to the service with its identity token; true when the service
        /// answered true.
        /// </summary>
        public static bool SendLog(string json, string serviceName, string apiPath)
        {
            try
            {
                BaseURLInfo baseURL = ConInfo.GetBaseUrl(serviceName);
                string token = TokenInfo.GetIdentityToken(serviceName).Token;
                return HttpReq.PostAsyncToken<bool>(baseURL.BaseURL, apiPath, json, Encoding.UTF8, "application/json", token);
            }
            catch (Exception ex)
            {
                Logs.LogTest("SendLog: " + Logs.ErrorInfoLoop(ex) + " " + DateTime.Now);
                return false;
            }
        }
    }
}
