/*
 * Base for outgoing messages. send skips protocol 0, calls the virtual fill to rebuild buffer,
 * then passes the protocol and buffer to ClientControl for framing and queuing.
 */
using UnityEngine;
using System.Net.Sockets;

public class CsBase:CsSubData {

    private ushort protocol;
    private bool isChild = true;
    public CsBase(ushort protocol) {
        this.protocol = protocol;
    }

    /// <summary>
    /// 发送消息 
    /// </summary>
    public void send() {
        if (protocol == 0)
        {
            return;
        }
        if (isChild)
        {
            fill();
        }
        

        //通过ClientControl发送协议
        ClientControl.Instance.send(protocol, buffer);


    }

}
