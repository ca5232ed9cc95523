namespace ELBL.Helper
{
    //https://msdn.microsoft.com/en-us/library/windows/desktop/aa383829(v=vs.85).aspx
    //https://msdn.microsoft.com/en-us/library/aa383861(VS.85).aspx
    public enum WTS_CONNECTSTATE_CLASS
    {
        WTSActive, // User logged on to WinStation
        WTSConnected, // WinStation connected to client
        WTSConnectQuery, // In the process of connecting to client
        WTSShadow, // Shadowing another WinStation
        WTSDisconnected, // WinStation logged on without client
        WTSIdle, // Waiting for client to connect
        WTSListen, // WinStation is listening for connection
        WTSReset, // WinStation is being reset
        WTSDown, // WinStation is down due to an error
        WTSInit, // WinStation in initialization
    }
    //查询信息类型
    //传入该结构到WTSQuerySessionInformation函数，查询指定的会话信息数据
    //https://msdn.microsoft.com/en-us/library/aa383861(v=vs.85).aspx
    public enum WTS_INFO_CLASS
    {
        WTSInitialProgram,//终端服务器会话 终端服务器初始化程序的名称
        WTSApplicationName,//终端服务器会话 终端服务器应用程序名称
        WTSWorkingDirectory,//返回一个表示客户端的工作目录的字符串。 如果这个里面包含输入，终端服务器初始化程序开始启动的工作目录
        WTSOEMId,//返回一个 ANSI 字符串包含 OEM 的供应商和硬件系列
        WTSSessionId,//返回一个终端服务器会话 ID
        WTSUserName,//终端服务器会话 登录会话的用户名
        WTSWinStationName,//终端服务器会话 WinStation 名称
        WTSDomainName,//用户会话的环境域名
        WTSConnectState,//返回一个 WTS_CONNECTSTATE_CLASS 值来表示会话连接的状态
        WTSClientBuildNumber,//返回一个客户端上安装的特定版本支持结构体的 DWORD 值
        WTSClientName,//返回一个表示客户端的计算机名称的字符串
        WTSClientDirectory,//返回一个表示客户端的应用程序目录的字符串
        WTSClientProductId,//返回一个表示客户端的硬件产品 ID 的 DWORD 值验证
        WTSClientHardwareId,//返回一个表示客户端的硬件的 DWORD 值的标识符
        WTSClientAddress,//返回一个表示传出的客户端的网络地址的字符串
        WTSClientDisplay,//返回一个表示客户端的显示分辨率的 WTS_CLIENT_DISPLAY 结构。
        WTSClientProtocolType,//返回一个类型为 USHORT 的值，表示会话的协议类型
    }
}
