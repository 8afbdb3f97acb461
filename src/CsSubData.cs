/*
 * Holds an outgoing message's serialized bytes; the base fill only starts a new empty buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// 消息单元
/// </summary>
public class CsSubData
{

    //保存该消息的缓存
    public List<byte> buffer;
    public CsSubData()
    {
    }

    //序列化
    public virtual void fill()
    {
        buffer = new List<byte>();

    }
}
