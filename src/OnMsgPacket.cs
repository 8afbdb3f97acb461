/// <summary>
/// ClientControl 收到服务器消息后的回调。
/// </summary>
public delegate void OnMsgPacket(ScBase msg);
