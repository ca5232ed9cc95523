/*
 * Wraps a list of UpdateUrlStatus results for an update.
 */
using ELMod.Updater;
using System.Collections.Generic;

namespace ELMod.Scheduler
{
    public class AppUpdateResponse
    {
        public List<UpdateUrlStatus> UpdateUrlStatuses { get; set; }
    }
}
