/*
 * Holds system and VPN IP strings with two nullable flags, where null means unknown.
 */
namespace ELMod.NetworkInfoDTO
{
    public class IPAddressModel
    {
        public string SysIP { get; set; }
        public string VpnIP { get; set; }
        public bool? IsOffice { get; set; }
        public bool? IsConnected { get; set; }
    }
}
