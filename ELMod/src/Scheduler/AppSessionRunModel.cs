/*
 * Describes one app run keyed by ID, with flags for logon, lock and unlock.
 */
namespace ELMod.Scheduler
{
    public class AppSessionRunModel
    {
        public int ID { get; set; }
        public string ProcessName { get; set; }
        public string AppName { get; set; }
        public string Parm { get; set; }
        public bool IsAdmin { get; set; }
        public string AppPath { get; set; }
        /// <summary>
        /// Each of these flags can be set on its own, so one entry can match several events.
        /// </summary>
        public bool IsLogon { get; set; }  
        public bool IsLock { get; set; }  
        public bool IsUnlock { get; set; }  
    }
}
