namespace ELBL.Directories
{
    /// <summary>
    /// The signed-in user and machine the service works for, and the files it keeps.
    /// </summary>
    public class FileInfo
    {
        public static string username = string.Empty;
        public static string serviceTag = string.Empty;
        public static string configErrStgFile = @"C:\SelneRio\ELP\ConfigErr_Stg.dat";
        public static string configErrLndFile = @"C:\SelneRio\ELP\ConfigErr_Lnd.dat";
        public static string elpExeConfig = @"C:\SelneRio\ELP\ExeConfig.json";
        public static string elpServiceTimerConfig = @"C:\SelneRio\ELP\ServiceTimerConfig.json";
        public static string elpAppsessionConfig = @"C:\SelneRio\ELP\AppSessionConfig.json";
    }
}
