/*
 * Generic server message keeping its protocol number and the reader it was filled from.
 */
using UnityEngine;
using System.Net.Sockets;

public class ScBase:ScSubData {
    public int protocol;
    private MsgPacket buffer;
	public ScBase(int protocol) 
	{
		this.protocol = protocol;
    }
    public override void fill(MsgPacket mp)
	{
        buffer = mp;
	}
}
