/// <summary>
/// 收发线程出错时通知 ClientControl 断开连接。
/// </summary>
public delegate void OnDisconnectDelegate(string msg, bool isError);
