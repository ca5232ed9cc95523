/*
 * One result row keyed by MPropID, carrying a StatusID, CProperty, an output string and an error
 * message.
 */
namespace ELMod.CisoApp
{
    public class MObjectOutputModel
    {
        public int MPropID { get; set; }
        public int StatusID { get; set; }
        public string CProperty { get; set; }
        public string Output { get; set; }
        public string ErrorMsg { get; set; }
    }
}
