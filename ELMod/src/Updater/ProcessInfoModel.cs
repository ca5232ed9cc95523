/*
 * Records a process ID, how many times it ran and when it was triggered.
 */
using System;

namespace ELMod.Updater
{
    public class ProcessInfoModel
    {
        public int ProcessId { get; set; }
        public int ExecutionCount { get; set; }
        public DateTime TriggeredAt { get; set; }
    }
}
