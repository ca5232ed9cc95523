using Selnerio.CISO.SysInfo.DB;
using Selnerio.CISO.SysInfo.DTO;

namespace CISOBL.DTO
{
    /// <summary>
    /// The user's configuration as the CISO routes name it, with the failure text of its read.
    /// </summary>
    public class CisoUserConfig : UserConfigurationModel
    {
        public string ErrorMsg { get; set; }
    }

    /// <summary>
    /// A speed test result as the CISO routes name it.
    /// </summary>
    class SpeedTestResult : SysInfoDTO.InternetSpeedInfoDTO
    {
    }
}
