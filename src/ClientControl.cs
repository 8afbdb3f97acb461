/*
 * Runs the game's TCP connection to one server and moves messages between it and the handlers
 * registered for each protocol. Connect resets the queues and starts a SocketReceiveTask thread on
 * a blocking socket, plus a SocketSendTask thread in thread mode. Outgoing payloads go through
 * send, which frames them with MsgPacketUtil.packProtocol and appends them to sendQueue under a
 * lock. Incoming frames land in receiveQueue from the receive thread. FixedUpdate turns them into
 * ScBase messages in receiveList, and Update hands each one to the callback registered with
 * AddMsgCall. Worker threads report failure only through DisconnectSocket, which sets flags that
 * Update turns into a close call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// use .net socket connect
/// </summary>
public class ClientControl
{
    public ClientControl()
    {
        callMap = new Dictionary<int, OnMsgPacket>();
        receiveList = new List<ScBase>();
    }
    private static ClientControl instance = null;
    public static ClientControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClientControl();
            }
            return instance;
        }
    }
    public Socket socket = null;//当前socket   

    private bool isConnected = false;//该标记用来标记服务器是否连接成功
    /// <summary>
    /// Set by DisconnectSocket, possibly from a worker thread. Update reads it and calls close,
    /// passing isError to choose between error and normal shutdown.
    /// </summary>
    private bool isDisconnect = false;
    private bool isError = false;
    
    private List<List<byte>> receiveQueue = null;
    private List<List<byte>> sendQueue = null;
    private List<ScBase> receiveList = null;
    private SocketReceiveTask receiveTask;
    private SocketSendTask sendTask;
    private Dictionary<int, string> msgMap;//协议对应的Message类的名字。通过反射得到对应类
    private Dictionary<int, OnMsgPacket> callMap;
    /// <summary>
    /// Index of the first receiveList entry that DispatchMessage has not yet handed out, so a pass
    /// that stops on its time limit resumes there on the next Update.
    /// </summary>
    private int receiveIndex = 0;    
    public bool IsConnected
    {
        get { return isConnected; }
    }
    private string IP;
    private int port;
    /// <summary>
    /// Keeps one handler per protocol. It returns false and keeps the existing handler if one is
    /// already registered, returns false for a null handler, and returns true once the handler is
    /// added.
    /// </summary>
    public bool AddMsgCall(int protocol, OnMsgPacket handler)
    {
        if (callMap.ContainsKey(protocol))
        {
            return false;
        }
        else
        {
            if (handler == null)
            {
                callMap.Remove(protocol);
                return false;
            }
            else
            {

                callMap.Add(protocol, handler);
                return true;
            }
        }

    }

    /// <summary>
    /// Handed to the socket tasks as their disconnect callback, so it may run on a worker thread.
    /// It only records the request and leaves the real close to Update.
    /// </summary>
    private void DisconnectSocket(string msg, bool isError)
    {
        UnityEngine.Debug.Log("DisconnectSocket() " + msg);
        isDisconnect = true;
        this.isError = isError;
    }
    /// <summary>
    /// Time budget in milliseconds that DispatchMessage checks after each message.
    /// </summary>
    private readonly int MAX_MS = 20;
    /// <summary>
    /// When true, the SocketSendTask thread drains sendQueue; when false, FixedUpdate sends it
    /// through processSendQueue.
    /// </summary>
    private bool threadMode = true;
    private Stopwatch timer = new Stopwatch();


    //连接服务器
    public bool Connect(string IP, int port)
    {
        UnityEngine.Debug.Log("Start connect to" + IP + ", port:" + port);
        this.IP = IP;
        this.port = port;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //没有网络
            return false;
        }
        if (msgMap == null)
        {
            msgMap = Commands.Instance.commandMap;
        }
        if (receiveQueue == null)
        {
            receiveQueue = new List<List<byte>>();
        }
        else
        {
            receiveQueue.Clear();
        }
        if (sendQueue == null)
        {
            sendQueue = new List<List<byte>>();
        }
        else
        {
            sendQueue.Clear();
        }
        // Tasks from a previous connection are stopped before new ones are built on the new
        // socket.
        if (receiveTask != null)
        {
            receiveTask.close();
        }
        if (sendTask != null)
        {
            sendTask.close();
        }
        receiveIndex = 0;
        receiveList.Clear();

        string tmp = this.IP;

        // GetSocket writes the host to connect to into tmp, and that value, not IP, is what
        // socket.Connect uses below.
        socket = IPv6Util.GetSocket(IP, port.ToString(),out tmp);
        socket.Blocking = true;
        // The receive thread starts before the socket is connected; its loop only sleeps until
        // socket.Connected becomes true.
        receiveTask = new SocketReceiveTask(socket, receiveQueue, DisconnectSocket);

        if (threadMode)
        {
            sendTask = new SocketSendTask(socket, sendQueue, DisconnectSocket);
        }

        try
        {

            // isConnected is raised before the blocking Connect call and lowered again if it
            // throws, so a failed attempt returns false and shows the failure dialog.
            isConnected = true;
            UnityEngine.Debug.Log("Connecting to"+tmp+", port:" + port);
            socket.Connect(tmp, port);

            UnityEngine.Debug.Log("connect sucess");
        }
        catch (Exception e)
        {
            isConnected = false;
            UnityEngine.Debug.Log("connect fail exception:" + e.Message);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new string[] { "连接服务器失败。", "connectFail"});
        }
        return IsConnected;

    }
    /// <summary>
    /// 使用普通模式关闭socket连接
    /// </summary>
    public void close()
    {
        close(false);

    }
    /// <summary>
    /// 关闭socket连接
    /// </summary>
    public void close(bool isError)
    {
        UnityEngine.Debug.Log("Socket close() 是否错误断开:" + isError);

        // Clearing the pending flag first keeps Update from calling close again on the next frame.
        isDisconnect = false;
        // Only an open connection is torn down; calling close while not connected just logs.
        if (isConnected)
        {
            isConnected = false;
            NetworkUpdater.Instance.GameServerConnected = false;
            NetworkUpdater.Instance.ResetHeartBeat();
            if (receiveTask != null)
            {
                receiveTask.close();
                receiveTask = null;
            }
            if (sendTask != null)
            {
                sendTask.close();
                sendTask = null;
            }
            if (!isError)
            {
                //如果不是错误方式退出则发送退出连接请求通知服务器关闭该连接
                try
                {
                    socket.Shutdown(SocketShutdown.Both);

                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("sock.Shutdown(Both):" + e.ToString());
                }
            }
            // Failures here are only logged, and socket is set to null either way.
            try
            {
                socket.Disconnect(false);
                socket.Close();
            }
            catch (Exception e2)
            {
                UnityEngine.Debug.Log("sock.Disconnect(false):" + e2.ToString());
            }
            socket = null;          
            if(isError)
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new string[] { "服务器连接已断开，请重新连接。", "connectError" });
            
            
        }
        UnityEngine.Debug.Log("Socket close isConnected:" + isConnected);
    }



    /// <summary>
    /// 发送协议。
    /// </summary>
    /// <param name="protocol">协议号</param>
    public void send(ushort protocol, List<byte> buffer)
    {
        //检查
        if (IsConnected == false)
        {
            // 错误信息：发送的时候网络还未连接，请先进行网络连接
            string Msg = "未连接服务器，发送消息失败!";
            UnityEngine.Debug.LogError(Msg);
            return;
        }



        // packProtocol puts a 4-byte length, the protocol number and a version byte in front of
        // the payload before it is queued.
        sendBuff(MsgPacketUtil.packProtocol(buffer, protocol));

    }


    /// <summary>
    /// 通过协议处理类来发送数据
    /// </summary>
    /// <param name="buffer">Buffer.</param>
    private void sendBuff(List<byte> buffer)
    {
        // sendQueue is the same list handed to SocketSendTask, so additions are made under its
        // lock.
        lock (sendQueue)
        {

            sendQueue.Add(buffer);
        }


    }

    public void FixedUpdate()
    {
        //线程模式由发送线程自己发送数据
        if (IsConnected && socket.Connected)
        {
            if (!threadMode)
            {
                processSendQueue();
            }
            processReceiveQueue();
        }
    }

    /// <summary>
    /// A close requested by a worker thread runs here first; it clears isConnected, so no message
    /// is dispatched on that connection afterwards.
    /// </summary>
    public void Update()
    {
        if (isDisconnect)
        {
            close(isError);
        }
        if (IsConnected && socket.Connected)
        {
            DispatchMessage();
        }

    }

    /// <summary>
    /// 逻辑处理（跨平台，不能在子线程中直接处理socket数据）
    /// </summary>
    private void processSendQueue()
    {
        int sendCount = sendQueue.Count;
        if (sendCount > 0)
        {
            // Each buffer is sent in full, looping because Socket.Send may accept fewer bytes than
            // asked. On the first failure the remaining buffers are abandoned and the whole queue
            // is still cleared.
            for (int i = 0; i < sendCount; i++)
            {
                List<byte> buffer = sendQueue[i];
                try
                {
                    byte[] bytes = buffer.ToArray();
                    int pos = 0;
                    while (pos < buffer.Count)
                    {
                        int p = socket.Send(bytes, pos, buffer.Count - pos, SocketFlags.None);
                        pos += p;
                    }
                }
                catch (Exception e)
                {
                    DisconnectSocket("Sending socket data error: " + e.Message, true);
                    break;
                }
            }
            sendQueue.Clear();
        }
    }
    private void processReceiveQueue()
    {
        if (!IsConnected)
        {
            return;
        }
        List<byte>[] bufferList;
        // Copying and clearing under the lock keeps the receive thread waiting only for the copy,
        // not for the parsing below.
        lock (receiveQueue)
        {
            bufferList = receiveQueue.ToArray();
            receiveQueue.Clear();
        }
        int recvCount = bufferList.Length;
        if (recvCount > 0)
        {
            for (int i = 0; i < recvCount; i++)
            {
                List<byte> buffer = bufferList[i];

                MsgPacket mp = new MsgPacket(buffer);

                //协议号
                int protocol = mp.readUshort();
                // The byte after the protocol number is read and not used, so fill starts at
                // offset 3, at the message body.
                byte idlabel = mp.readByte();
                ScBase message;
                // Known protocols are built from their class name by reflection, which needs a
                // parameterless constructor. Unknown ones become a plain ScBase that carries only
                // the protocol number.
                if (msgMap.ContainsKey(protocol))
                {
                    string className = msgMap[protocol];
                    Type msgType = Type.GetType(className);
                    message = (ScBase)msgType.Assembly.CreateInstance(className);

                }
                else
                {
                    message = new ScBase(protocol);
                }
                message.fill(mp);
                receiveList.Add(message);
            }
        }

    }

    private void DispatchMessage()
    {
        int count = receiveList.Count;
        if (count > 0)
        {
            timer.Reset();
            timer.Start();
            // Entries are set to null as they are taken. When the last one is reached, the list is
            // cleared and the index reset. Otherwise the loop stops once the stopwatch reads
            // MAX_MS or more, and the next call resumes from receiveIndex.
            for (int i = receiveIndex; i < count; i++)
            {
                ScBase message = receiveList[i];
                receiveList[i] = null;
                receiveIndex++;
                // Messages with no registered handler are dropped.
                if (callMap.ContainsKey(message.protocol))
                {
                    OnMsgPacket callBack = callMap[message.protocol];
                    callBack(message);
                }
                timer.Stop();
                if (receiveIndex == count)
                {
                    receiveIndex = 0;
                    receiveList.Clear();

                }
                else if (timer.ElapsedMilliseconds >= MAX_MS)
                {
                    break;
                }
            }

        }
    }

}
