/*
 * Holds the staging file, the landing file, the service name and the API path for a log push.
 */
namespace ELMod.Scheduler
{
    public class LogPushRequest
    {
        public string StagingFile { get; set; }
        public string LandingFile { get; set; }
        public string ServiceName { get; set; }
        public string ApiPath { get; set; }
        /// <summary>
        /// Password and Environment keep these default values unless the caller sets them.
        /// </summary>
        public string Password { get; set; } = "PASSWORD_PLACEHOLDER";
        public string Environment { get; set; } = "Live";
    }
}
