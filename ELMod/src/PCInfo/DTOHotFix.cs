/*
 * Holds one hotfix ID with its install date and an error text.
 */
using System;

namespace ELMod.PCInfo
{
    public class DTOHotFix
    {
        public string HotFixID { get; set; }
        public DateTime InstalledOn { get; set; }
        public string ErrorInfo { get; set; }

    }
}
