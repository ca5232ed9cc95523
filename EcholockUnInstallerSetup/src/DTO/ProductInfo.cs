using System.Collections.Generic;

namespace EcholockUnInstallerSetup.DTO
{
    /// <summary>
    /// An installed product; ErrorMsg starting "Err: " marks a failed lookup, another text a
    /// product that is not installed.
    /// </summary>
    public class ProductInfo
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string ErrorMsg { get; set; }
    }

    public class ServiceInfoDTO
    {
        public string ErrorMsg { get; set; }
        public List<ServiceItemDTO> Result { get; set; }
    }

    public class ServiceItemDTO
    {
        public string ServiceName { get; set; }
        public bool IsInstalled { get; set; }
    }
}
