/*
 * Logs the outcome of one update on a machine: the account, host and service tag, a success flag,
 * remarks, an error text and the time.
 */
using System;

namespace ELMod.Updater
{
    public class UpdateStatusLog
    {
        public int UpdateID { get; set; }
        public string UserAccount { get; set; }
        public string HostName { get; set; }
        public string ServiceTag { get; set; }
        public bool IsUpdate { get; set; }
        public string Remarks { get; set; }
        public string ErrorMessage { get; set; }
        public DateTime UpdatedOn { get; set; }
    }
}
