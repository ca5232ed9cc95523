/*
 * Holds the service tag, host, account, operating system and run time of one machine.
 */
using System;

namespace ELMod.PCInfo
{
    public class UserHostModel
    {
        public string ServiceTag { get; set; }
        public string HostName { get; set; }
        public string UserAccount { get; set; }
        public DateTime RunAt { get; set; }
        public string OperatingSystem { get; set; }
    }
}
