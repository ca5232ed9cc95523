/*
 * Records an error with the account, host and service tag where it happened, the time, the event
 * details and the message.
 */
using System;

namespace ELMod.DTOGeoLocation
{
    public class DTOGLErrorInfo
    {
        public string UserAccount { get; set; }
        public string HostName { get; set; }
        public string ServiceTag { get; set; }
        public DateTime ErrorOn { get; set; }
        public string EventDetails { get; set; }
        public string ErrorMessage { get; set; }
    }
}
