using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// 消息单元
/// </summary>
public class ScSubData {
	
    /// <summary>
    /// Incoming message base; subclasses override fill to read fields in the order they were
    /// written.
    /// </summary>
    public ScSubData() 
	{
		
    }	

    //反序列化
    public virtual void fill(MsgPacket mp) {

    }
}
