/*
 * Holds one reconfiguration payload: user settings, run schedules, key exemptions, update URLs and
 * files, service timers and session runs, each as an array or list. UpdateResponse builds a view
 * of only the two update lists.
 */
using ELMod.LongKeyPress;
using ELMod.Updater;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ELMod.Scheduler
{
    public class ReconfigResponseModel
    {
        public UserConfigModel[] UserConfig { get; set; }
        public AppRunConfiguration[] RunConfigurations { get; set; }
        public KeyExemptionModel[] KeyExemptions { get; set; }
        public List<UpdateUrl> UpdateURL { get; set; }
        public List<UpdateFileInfo> UpdateFileInfo { get; set; }
        public ServiceTimerModel[] ServiceTimers { get; set; }
        public AppSessionRunModel[] AppSessionRuns { get; set; }


        /// <summary>
        /// Each get returns a new UpdateResponseModel that holds the same list references, so
        /// changing a list through it also changes this object's list, while setting a property on
        /// the returned object does not.
        /// </summary>
        public UpdateResponseModel UpdateResponse
        {
            get
            {
                return new UpdateResponseModel
                {
                    updateFileInfo = UpdateFileInfo,
                    updateURL = UpdateURL,
                };
            }
        }
    }
}
