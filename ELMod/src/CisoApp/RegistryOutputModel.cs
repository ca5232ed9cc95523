/*
 * One result row for an AppID, holding a status, an output and an error text.
 */
namespace ELMod.CisoApp
{
    public class RegistryOutputModel
    {
        public int AppID { get; set; }
        public int StatusID { get; set; }
        public string Output { get; set; }
        public string ErrorMsg { get; set; }
    }

}
