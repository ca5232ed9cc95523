/*
 * Holds the update URL and file lists, filled in by ReconfigResponseModel.UpdateResponse.
 */
using System.Collections.Generic;

namespace ELMod.Updater
{
    public class UpdateResponseModel
    {
        public List<UpdateUrl> updateURL { get; set; }
        public List<UpdateFileInfo> updateFileInfo { get; set; }   
    }
}
