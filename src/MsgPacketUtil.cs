/*
 * Converts values to and from the byte layout of the socket protocol and builds outgoing frames.
 * The write overloads append to a List<byte>, and the read methods decode a byte array. Integers
 * use the byte order chosen by the static IsBigEndian flag. Strings are a length-prefixed UTF-8
 * block, and floats go through BitConverter. packProtocol puts the header that SocketReceiveTask
 * and ClientControl read in front of a message body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
public class MsgPacketUtil {
    /// <summary>
    /// Shared by every integer read and write, so changing it affects both directions for all
    /// integer types.
    /// </summary>
    public static bool IsBigEndian = true;
    /// <summary>
    /// 对数据的序列化
    /// </summary>
    public static void write(List<byte> buffer, bool val) {
        byte[] bs = new byte[1];
        if (val)
            bs[0] = 1;
        else
            bs[0] = 0;
        buffer.AddRange(bs);
    }
    public static void write(List<byte> buffer, byte val) {
        byte[] bs = new byte[1];
        bs[0] = (byte)(val & 0xff);
        buffer.AddRange(bs);
    }
    public static void write(List<byte> buffer, sbyte val) {
        byte[] bs = new byte[1];
        bs[0] = (byte)(val & 0xff);
        buffer.AddRange(bs);
    }
	public static void write(List<byte> buffer, short val) {
		int size = 2;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			// Big-endian fills from the last byte backward, taking the low 8 bits each time, so
			// 0x1234 becomes 12 34; little-endian gives 34 12.
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }
	public static void write(List<byte> buffer, ushort val) {
		int size = 2;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }
	public static void write(List<byte> buffer, int val) {
		int size = 4;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }
	public static void write(List<byte> buffer, uint val) {
		int size = 4;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }	
    public static void write(List<byte> buffer, long val) {
		int size = 8;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }
	public static void write(List<byte> buffer, ulong val) {
		int size = 8;
        byte[] bs = new byte[size];
		if (IsBigEndian) {
			for (int i = size - 1; i >= 0; i--) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		} else {
			for (int i = 0; i < size; i++) {
				bs[i] = (byte)(val & 0xff);
				val >>= 8;
			}
		}
		buffer.AddRange(bs);
    }
    
	public static void write(List<byte> buffer, float val) {
        // BitConverter uses the machine's byte order, and IsBigEndian is not applied here or in
        // readFloat.
        byte[] bs = BitConverter.GetBytes(val);
        buffer.AddRange(bs);
    }	
	public static void write(List<byte> buffer, string val) {
		if (val == null) {
			val = string.Empty;
		}
        byte[] bs = Encoding.UTF8.GetBytes(val);
        // The byte count, not the character count, is written as a 2-byte short before the bytes.
        short len = (short)(bs.Length & 0xffff);
		write(buffer, len);
        buffer.AddRange(bs);
    }

	
	
	
	
	/// <summary>
	/// 对数据的反序列 
	/// </summary>
	public static bool readBoolean(byte[] bytes) {
		return (bytes[0] & 0x01) == 1;
	}
	public static byte readByte(byte[] bytes) {
		return (byte)(bytes[0] & 0xff);
	}
	public static sbyte readSByte(byte[] bytes) {
		return (sbyte)(bytes[0] & 0xff);
	}
	public static short readShort(byte[] bytes) {
		short val = 0;
		int size = 2;
		if (IsBigEndian) {
			// Each step shifts the value left and ORs in the next byte, so big-endian bytes 01 02
			// give 258.
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= (short)(bytes[i] & 0xff);
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= (short)(bytes[i] & 0xff);
			}
		}

		return val;
	}
	public static ushort readUShort(byte[] bytes) {
		ushort val = 0;
		int size = 2;
		if (IsBigEndian) {
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= (ushort)(bytes[i] & 0xff);
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= (ushort)(bytes[i] & 0xff);
			}
		}
		return val;
	}
	public static int readInt(byte[] bytes) {
		int val = 0;
		int size = 4;
		// Example: bytes 00 00 01 02 give 258 big-endian; little-endian reads them from the end
		// and gives 0x02010000.
		if (IsBigEndian) {
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= bytes[i] & 0xff;
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= bytes[i] & 0xff;
			}
		}
		return val;
	}
	public static uint readUint(byte[] bytes) {
		uint val = 0;
		int size = 4;
		if (IsBigEndian) {
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= bytes[i] & 0xffU;
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= bytes[i] & 0xffU;
			}
		}
		return val;
	}
	public static long readLong(byte[] bytes) {
		long val = 0;
		int size = 8;
		if (IsBigEndian) {
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= bytes[i] & 0xff;
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= bytes[i] & 0xff;
			}
		}
		return val;
	}
	public static ulong readULong(byte[] bytes) {
		ulong val = 0;
		int size = 8;
		if (IsBigEndian) {
			for (int i = 0; i < size; i++) {
				val <<= 8;
				val |= (ulong)(bytes[i] & 0xff);
			}
		} else {
			for (int i = size - 1; i >= 0; i--) {
				val <<= 8;
				val |= (ulong)(bytes[i] & 0xff);
			}
		}
		return val;
	}
    public static float readFloat(byte[] bytes) {
        Single value = BitConverter.ToSingle(bytes, 0);
        return value;
    }
	public static string readString(byte[] bytes) {  
        return Encoding.UTF8.GetString(bytes);  
    }


	public static List<byte> packProtocol(List<byte> buffer, ushort protocol)
    {
		List<byte> buffer2 = new List<byte>();
		byte ver = 0; 

        // The length covers the 2-byte protocol, the 1-byte version and the body, but not the 4
        // length bytes themselves. A 5-byte body gives 8, and the whole frame is 12 bytes.
        int needLength = buffer.Count + 2 + 1;

		write(buffer2, needLength);
		write(buffer2, protocol);
		write(buffer2, ver);
        buffer2.AddRange(buffer);
		return buffer2;
	}
    public static string BytesToString(byte[] bytes)
    {
        return BytesToString(bytes, true);
    }
    public static string BytesToString(byte[] bytes, bool isHex)
    {
        string log = string.Empty;
        int len = bytes.Length;
        // Each byte is written as two hex digits, or in decimal, followed by a newline after every
        // eighth byte and a space otherwise.
        string format = isHex ? "{0:X2}" : "{0}";
        for (int i = 0; i < len; i++)
        {
            log += string.Format(format, bytes[i]);
            if (i % 8 == 7)
            {
                log += "\n";
            }
            else
            {
                log += " ";
            }

        }
        return log;
    }

}
