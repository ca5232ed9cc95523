/*
 * Reports whether the update of one file, given by FileId, succeeded.
 */
namespace ELMod.Updater
{
    public class UpdateFileStatus
    {
        public int FileId { get; set; }
        public bool IsSuccess { get; set; }
        
    }
}
