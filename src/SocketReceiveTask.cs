/*
 * Reads length-prefixed frames from a socket on a background thread and appends each frame body to
 * a shared queue under that queue's lock. Each frame is a 4-byte length, decoded with
 * MsgPacketUtil.readUint, followed by that many bytes; the length bytes are not queued. A receive
 * exception, a zero-byte read or an oversized length is reported through the DisconnectSocket
 * callback with isError true, and the loop stops. ClientControl passes in the queue and drains it.
 */
using System.Net.Sockets;
using System;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class SocketReceiveTask
{
    private Thread thread;
    private Socket sock;
    private List<List<byte>> queue;
    private int needReadBuffLen = 0;

    private bool running;
    /// <summary>
    /// 10 MiB, which is 10,485,760 bytes; a larger declared length ends the connection.
    /// </summary>
    private int maxRecvSize = 1024 * 1024 * 10;//最大接收数据包大小
    private OnDisconnectDelegate DisconnectSocket;
    public SocketReceiveTask(Socket sock, List<List<byte>> queue, OnDisconnectDelegate DisconnectSocket)
    {
        this.sock = sock;
        this.queue = queue;
        this.DisconnectSocket = DisconnectSocket;
        this.running = true;

        this.thread = new Thread(run);
        this.thread.IsBackground = true;

        this.thread.Start();
    }


    /// <summary>
    /// 关闭该任务
    /// </summary>
    public void close()
    {
        if (this.running)
        {
            this.running = false;
        }
        // The callback is cleared so nothing more is reported after close; the other methods check
        // it for null before calling it.
        DisconnectSocket = null;
        try
        {
            this.thread.Abort();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
        }

        this.thread = null;
    }
    /// <summary>
    /// 读取数据包头信息
    /// </summary>
    /// <returns>成功或失败</returns>
    private bool ReadHead()
    {
        int headLen = 4;
        byte[] headBuffer = new byte[headLen];//读取消息长度
        try
        {
            int pos = 0;
            while (pos != headLen)
            {
                int n = sock.Receive(headBuffer, pos, headLen - pos, SocketFlags.None);
                // Receive returns 0 when the peer has closed the connection, so that case is
                // turned into an error.
                if (n == 0)
                {
                    throw new Exception("Connection closed by remote host");
                }
                pos += n;
            }
            uint bodyLen = MsgPacketUtil.readUint(headBuffer);
            needReadBuffLen = (int)bodyLen;
            if (needReadBuffLen > maxRecvSize)
            {
                if (this.DisconnectSocket != null)
                {
                    this.DisconnectSocket("Socket packet too long (head packet)! head needReadBuffLen = " + needReadBuffLen, true);
                }
                return false;
            }
        }
        catch (Exception ex)
        {
            if (this.DisconnectSocket != null)
            {
                this.DisconnectSocket("Socket error by receive head packet! " + ex.ToString(), true);
            }
            running = false;
            return false;
        }
        return true;
    }

    public void run()
    {
        while (running)
        {
            // While the socket is not connected, the loop only sleeps, which lets the task be
            // created before Connect.
            if (sock.Connected)
            {
                if (ReadHead())
                {
                    int buflen = needReadBuffLen;
                    byte[] buffer = new byte[buflen];
                    try
                    {
                        int pos = 0;
                        while (pos != buflen)
                        {
                            // Checked between reads so that close can stop a body read partway
                            // through.
                            if (!running)
                            {
                                break;
                            }
                            int n = sock.Receive(buffer, pos, buflen - pos, SocketFlags.None);
                            if (n == 0)
                            {
                                throw new Exception("Connection closed by remote host");
                            }
                            pos += n;
                        }
                        List<byte> list;
                        list = new List<byte>();
                        list.AddRange(buffer);


                        lock (queue)
                        {

                            queue.Add(list);
                        }
                    }
                    catch (Exception ex)
                    {

                        if (this.DisconnectSocket != null)
                        {
                            this.DisconnectSocket("Socket error by receive body packet! " + ex.ToString(), true);
                        }
                        running = false;
                        break;
                    }
                }
                else
                {
                    running = false;
                    break;
                }
            }
            Thread.Sleep(1);
        }
        // The loop ends only when running is false, so after an error the thread runs close on
        // itself.
        if (!running)
        {
            close();
        }
    }
}
