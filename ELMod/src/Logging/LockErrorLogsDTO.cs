/*
 * Holds one error log record with the user, domain, computer and operating system, when the error
 * happened and when the record was created.
 */
using System;

namespace ELMod.Logging
{
    public class LockErrorLogsDTO : IDisposable
    {
        public string UserAccount { get; set; }
        public string UserDomain { get; set; }
        public string ComputerName { get; set; }
        public DateTime ErrorOn { get; set; }
        public string ErrorEvent { get; set; }
        public string ErrorMessage { get; set; }
        public DateTime CreatedOn { get; set; }
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Holds nothing to release and only suppresses finalization, so a using block is allowed
        /// around it.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        
    }
}
