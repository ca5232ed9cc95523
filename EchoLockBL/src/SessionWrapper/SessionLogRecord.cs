/*
 * A plain data record of string and integer fields describing one session event: who the user is,
 * which computer, client and session, plus reason codes and time stamps kept as strings. It has no
 * behaviour of its own.
 */
using System;
using System.Security.Principal;
using EchoLockBL.Helper;
using EchoLockBL.Library;
using EchoLockBL.SysInfo;

namespace EchoLockBL.SessionWrapper
{
    class SessionLogRecord : IDisposable
    {
        public string ID { get; set; }
        public int EventTypeId { get; set; }
        public string EventTime { get; set; }
        public string UserAccount { get; set; }
        public string UserFullName { get; set; }
        public string UserDomain { get; set; }
        public string ComputerName { get; set; }
        public int ComputerSession { get; set; }
        public string ClientName { get; set; }
        public string ClientAddress { get; set; }
        public string SessionId { get; set; }
        public string CreatedOn { get; set; }
        public int ReasonId { get; set; }
        public string VersionId { get; set; }
        public int ReasonIdLog { get; set; }
        public string ReasonIdUpdatedOn { get; set; }
        public string LocalTimeZone { get; set; }
        public string OperatingSystem { get; set; }
        /// <summary>
        /// Dispose has no body, so the class holds no unmanaged resources and a using block around
        /// it releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
