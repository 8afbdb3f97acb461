/*
 * Reads typed values in order from a received message buffer, moving the begin cursor past each
 * one. Widths are fixed at 1, 2, 4 or 8 bytes, and decoding goes to MsgPacketUtil, so byte order
 * follows MsgPacketUtil.IsBigEndian.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgPacket
{

    public List<byte> buffer;//协议数据体(包括协议号和数据内容)
    /// <summary>
    /// Offset of the next unread byte; GetRange throws if fewer bytes remain than a read needs.
    /// </summary>
    public int begin;
    public MsgPacket(List<byte> buffer) 
	{
		this.buffer = buffer;
        this.begin = 0;
    }
	public bool readBoolean() {
        byte[] bytes = buffer.GetRange(begin, 1).ToArray();
        begin += 1;
        return MsgPacketUtil.readBoolean(bytes);
    }
    public byte readByte() {
		byte[] bytes = buffer.GetRange(begin, 1).ToArray();
		begin += 1;
		return MsgPacketUtil.readByte(bytes);
	}
	public sbyte readSbyte() {
		byte[] bytes = buffer.GetRange(begin, 1).ToArray();
		begin += 1;
		return (sbyte)MsgPacketUtil.readByte(bytes);
	}
	public short readShort() {
		byte[] bytes = buffer.GetRange(begin, 2).ToArray();
		begin += 2;
		return MsgPacketUtil.readShort(bytes);
	}
	public ushort readUshort() {
		byte[] bytes = buffer.GetRange(begin, 2).ToArray();
		begin += 2;
		return MsgPacketUtil.readUShort(bytes);
	}
	public int readInt() {
		byte[] bytes = buffer.GetRange(begin, 4).ToArray();
		begin += 4;
		return MsgPacketUtil.readInt(bytes);
	}
	public uint readUint() {
		byte[] bytes = buffer.GetRange(begin, 4).ToArray();
		begin += 4;
		return MsgPacketUtil.readUint(bytes);
	}
	public long readLong() {
		byte[] bytes = buffer.GetRange(begin, 8).ToArray();
		begin += 8;
		return MsgPacketUtil.readLong(bytes);
	}
	public ulong readUlong() {
		byte[] bytes = buffer.GetRange(begin, 8).ToArray();
		begin += 8;
		return MsgPacketUtil.readULong(bytes);
	}
	public float readFloat() {
        byte[] bytes = buffer.GetRange(begin, 4).ToArray();
        begin += 4;
        return MsgPacketUtil.readFloat(bytes);        
    }
	/// <summary>
	/// A string is a 2-byte length followed by that many UTF-8 bytes, matching
	/// MsgPacketUtil.write(string).
	/// </summary>
	public string readString() {
		int size = 2;
		byte[] bytes = buffer.GetRange(begin, size).ToArray();
		begin += size;
		int strlen = MsgPacketUtil.readShort(bytes);
		bytes = buffer.GetRange(begin, strlen).ToArray();
		begin += strlen;
		return MsgPacketUtil.readString(bytes);
    }
	/// <summary>
	/// Skips a 4-byte field and a 1-byte field, then reads the name string.
	/// </summary>
	public string readRpcName() {
		readInt();
		readByte();
		return readString();
	}
}
