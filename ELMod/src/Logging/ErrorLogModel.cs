/*
 * Records an error with the account, host name, computer name and service tag, the time it
 * happened, the event and the message.
 */
using System;

namespace ELMod.Logging
{
    public class ErrorLogModel
    {
        public string UserAccount { get; set; }
        public string HostName { get; set; }
        public string ComputerName { get; set; }
        public string ServiceTag { get; set; }
        public DateTime ErrorOn { get; set; }
        public string EventDetails { get; set; }
        public string ErrorMessage { get; set; }
    }
}
