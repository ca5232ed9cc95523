/*
 * One error-log record, which Log.WriteLog serializes to JSON and encrypts before appending it to
 * the log file.
 */
using System;

namespace ELPPasswordChange.DTO
{
    class ErrorLogModel
    {
        public string UserAccount { get; set; }
        public string HostName { get; set; }
        public string ComputerName { get; set; }
        public string ServiceTag { get; set; }
        /// <summary>
        /// Set from DateTime.UtcNow, not local time.
        /// </summary>
        public DateTime ErrorOn { get; set; }
        public string EventDetails { get; set; }
        public string ErrorMessage { get; set; }
    }
}
