/*
 * Records the target, the action and the exception text of a failed update step.
 */
using System;

namespace ELMod.Updater
{
    public class UpdateExceptionStatus
    {
        public string Target { get; set; }
        public string Action { get; set; }
        public string Exception { get; set; }

    }
}
