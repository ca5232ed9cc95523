namespace ELMod.DM
{
    /// <summary>
    /// Where one ELP service is reached: its ServiceID for the identity token, its base URL and the
    /// path that answers a connection check.
    /// </summary>
    public class BaseURLInfo
    {
        public string ServiceID { get; set; }
        public string BaseURL { get; set; }
        public string EndPoint { get; set; }
    }
}
