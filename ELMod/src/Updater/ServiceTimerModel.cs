/*
 * Defines one timed service event: its interval, its reset flag, its lock and unlock triggers and
 * its run counts.
 */
namespace ELMod.Updater
{
    public class ServiceTimerModel
    {
        public int ID { get; set; }
        public string EventName { get; set; }
        public double TimeIntervalSec { get; set; }
        public bool IsReset { get; set; }
        public bool IsLockTrigger { get; set; }
        public bool IsUnLockTrigger { get; set; }
        /// <summary>
        /// These counts are bytes, so each one holds only values from 0 to 255.
        /// </summary>
        public byte TriggerCount { get; set; }
        public byte CurrentCount { get; set; }
        public bool IsActive { get; set; }
    }
}
