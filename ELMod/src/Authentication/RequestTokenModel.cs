/*
 * Names a service by both its name and its string ID.
 */
namespace ELMod.Authentication
{
    public class RequestTokenModel
    {
        public string ServiceName { get; set; }
        public string ServiceID { get; set; }
    }
}
