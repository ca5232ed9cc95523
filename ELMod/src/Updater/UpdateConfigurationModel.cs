/*
 * Groups one update URL with its file list and the temporary and backup folder paths the update
 * uses.
 */
using System.Collections.Generic;

namespace ELMod.Updater
{
    public class UpdateConfigurationModel
    {
        public UpdateUrl AppUpdateUrl { get; set; }
        public List<UpdateFileInfo> AppUpdateFiles { get; set; }
        public string TempPath { get; set; }
        public string BackupPath { get; set; }
    }
}
