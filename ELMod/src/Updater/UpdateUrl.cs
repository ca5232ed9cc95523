/*
 * Describes one update by ID and version, with its link, the app to run, and exception, execute
 * and UAT flags.
 */
namespace ELMod.Updater
{
    public class UpdateUrl
    {
        public int UpdateID { get; set; }
        public string VersionID { get; set; }
        public string URLLink { get; set; }
        /// <summary>
        /// These flags start as false unless the payload sets them.
        /// </summary>
        public bool IsException { get; set; } = false;
        public bool IsExecute { get; set; } = false;
        public bool IsUAT { get; set; } = false;
        public string ExecuteApp { get; set; }

    }
}
