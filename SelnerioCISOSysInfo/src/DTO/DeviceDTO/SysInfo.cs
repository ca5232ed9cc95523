using System.Collections.Generic;

namespace Selnerio.CISO.SysInfo.DTO.DeviceDTO
{
    /// <summary>
    /// One management object: ID names its class (1 operating system, 2 computer system,
    /// 3 processor, 5 memory module, 9 BIOS, 10 network adapter), Results its properties.
    /// </summary>
    public class SysInfo
    {
        public int ID { get; set; }
        public Dictionary<string, object> Results { get; set; }
    }

    /// <summary>
    /// One network interface as the machine reports it.
    /// </summary>
    public class PCNetworkInterfaceInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string NetworkInterfaceType { get; set; }
        public string OperationalStatus { get; set; }
        public string PCIPaddress { get; set; }
    }

    /// <summary>
    /// One network connection with its connectivity; IsConnected and IsConnectedToInternet hold
    /// "True" or "False".
    /// </summary>
    public class PcNetworkInfo
    {
        public string NIID { get; set; }
        public string NIDescription { get; set; }
        public string NINetworkInterfaceType { get; set; }
        public string NIOperationalStatus { get; set; }
        public string NIPCIPaddress { get; set; }
        public string Description { get; set; }
        public string ConnectedTime { get; set; }
        public string CreatedTime { get; set; }
        public string ConnectionName { get; set; }
        public string Connectivity { get; set; }
        public string DomaintypeInfo { get; set; }
        public string IsConnected { get; set; }
        public string IsConnectedToInternet { get; set; }
    }
}
