/*
 * Describes one file in an update: the source and destination paths, and whether to kill or run
 * the app and whether the file is local.
 */
namespace ELMod.Updater
{
    public class UpdateFileInfo
    {
        public int FileID { get; set; }
        /// <summary>
        /// Has the same name and type as UpdateUrl.UpdateID, while ReconfigResponseModel carries
        /// the two in separate lists.
        /// </summary>
        public int UpdateID { get; set; }
        public string SourcePath { get; set; }
        public string DestPath { get; set; }
        public bool IsAppKill { get; set; }
        public bool IsAppRun { get; set; }
        public bool IsLocalFile { get; set; }
    }
}
