using System.Net;
using System.Net.Sockets;

/// <summary>
/// 根据服务器地址创建 IPv4 或 IPv6 的 socket（IPv6-only 网络下域名只解析出 IPv6 地址）。
/// </summary>
public class IPv6Util
{
    /// <summary>
    /// connectHost 返回解析后用于 Connect 的地址。
    /// </summary>
    public static Socket GetSocket(string host, string port, out string connectHost)
    {
        AddressFamily family = AddressFamily.InterNetwork;
        connectHost = host;
        IPAddress[] addresses = Dns.GetHostAddresses(host);
        if (addresses.Length > 0)
        {
            family = addresses[0].AddressFamily;
            connectHost = addresses[0].ToString();
        }
        return new Socket(family, SocketType.Stream, ProtocolType.Tcp);
    }
}
