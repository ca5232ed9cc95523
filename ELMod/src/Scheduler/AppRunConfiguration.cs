/*
 * Describes one scheduled app run: the process and app names, path and parameters, interval and
 * occurrence count, kill minutes, and flags for admin, UI visibility and system.
 */
namespace ELMod.Scheduler
{
    /// <summary>
    /// The integer timing fields have no default value, so they start at zero unless set.
    /// </summary>
    public class AppRunConfiguration
    {
        public string ProcessName { get; set; }
        public string AppName { get; set; }
        public int TimeInterval { get; set; }
        public int Occurrence { get; set; }
        public string Parm { get; set; }
        public bool IsAdmin { get; set; }
        public string AppPath { get; set; }
        public int KillMin { get; set; }
        public bool IsUIVisible { get; set; }
        public bool IsSystem { get; set; }
    }
}
