/*
 * Gives the result of one update by UpdateId: an overall status, per-file results and the
 * exceptions raised.
 */
using System.Collections.Generic;

namespace ELMod.Updater
{
    public class UpdateUrlStatus
    {
        public int UpdateId { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// These lists are not created here, so they stay null until they are assigned.
        /// </summary>
        public List<UpdateFileStatus> FileUpdateStatuses { get; set; }
        public List<UpdateExceptionStatus> ExceptionStatuses { get; set; }
    }
}
