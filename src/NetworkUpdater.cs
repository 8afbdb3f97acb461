/*
 * Acts as the client's network front end: a MonoBehaviour that registers server-message handlers
 * with ClientControl, drives ClientControl every frame, and wraps both a TCP session and a long
 * list of HTTP endpoints. The TCP flow has a fixed order: ConnectAndLoginGateServer sends a login
 * that the gate answers with the user id, star count and head icon, and the gate connection is
 * then closed; ConnectAndLoginGameerver then connects to the game server and logs in with that
 * stored user id. While GameServerConnected is true, Update sends a heartbeat every ten seconds,
 * and each game-server reply handler zeroes the count of unanswered heartbeats. Replies become
 * EventManager events or LocalDataMgr updates, and many requests show OperatingPanel until their
 * reply handler closes it. HTTP methods prefix a path with the account server base and pass
 * request fields as alternating name and value arguments, along with a caller-supplied callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Destroying the GameObject this component sits on closes the shared ClientControl connection (see
/// OnDestroy), so it has to live for as long as TCP traffic is needed. The static Instance exposes
/// it to the rest of the game.
/// </summary>
public class NetworkUpdater : MonoBehaviour
{
    #region field define
    /// <summary>
    /// Session token sent as the "session" field by the single/ and social/ requests. It is only
    /// read in this class, so it has to be assigned from outside before those requests are made.
    /// </summary>
    public string Session { set; get; }
    /// <summary>
    /// Base prefix for every HTTP request. Paths are appended with no separator added, so any slash
    /// between the base and a path such as "login/uid" must already be part of this value.
    /// </summary>
    string httpURL = CommonValue.AccountServerUrl;
    /// <summary>
    /// Gate server address, used only by DoConnectAndLoginGateServer. The game server address is
    /// not stored here; callers pass it to ConnectAndLoginGameerver.
    /// </summary>
    string gateServerIP = "203.0.113.10";
    int gateServerPort = 10000;

    /// <summary>
    /// Sent as the "appid" field on every HTTP request.
    /// </summary>
    string appID = "YOUR_APP_ID";
    /// <summary>
    /// Never sent on its own. It is prepended to one request field, and SecretInfo.ToMd5 of the
    /// joined string becomes the "sig" field on the account requests.
    /// </summary>
    string appKey = "YOUR_APP_KEY";

    /// <summary>
    /// Number of heartbeats sent since the last game-server reply. TcpReqHeartBeat increments it
    /// and ResetHeartBeat sets it back to zero, so three heartbeats with no reply in between leave
    /// it at 3.
    /// </summary>
    private int sendStack;
    /// <summary>
    /// Seconds left until the next heartbeat. It only counts down while GameServerConnected is
    /// true, so the first heartbeat goes out after ten seconds of connected time.
    /// </summary>
    private float pingTime = 10f;
    #endregion

    #region instancial property

    /// <summary>
    /// Assigned in Awake, so code that reads it before this component has woken gets null. If a
    /// second NetworkUpdater wakes, it replaces the first as Instance.
    /// </summary>
    public static NetworkUpdater Instance { private set; get; }
    #endregion
    // init
    private void Awake()
    {
        // Set before the handler registrations so that Instance is valid once Awake returns.
        Instance = this;
        // Each numeric id is paired with the OnS2C handler that has the same number. ClientControl
        // passes the handler a ScBase, and each handler checks the concrete type itself before
        // using it.
        ClientControl.Instance.AddMsgCall(10002, OnS2C10002);
        ClientControl.Instance.AddMsgCall(10010, OnS2C10010);
        ClientControl.Instance.AddMsgCall(10011, OnS2C10011);
        ClientControl.Instance.AddMsgCall(10100, OnS2C10100);

        // All four ranking replies (25002 to 25008) fire the same "GetRank" event, so listeners
        // tell them apart by the type of the Result they receive.
        ClientControl.Instance.AddMsgCall(25002, OnS2C25002);
        ClientControl.Instance.AddMsgCall(25004, OnS2C25004);
        ClientControl.Instance.AddMsgCall(25006, OnS2C25006);
        ClientControl.Instance.AddMsgCall(25008, OnS2C25008);

        // Replies to the battle report, combat gains and today-best requests. Each one is
        // re-published through EventManager.
        ClientControl.Instance.AddMsgCall(27001, OnS2C27001);
        ClientControl.Instance.AddMsgCall(27002, OnS2C27002);
        ClientControl.Instance.AddMsgCall(27003, OnS2C27003);

        // Reply to TcpReqChangeTouXiang. The head id in this reply is what updates LocalDataMgr.
        ClientControl.Instance.AddMsgCall(29001, OnS2C29001);
    }

    private void FixedUpdate()
    {
        // ClientControl has no update loop of its own in this class; it is stepped here and in
        // Update. While this component is disabled, Unity stops calling both methods.
        ClientControl.Instance.FixedUpdate();
    }
    private void Update()
    {
        // Stepping ClientControl comes first each frame, and the heartbeat timer is handled after
        // it.
        ClientControl.Instance.Update();

        // No heartbeats are sent until OnS2C10010 has set this flag after a successful game-server
        // login.
        if (GameServerConnected)
        {
            // A frame-time countdown. At 60 frames per second each frame subtracts about 0.0167,
            // so the timer reaches zero after about 600 frames.
            pingTime -= Time.deltaTime;
            if (pingTime <= 0)
            {
                // The timer is set back to exactly 10 rather than having 10 added. Any overshoot
                // from a long frame is dropped, so a value of -0.3 becomes 10, not 9.7.
                pingTime = 10;
                TcpReqHeartBeat();
            }
        }
    }

    private void OnDestroy()
    {
        // Closes the connection held by ClientControl.Instance when this object is destroyed, for
        // example when its scene unloads.
        ClientControl.Instance.close();
    }

    private void OnApplicationPause(bool status)
    {
    }

    #region Gate Server api

    /// <summary>
    /// Entry point of the TCP sequence. It has to complete, so that OnS2C10002 has stored the user
    /// id, before ConnectAndLoginGameerver is useful.
    /// </summary>
    public void ConnectAndLoginGateServer()
    {
        // This only checks whether the device has any network. A device that reports reachable can
        // still fail to reach the gate server later.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // When there is no network, a warning popup is shown and nothing is started, so the
            // caller gets no further signal.
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("网络不可用!", PopType.Warning);
            return;
        }
        // Runs as a coroutine so the login message can be sent one frame after the connect call.
        StartCoroutine(DoConnectAndLoginGateServer());
    }

    IEnumerator DoConnectAndLoginGateServer()
    {
        // OperatingPanel is shown and closed around the synchronous Connect call within the same
        // frame.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        ClientControl.Instance.Connect(gateServerIP, gateServerPort);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // Waits one frame between Connect and the first send.
        yield return null;
        // Age and sex are narrowed to byte in the default unchecked context, so values above 255
        // wrap around; an age of 300 would be sent as 44. The user id sent as openid comes from
        // LocalDataMgr.UID.
        new C2S10002() { platform = string.Empty, openid = LocalDataMgr.UID, username = LocalDataMgr.UserName, sex = (byte)LocalDataMgr.Sex, age = (byte)LocalDataMgr.Age }.send();
    }

    /// <summary>
    /// 连接Gate Server后 收到服务器消息登录成功，返回头像和星星数
    /// </summary>
    /// <param name="msg"></param>
    private void OnS2C10002(ScBase msg)
    {
        // The type test keeps a message with id 10002 but an unexpected type from being read. Such
        // a message still reaches the close call below.
        if (msg is S2C10002)
        {
            S2C10002 next = msg as S2C10002;
            LocalDataMgr.Star = (int)next.star;
            // This UserID is what DoConnectAndLoginGameerver sends in C2S10010, which is why the
            // gate login must finish before the game-server login starts.
            Singleton<BattleDataModel>.Instance.UserID = next.user_id;
            // Head and star arrive in a server numeric type and are cast to int for LocalDataMgr.
            LocalDataMgr.Touxiang = (int)next.head;
        }
        // Runs for any 10002 message, whether or not it matched the type test. The gate connection
        // is used for this single exchange.
        ClientControl.Instance.close();
    }
    #endregion

    #region Game Server api
    /// <summary>
    /// Set to true only in OnS2C10010 when retCode is 1. It gates both the heartbeat in Update and
    /// repeat calls to ConnectAndLoginGameerver.
    /// </summary>
    public bool GameServerConnected = false;
    /// <summary>
    /// Holds the caller's callback from ConnectAndLoginGameerver until a successful login reply
    /// arrives. It is invoked at most once and then cleared.
    /// </summary>
    public System.Action ConnectAndLoginGameerverCallBack;
    /// <summary>
    /// Sets the unanswered-heartbeat counter to zero. Every game-server reply handler calls it, so
    /// any traffic from the server counts as proof of life.
    /// </summary>
    public void ResetHeartBeat()
    {
        sendStack = 0;
    }
    /// <summary>
    /// 未连接则连接并登录GameServer,回调
    /// </summary>
    /// <param name="ip">服务器IP</param>
    /// <param name="port">服务器端口</param>
    /// <param name="callBack"></param>
    public void ConnectAndLoginGameerver(string ip, int port, System.Action callBack)
    {
        // Same reachability guard as the gate login. On failure the callback is neither stored nor
        // invoked.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("网络不可用!", PopType.Warning);
            return;
        }
        // When already connected the call does nothing at all, and the given callBack is never
        // invoked; callers cannot use this method to run code after an existing login.
        if (!GameServerConnected)
        {
            // A second call made before the login reply arrives replaces the pending callback and
            // starts another connect coroutine.
            ConnectAndLoginGameerverCallBack = callBack;
            StartCoroutine(DoConnectAndLoginGameerver(ip, port));
        }
    }
    /// <summary>
    ///  与GameServer连接
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    /// <returns></returns>
    IEnumerator DoConnectAndLoginGameerver(string ip, int port)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        // Connects to the address the caller supplies, not to the gate fields.
        ClientControl.Instance.Connect(ip, port);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        // As in the gate coroutine, the login message waits one frame after Connect.
        yield return null;
        var newMsg = new C2S10010();
        // Uses the id stored by OnS2C10002. If the gate login has not completed, this holds
        // whatever BattleDataModel had before.
        newMsg.userId = Singleton<BattleDataModel>.Instance.UserID;
        // Country and province are always sent as 0 from here.
        newMsg.countryId = 0;
        newMsg.provinceId = 0;
        newMsg.send();
    }
    /// <summary>
    /// 获取登录GameServer结果
    /// </summary>
    /// <param name="msg"></param>
    private void OnS2C10010(ScBase msg)
    {
        if (msg is S2C10010)
        {
            S2C10010 next = msg as S2C10010;
            // Only retCode 1 counts as success. Any other code shows an error popup, leaves
            // GameServerConnected false and keeps the stored callback for a later successful
            // reply.
            if (next.retCode == 1)
            {
                GameServerConnected = true;
                if (ConnectAndLoginGameerverCallBack != null)
                {
                    // The callback runs before it is cleared. By then GameServerConnected is
                    // already true, so a callback that calls ConnectAndLoginGameerver again
                    // returns at once.
                    ConnectAndLoginGameerverCallBack();
                    ConnectAndLoginGameerverCallBack = null;
                }
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录游戏服务器出错!", PopType.Warning);
            }
            // Runs on both success and failure, because any reply shows the server is answering.
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// ping-pong
    /// </summary>
    /// <param name="msg"></param>
    private void OnS2C10011(ScBase msg)
    {
        // Handles message 10011 without a type check; its only effect is resetting the heartbeat
        // counter.
        ResetHeartBeat();
    }

    private void OnS2C27001(ScBase msg)
    {
        if (msg is S2C27001)
        {
            // Closes the OperatingPanel that TcpSendBattleReport opened. The panel stays up until
            // an S2C27001 arrives here.
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
            S2C27001 next = msg as S2C27001;
            // Listeners of "GetBattleReport" receive the reply as S2CEventArgs.Result and must
            // cast it back to S2C27001.
            Singleton<EventManager>.Instance.FireEvent("GetBattleReport", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// 战斗结算
    /// </summary>
    public void TcpReqCombatGains()
    {
        // Shows OperatingPanel, which only OnS2C27002 closes, and only when the reply has the
        // expected type.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        C2S27002 newMsg = new C2S27002();
        newMsg.send();
    }

    private void OnS2C27002(ScBase msg)
    {
        if (msg is S2C27002)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
            S2C27002 next = msg as S2C27002;
            // Published as "GetCombatGains" with the raw reply in Result.
            Singleton<EventManager>.Instance.FireEvent("GetCombatGains", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// 获取今日最佳战斗结算
    /// </summary>
    public void TcpReqGetTodayBest()
    {
        // Unlike the other requests, this one shows no OperatingPanel, and its handler does not
        // close one.
        C2S27003 newMsg = new C2S27003();
        newMsg.send();
    }
    private void OnS2C27003(ScBase msg)
    {
        if (msg is S2C27003)
        {
            S2C27003 next = msg as S2C27003;
            // Published as "GetTodayBest". The HTTP method HttpReqGetTodayBest is a separate path
            // to a single/ endpoint.
            Singleton<EventManager>.Instance.FireEvent("GetTodayBest", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// 发送战斗结果
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="kill"></param>
    /// <param name="beKill"></param>
    /// <param name="maxContinuousKill"></param>
    /// <param name="score"></param>
    public void TcpSendBattleReport(uint rank, uint kill, uint beKill, uint maxContinuousKill, uint score, byte isGod)
    {
        // The panel opened here is closed by OnS2C27001.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        var newMsg = new C2S27001();
        newMsg.rank = rank;
        // Field mapping: kill goes to kill_times, beKill to die_times and maxContinuousKill to
        // multi_kill_times. isGod is passed through unchanged as is_super_god.
        newMsg.kill_times = kill;
        newMsg.die_times = beKill;
        newMsg.multi_kill_times = maxContinuousKill;
        newMsg.score = score;
        newMsg.is_super_god = isGod;
        newMsg.send();
    }
    /// <summary>
    /// 修改头像请求
    /// </summary>
    /// <param name="iconID"></param>
    public void TcpReqChangeTouXiang(int iconID)
    {
        // The panel opened here is closed by OnS2C29001.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        var newMsg = new C2S29001();
        // The cast to uint is unchecked, so a negative iconID wraps; -1 would be sent as
        // 4294967295.
        newMsg.head = (uint)iconID;
        newMsg.send();
    }

    private void OnS2C29001(ScBase msg)
    {
        if (msg is S2C29001)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
            S2C29001 next = msg as S2C29001;
            // The local head id is taken from the server's reply, not from the iconID that was
            // requested, so the reply decides the final value.
            LocalDataMgr.Touxiang = (int)next.head;
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// c2s25002 排位赛排行榜
    /// </summary>
    public void TcpReqGradeTop()
    {
        // The ranking request and its handler form one pair; the other three ranking requests
        // below repeat the same show-panel, send, close-panel pattern.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        C2S25002 newMsg = new C2S25002();
        newMsg.send();
    }
    private void OnS2C25002(ScBase msg)
    {
        // The panel is closed before the type check, so any message with id 25002 dismisses it,
        // even one that fires no event.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        if (msg is S2C25002)
        {
            S2C25002 next = msg as S2C25002;
            // Shared "GetRank" event name; the listener must inspect the Result type to know which
            // ranking arrived.
            Singleton<EventManager>.Instance.FireEvent("GetRank", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }

    }

    /// <summary>
    /// Tcp请求每日击杀得分榜
    /// </summary>
    public void TcpReqKillDailyTop()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        C2S25004 newMsg = new C2S25004();
        newMsg.send();
    }

    private void OnS2C25004(ScBase msg)
    {

        // As in OnS2C25002, the panel closes whatever the message type turns out to be.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        if (msg is S2C25004)
        {
            S2C25004 next = msg as S2C25004;
            // Same "GetRank" event as the other ranking replies, carrying an S2C25004.
            Singleton<EventManager>.Instance.FireEvent("GetRank", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// Tcp请求每周击杀得分榜
    /// </summary>
    public void TcpReqKillWeekTop()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        C2S25006 newMsg = new C2S25006();
        newMsg.send();
    }

    private void OnS2C25006(ScBase msg)
    {
        // Closes the panel before the type check, as in the other ranking handlers.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        if (msg is S2C25006)
        {
            S2C25006 next = msg as S2C25006;
            // Carries an S2C25006 in Result under the shared "GetRank" name.
            Singleton<EventManager>.Instance.FireEvent("GetRank", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    /// <summary>
    /// Tcp请求总击杀得分榜
    /// </summary>
    public void TcpReqKillSumTop()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        C2S25008 newMsg = new C2S25008();
        newMsg.send();
    }

    private void OnS2C25008(ScBase msg)
    {
        // Same ordering as the other ranking handlers: the panel closes first.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        if (msg is S2C25008)
        {
            S2C25008 next = msg as S2C25008;
            // Carries an S2C25008 under the shared "GetRank" name.
            Singleton<EventManager>.Instance.FireEvent("GetRank", this, new S2CEventArgs() { Result = next });
            ResetHeartBeat();
        }
    }

    //心跳包
    public void TcpReqHeartBeat()
    {
        // Called from Update every ten seconds while connected. It can also be called directly,
        // and each direct call adds to sendStack as well.
        C2S10100 netMsg = new C2S10100();

        netMsg.send();
        // The increment happens after the send, so sendStack counts every heartbeat handed to send
        // since the last reply.
        sendStack++;
    }

    private void OnS2C10100(ScBase msg)
    {
        if (msg is S2C10100)
        {
            // Only the type test matters here; the reply's fields are not read, and receiving it
            // just zeroes sendStack.
            S2C10100 next = msg as S2C10100;
            ResetHeartBeat();
        }
    }
    private void DebugLog(string text, params object[] args)
    {
    }
    #endregion
    /// <summary>
    /// With no username this falls back to a device-based login keyed on
    /// SystemInfo.deviceUniqueIdentifier. This method and HttpReqUIDLogin pass different third
    /// arguments to HttpClient.New on that device path.
    /// </summary>
    public void HttpReqLogin(HttpCallBack callBack, string username = null, string password = null)
    {
        // Null and empty usernames both take the device path; the password is ignored on that
        // path.
        if (username == null || string.IsNullOrEmpty(username))
        {
            // Account requests like this one build the URL as httpURL plus the path with no
            // timestamp, unlike the social requests that go through FormatUrl. The signature
            // covers appKey followed by the device identifier.
            HttpClient.New(httpURL + "imei_reg_login", "imei_reg_login", false).Request(callBack,
                "appid", appID, "imei", SystemInfo.deviceUniqueIdentifier,
                "platform", CommonValue.ChannelName,
                "sig", SecretInfo.ToMd5(appKey + SystemInfo.deviceUniqueIdentifier));
        }
        else
        {
            // The signature covers appKey followed by the username. The password is sent as given
            // and is not part of the sig.
            HttpClient.New(httpURL + "login/username", "login-username", true).Request(callBack,
               "appid", appID, "username", username, "password", password,
               "platform", CommonValue.ChannelName,
               "sig", SecretInfo.ToMd5(appKey + username));
        }
    }

    /// <summary>
    /// Falls back to the device login when either the uid or the password is empty, so a uid with
    /// no stored password still logs in by device.
    /// </summary>
    public void HttpReqUIDLogin(HttpCallBack callBack, string uid = null, string password = null)
    {
        if (uid == null || string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(password))
        {
            HttpClient.New(httpURL + "imei_reg_login", "imei_reg_login", true).Request(callBack,
                "appid", appID, "imei", SystemInfo.deviceUniqueIdentifier,
                "platform", CommonValue.ChannelName,
                "sig", SecretInfo.ToMd5(appKey + SystemInfo.deviceUniqueIdentifier));
        }
        else
        {
            // Signed over appKey plus the uid.
            HttpClient.New(httpURL + "login/uid", "login-uid", true).Request(callBack,
                "appid", appID, "uid", uid, "password", password,
                "platform", CommonValue.ChannelName,
                "sig", SecretInfo.ToMd5(appKey + uid));
        }
    }
    /// <summary>
    /// No fallback: phone and password are passed through as given and the signature covers appKey
    /// plus the phone.
    /// </summary>
    public void HttpReqPhoneLogin(HttpCallBack callBack, string phone = null, string password = null)
    {
        HttpClient.New(httpURL + "login/phone", "login-phone", false).Request(callBack,
            "appid", appID, "phone", phone, "password", password,
            "platform", CommonValue.ChannelName,
             "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// Unlike the login calls, this sends no "platform" field.
    /// </summary>
    public void HttpReqGetRegCode(HttpCallBack callBack, string phone)
    {
        HttpClient.New(httpURL + "reg_auth_code", "reg_auth_code", false).Request(callBack,
            "appid", appID, "phone", phone,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// Sends uid, phone, auth code and password together to update/phone_password. The sig covers
    /// only appKey plus the phone, not the code or password.
    /// </summary>
    public void HttpReqRegister(HttpCallBack callBack, string uid, string phone, string auth_code, string password)
    {
        HttpClient.New(httpURL + "update/phone_password", "update-phone_password", false).Request(callBack,
            "appid", appID, "uid", uid, "phone", phone, "auth_code", auth_code, "password", password,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// Keyed only by uid and signed over the uid.
    /// </summary>
    public void HttpReqGetChangeCode(HttpCallBack callBack, string uid)
    {
        HttpClient.New(httpURL + "modify_info_auth_code", "modify_info_auth_code", false).Request(callBack,
            "appid", appID, "uid", uid,
            "sig", SecretInfo.ToMd5(appKey + uid));
    }
    /// <summary>
    /// The sig here covers appKey plus the auth_code, not the uid.
    /// </summary>
    public void HttpReqCheckChangeCode(HttpCallBack callBack, string uid, string auth_code)
    {
        HttpClient.New(httpURL + "verify_modify_info_auth_code", "verify_modify_info_auth_code", false).Request(callBack,
            "appid", appID, "uid", uid, "auth_code", auth_code,
            "sig", SecretInfo.ToMd5(appKey + auth_code));
    }
    /// <summary>
    /// Signed over appKey plus the new username.
    /// </summary>
    public void HttpReqChangeUserName(HttpCallBack callBack, string uid, string username)
    {
        HttpClient.New(httpURL + "update/username", "update-username", false).Request(callBack,
            "appid", appID, "uid", uid, "username", username,
            "sig", SecretInfo.ToMd5(appKey + username));
    }
    /// <summary>
    /// The new password is sent twice, as both password1 and password2, so callers do their own
    /// confirmation check. The sig covers appKey plus the new password.
    /// </summary>
    public void HttpReqChangePassword(HttpCallBack callBack, string uid, string oldPassword, string newPassword)
    {
        HttpClient.New(httpURL + "update/password", "update-password", false).Request(callBack,
            "appid", appID, "uid", uid, "oldpassword", oldPassword, "password1", newPassword, "password2", newPassword,
            "sig", SecretInfo.ToMd5(appKey + newPassword));
    }
    /// <summary>
    /// Age travels as a string here, while the TCP login sends it as a byte.
    /// </summary>
    public void HttpReqChangeAge(HttpCallBack callBack, string uid, string age)
    {
        HttpClient.New(httpURL + "update/age", "update-age", false).Request(callBack,
            "appid", appID, "uid", uid, "age", age,
            "sig", SecretInfo.ToMd5(appKey + age));
    }
    /// <summary>
    /// The int sex is joined to appKey as decimal text before signing, so sex 2 signs appKey + "2".
    /// </summary>
    public void HttpReqChangeSex(HttpCallBack callBack, string uid, int sex)
    {
        HttpClient.New(httpURL + "update/sex", "update-sex", false).Request(callBack,
            "appid", appID, "uid", uid, "sex", sex,
            "sig", SecretInfo.ToMd5(appKey + sex));
    }
    /// <summary>
    /// Signed over the phone number being requested.
    /// </summary>
    public void HttpReqGetBindCode(HttpCallBack callBack, string phone)
    {
        HttpClient.New(httpURL + "change_phone_auth_code", "change_phone_auth_code", false).Request(callBack,
            "appid", appID, "phone", phone,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// Needs the code obtained through HttpReqGetBindCode for the same phone. Signed over appKey
    /// plus the phone.
    /// </summary>
    public void HttpReqChangePhoneNum(HttpCallBack callBack, string uid, string phone, string auth_code)
    {
        HttpClient.New(httpURL + "update/change_phone", "update-change_phone", false).Request(callBack,
            "appid", appID, "uid", uid, "phone", phone, "auth_code", auth_code,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// First step of the forgotten-password pair; HttpReqSetForgetPassword submits the code it
    /// yields.
    /// </summary>
    public void HttpReqGetForgetCode(HttpCallBack callBack, string phone)
    {
        HttpClient.New(httpURL + "find_password_auth_code", "find_password_auth_code", false).Request(callBack,
            "appid", appID, "phone", phone,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }
    /// <summary>
    /// Keyed by phone rather than uid. Signed over appKey plus the phone.
    /// </summary>
    public void HttpReqSetForgetPassword(HttpCallBack callBack, string phone, string auth_code, string password)
    {
        HttpClient.New(httpURL + "update/find_password", "update-find_password", false).Request(callBack,
            "appid", appID, "phone", phone, "auth_code", auth_code, "password", password,
            "sig", SecretInfo.ToMd5(appKey + phone));
    }

    /// <summary>
    /// The single/ requests carry the Session token instead of a sig field and skip the FormatUrl
    /// timestamp. The int arguments are sent as the listed fields in the same order they appear in
    /// the signature.
    /// </summary>
    public void HttpReqBattleReport(HttpCallBack callBack, string uid, string nickname, int rank, int score, int box_num, int prop_num, int kill_num, int kill_first_num, int multi_kill_max, int multi_kill_first_num, int die_num, int is_die_min, int help_num)
    {
        HttpClient.New(httpURL + "single/free_combat", "single-free_combat", false).Request(callBack,
            "appid", appID, "uid", uid, "session", Session, "nickname", nickname, "rank", rank, "score", score, "box_num",
            box_num, "prop_num", prop_num, "kill_num", kill_num, "kill_first_num", kill_first_num, "multi_kill_max",
            multi_kill_max, "multi_kill_first_num", multi_kill_first_num, "die_num", die_num, "is_die_min", is_die_min, "help_num", help_num);
    }

    /// <summary>
    /// Sends uid plus Session only.
    /// </summary>
    public void HttpReqGetFakeServerList(HttpCallBack callBack, string uid)
    {
        HttpClient.New(httpURL + "single/get_server_list", "single-get_server_list", false).Request(callBack,
       "appid", appID, "uid", uid, "session", Session);
    }

    /// <summary>
    /// HTTP path to a today-best result; TcpReqGetTodayBest is the TCP route.
    /// </summary>
    public void HttpReqGetTodayBest(HttpCallBack callBack, string uid)
    {
        HttpClient.New(httpURL + "single/get_today_best", "single-get_today_best", false).Request(callBack,
    "appid", appID, "uid", uid, "session", Session);
    }

    /// <summary>
    /// The name passed as the second argument uses underscores here, while the other single/ calls
    /// above use a hyphen after "single".
    /// </summary>
    public void HttpReqGetSkin(HttpCallBack callBack, string uid)
    {
        HttpClient.New(httpURL + "single/skin_effect", "single_skin_effect", false).Request(callBack,
    "appid", appID, "uid", uid, "session", Session);
    }

    /// <summary>
    /// Sends the caller's version string along with uid and Session.
    /// </summary>
    public void HttpReqGetClientVersion(HttpCallBack callBack, string uid, string version)
    {
        HttpClient.New(httpURL + "single/get_client_version", "single_get_client_version", false).Request(callBack,
   "appid", appID, "uid", uid, "session", Session, "version", version);
    }

    /// <summary>
    /// Adds a "t" query parameter with MathUtil.GetTimeStamp, starting it with '?' or '&amp;'
    /// depending on whether the path already has a query. For example "social/get_notify_list"
    /// becomes httpURL + "social/get_notify_list?t=" followed by the timestamp.
    /// </summary>
    private string FormatUrl(string url)
    {
        // The check looks only at the relative path, so a '?' inside httpURL itself does not
        // change the separator.
        if (url.IndexOf("?") < 0)
        {
            return httpURL + url + "?t=" + MathUtil.GetTimeStamp();
        }
        else
        {
            return httpURL + url + "&t=" + MathUtil.GetTimeStamp();
        }
    }
    /// <summary>
    /// Returns the text after the last '/': "social/get_notify_list" gives "get_notify_list". With
    /// no '/', LastIndexOf returns -1 and Substring(0) returns the whole string.
    /// </summary>
    private string GetEndUrlName(string url)
    {
        int s = url.LastIndexOf('/');
        return url.Substring(s + 1);
    }

    #region ActiveList
    /// <summary>
    /// 获取活动列表
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetNotifyList(HttpCallBack callBack)
    {
        // Every social/ method below repeats these steps: the relative path goes through FormatUrl
        // for the full URL and through GetEndUrlName for the short name passed to HttpClient.New.
        string url = "social/get_notify_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        // Social requests identify the caller with LocalDataMgr.UID and Session, not with a sig.
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// Sends the ids as one comma-separated string. At least one id is required, because an empty
    /// array throws IndexOutOfRangeException at ids[0].
    /// </summary>
    public void HttpReqReadNotifyById(HttpCallBack callBack, params int[] ids)
    {
        string url = "social/read_notify_list";

        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);

        string temp = ids[0].ToString();

        // Starts from the second id because the first is already in temp; ids {3, 7, 9} produce
        // "3,7,9".
        for (int i = 1; i < ids.Length; i++)
        {
            temp += "," + ids[i];
        }

        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "ids", temp, "session", Session);
    }
    #endregion

    #region AccountInfo
    /// <summary>
    /// ms is sent as "intro_voice" without conversion.
    /// </summary>
    public void HttpReqUploadVoiceTime(HttpCallBack callBack, int ms)
    {
        string url = "social/change_intro_voice";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "intro_voice",
            ms, "session", Session);
    }
    /// <summary>
    /// Looks up a profile by uid. The caller's own LocalDataMgr.UID always goes in "uid", and the
    /// target goes in "fid".
    /// </summary>
    public void HttpReqUserInfoByUID(HttpCallBack callBack, string uid = null)
    {
        string url = "social/get_homepage_info_by_uid";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        // A null or empty uid means the caller's own profile, so fid then equals uid.
        if (string.IsNullOrEmpty(uid))
        {
            uid = LocalDataMgr.UID;
        }
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same pattern as the uid lookup, with the target sent as "fusername".
    /// </summary>
    public void HttpReqUserInfoByName(HttpCallBack callBack, string username = null)
    {
        string url = "social/get_homepage_info_by_username";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        // Defaults to the local user name when none is given.
        if (string.IsNullOrEmpty(username))
        {
            username = LocalDataMgr.UserName;
        }
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fusername", username, "session", Session);
    }
    /// <summary>
    /// Target goes in "fppid".
    /// </summary>
    public void HttpReqUserInfoByPPID(HttpCallBack callBack, int ppid = 0)
    {
        string url = "social/get_homepage_info_by_number";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);

        // 0 is treated as "not given" and replaced by the local PPID, so a real PPID of 0 cannot
        // be looked up through this method.
        if (ppid == 0)
        {
            ppid = LocalDataMgr.PPID;
        }
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fppid", ppid, "session", Session);
    }
    /// <summary>
    /// Target goes in "qrcode".
    /// </summary>
    public void HttpReqUserInfoByQRCode(HttpCallBack callBack, string qrcode = null)
    {
        string url = "social/get_homepage_info_by_qrcode";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);

        // Null or empty falls back to LocalDataMgr.QRCode.
        if (string.IsNullOrEmpty(qrcode))
        {
            qrcode = LocalDataMgr.QRCode;
        }
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "qrcode", qrcode, "session", Session);
    }
    /// <summary>
    /// page defaults to 1; the target user goes in fid.
    /// </summary>
    public void HttpReqGetLikeList(HttpCallBack callBack, string uid, int page = 1)
    {
        string url = "social/get_like_list_for_all";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "page", page, "session", Session);
    }
    /// <summary>
    /// Same fields as HttpReqGetLikeList but a different path.
    /// </summary>
    public void HttpReqGetWeekLikeList(HttpCallBack callBack, string uid, int page = 1)
    {
        string url = "social/get_like_list_for_week";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "page", page, "session", Session);
    }
    /// <summary>
    /// type is passed through unchanged. The DebugLog call also receives uid as a format argument.
    /// </summary>
    public void HttpReqLikeAdd(HttpCallBack callBack, string uid, int type)
    {
        string url = "social/like_add";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl, uid);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "type", type, "session", Session);
    }
    /// <summary>
    /// Sends only uid, fid and Session.
    /// </summary>
    public void HttpReqGetFreeLikeNum(HttpCallBack callBack, string uid)
    {
        string url = "social/like_day_free_times";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl, uid);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Chooses the sort_type string from an int code. Page is fixed at 1 and is_both is sent as the
    /// text "false".
    /// </summary>
    public void HttpReqGetFollowList(HttpCallBack callBack, int sort_type)
    {
        string url = "social/get_follow_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        string tempSortType;
        // 0 maps to "time", 1 to "star" and 2 to "status"; any other value, such as 5 or -1, also
        // maps to "time".
        if (sort_type == 0)
        {
            tempSortType = "time";
        }
        else if (sort_type == 1)
        {
            tempSortType = "star";
        }
        else if (sort_type == 2)
        {
            tempSortType = "status";
        }
        else
        {
            tempSortType = "time";
        }
        // This overload sends sort_type as text, while the overload under My Relation sends the
        // raw int and is_both as 1 or 0. Overload resolution picks this one for calls with a
        // single int.
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "sort_type", tempSortType, "is_both", "false", "page", 1, "session", Session);
    }
    /// <summary>
    /// Sends the value in a field named "head".
    /// </summary>
    public void HttpReqChangeHeadIcon(HttpCallBack callBack, int headIcon)
    {
        string url = "social/change_head";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "head", headIcon, "session", Session);
    }
    /// <summary>
    /// Also uses the "head" field name, but the path is change_head_image, so the server tells the
    /// two requests apart by path.
    /// </summary>
    public void HttpReqChangeHeadImage(HttpCallBack callBack, int headImage)
    {
        string url = "social/change_head_image";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "head", headImage, "session", Session);
    }
    /// <summary>
    /// intro text is passed through as given.
    /// </summary>
    public void HttpReqModifyIntro(HttpCallBack callBack, string intro)
    {
        string url = "social/change_intro";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "intro", intro, "session", Session);
    }
    #endregion

    #region Bar
    /// <summary>
    /// fid selects whose message list to fetch; page is required here.
    /// </summary>
    public void HttpReqGetMessageList(HttpCallBack callBack, string uid, int page)
    {
        string url = "social/get_message_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
            LocalDataMgr.UID, "fid", uid, "page", page, "session", Session);
    }
    /// <summary>
    /// toMsgId defaults to 0 and is always sent as to_message_id.
    /// </summary>
    public void HttpReqMessageAdd(HttpCallBack callBack, string uid, string content, int toMsgId = 0)
    {
        string url = "social/message_add";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "content", content, "to_message_id", toMsgId, "session", Session);
    }
    /// <summary>
    /// The message is identified only by message_id; the caller is identified by uid and Session.
    /// </summary>
    public void HttpReqMessageDel(HttpCallBack callBack, int msgId)
    {
        string url = "social/message_del";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "message_id", msgId, "session", Session);
    }

    /// <summary>
    /// Same fields as message_del; only the path differs.
    /// </summary>
    public void HttpReqMessageLike(HttpCallBack callBack, int msgId)
    {
        string url = "social/message_like";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "message_id", msgId, "session", Session);
    }
    /// <summary>
    /// Uses the message_unlike path with the same fields as message_like.
    /// </summary>
    public void HttpReqMessageUnlike(HttpCallBack callBack, int msgId)
    {
        string url = "social/message_unlike";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "message_id", msgId, "session", Session);
    }
    /// <summary>
    /// content is sent with the message id as the report text.
    /// </summary>
    public void HttpReqMessageReport(HttpCallBack callBack, int msgId, string content)
    {
        string url = "social/message_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "message_id", msgId, "content", content, "session", Session);
    }
    /// <summary>
    /// Returns the report state for one message id.
    /// </summary>
    public void HttpReqGetMessageReportStatus(HttpCallBack callBack, int msgId)
    {
        string url = "social/message_report_status";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "message_id", msgId, "session", Session);
    }
    #endregion

    #region BattleInfo
    /// <summary>
    /// The requests in this region all send the caller's uid, the target fid and Session, and
    /// differ only in path.
    /// </summary>
    public void HttpReqGetGameTechnique(HttpCallBack callBack, string uid)
    {
        string url = "social/game_technique_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
            LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Target player goes in fid.
    /// </summary>
    public void HttpReqGetGameStar(HttpCallBack callBack, string uid)
    {
        string url = "social/game_star";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Whole log list for fid; HttpReqGetMyLogList instead fetches by game_key.
    /// </summary>
    public void HttpReqGetGameLogList(HttpCallBack callBack, string uid)
    {
        string url = "social/get_game_log_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same fields as the other report requests.
    /// </summary>
    public void HttpReqGetGameBaseData(HttpCallBack callBack, string uid)
    {
        string url = "social/game_base_info_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same fields as the other report requests.
    /// </summary>
    public void HttpReqGetGameAdvancedData(HttpCallBack callBack, string uid)
    {
        string url = "social/game_advanced_info_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same fields as the other report requests.
    /// </summary>
    public void HttpReqGetTeamFightReport(HttpCallBack callBack, string uid)
    {
        string url = "social/game_team_fight_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same fields as the other report requests.
    /// </summary>
    public void HttpReqGetFreeFightReport(HttpCallBack callBack, string uid)
    {
        string url = "social/game_free_fight_report";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
           LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    #endregion

    #region MyLog
    /// <summary>
    /// Uses game_key instead of a target fid; the key is passed through as given.
    /// </summary>
    public void HttpReqGetMyLogList(HttpCallBack callBack, string gameKey)
    {
        string url = "social/get_game_log_list_for_round";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid",
          LocalDataMgr.UID, "game_key", gameKey, "session", Session);
    }
    #endregion

    #region My Relation
    /// <summary>
    /// sort_type goes out as an int and isBoth as 1 or 0, so HttpReqGetFollowList(cb, 1, 0, true)
    /// sends page 1, sort_type 0 and is_both 1.
    /// </summary>
    public void HttpReqGetFollowList(HttpCallBack callBack, int page, int sort_type, bool isBoth = false)
    {
        string url = "social/get_follow_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "sort_type", sort_type, "is_both", isBoth ? 1 : 0, "page", page, "session", Session);
    }
    /// <summary>
    /// Target user goes in fid.
    /// </summary>
    public void HttpReqGetFollowAdd(HttpCallBack callBack, string uid)
    {
        string url = "social/follow_add";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Same fields as follow_add.
    /// </summary>
    public void HttpReqGetFollowDel(HttpCallBack callBack, string uid)
    {
        string url = "social/follow_del";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// remark is sent with the target fid.
    /// </summary>
    public void HttpReqChangeRemark(HttpCallBack callBack, string uid, string remark)
    {
        string url = "social/follow_change_remark";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "remark", remark, "session", Session);
    }
    /// <summary>
    /// Fetches the remark for a single fid.
    /// </summary>
    public void HttpReqGetRemark(HttpCallBack callBack, string uid)
    {
        string url = "social/get_remark";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// Fetches the caller's remarks, with no fid.
    /// </summary>
    public void HttpReqGetRemarkList(HttpCallBack callBack)
    {
        string url = "social/get_all_follow_remark";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// Counts are requested for fid, which may be another user.
    /// </summary>
    public void HttpReqGetRelationNums(HttpCallBack callBack, string uid)
    {
        string url = "social/follow_fans_enemy_num";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }

    /// <summary>
    /// 获取粉丝列表
    /// </summary>
    /// <param name="page"></param>
    /// <param name="sort_type"></param>
    public void HttpReqGetFansList(HttpCallBack callBack, int page, int sort_type)
    {

        // Sends sort_type and page as given.
        string url = "social/get_fans_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "sort_type", sort_type, "page", page, "session", Session);
    }
    /// <summary>
    /// 获取仇敌列表
    /// </summary>
    /// <param name="page"></param>
    /// <param name="sort_type"></param>
    public void HttpReqGetEnemyList(HttpCallBack callBack, int page, int sort_type)
    {
        // Same field layout as the fans list.
        string url = "social/get_enemy_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "sort_type", sort_type, "page", page, "session", Session);
    }

    /// <summary>
    /// 获取黑名单列表
    /// </summary>
    /// <param name="page"></param>
    /// <param name="sort_type"></param>
    public void HttpReqGetBlackList(HttpCallBack callBack, int page, int sort_type)
    {
        // Sends only page, uid and Session.
        string url = "social/get_blacklist";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "page", page, "session", Session);
    }

    /// <summary>
    /// 获取是否该用户是否在黑名单
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqGetBlackStatus(HttpCallBack callBack, string uid)
    {
        // Checks one fid.
        string url = "social/blacklist_status";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 添加黑名单
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqGetBlackListAdd(HttpCallBack callBack, string uid)
    {
        // Target goes in fid.
        string url = "social/blacklist_add";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 删除黑名单
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqGetBlackListDel(HttpCallBack callBack, string uid)
    {
        // Target goes in fid.
        string url = "social/blacklist_del";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 是否订阅
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqSubscribeStatus(HttpCallBack callBack, string uid)
    {
        // Checks subscription state for fid.
        string url = "social/get_subscribe_status";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 订阅
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqSubscribeAdd(HttpCallBack callBack, string uid)
    {
        // Target goes in fid.
        string url = "social/add_subscribe";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 取消订阅
    /// </summary>
    /// <param name="uid"></param>
    public void HttpReqSubscribeDel(HttpCallBack callBack, string uid)
    {
        // Target goes in fid.
        string url = "social/del_subscribe";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    #endregion

    #region InviteGet
    /// <summary>
    /// phoneNumbers is sent as one string in phone_list; any joining or formatting of several
    /// numbers is up to the caller.
    /// </summary>
    public void HttpReqAddressAllList(HttpCallBack callBack, string phoneNumbers)
    {
        string url = "social/get_pim_all_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "phone_list", phoneNumbers, "session", Session);
    }

    /// <summary>
    /// Same phone_list field as the all-list request.
    /// </summary>
    public void HttpReqAddressInvitedList(HttpCallBack callBack, string phoneNumbers)
    {
        string url = "social/get_pim_invite_list";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "phone_list", phoneNumbers, "session", Session);
    }

    /// <summary>
    /// Sends one phone number and username together.
    /// </summary>
    public void HttpReqGetPhoneInvitedAward(HttpCallBack callBack, string phoneNumber, string username)
    {
        string url = "social/get_phone_invite_award";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "phone", phoneNumber, "username", username, "session", Session);
    }
    #endregion

    #region Mall
    /// <summary>
    /// type defaults to 0.
    /// </summary>
    public void HttpReqGetGoodsList(HttpCallBack callBack, int type = 0)
    {
        string url = "social/get_goods_list_by_type";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "type", type, "session", Session);
    }
    /// <summary>
    /// Identified only by goods_id.
    /// </summary>
    public void HttpReqBuyGoods(HttpCallBack callBack, int goodsId)
    {
        string url = "social/buy_goods";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "goods_id", goodsId, "session", Session);
    }
    /// <summary>
    /// Sends type and goods_id.
    /// </summary>
    public void HttpReqUseGoods(HttpCallBack callBack, int goodsId, int type)
    {
        string url = "social/use_goods";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "type", type, "goods_id", goodsId, "session", Session);
    }
    /// <summary>
    /// Same fields as use_goods.
    /// </summary>
    public void HttpReqUnuseGoods(HttpCallBack callBack, int goodsId, int type)
    {
        string url = "social/unuse_goods";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "type", type, "goods_id", goodsId, "session", Session);
    }
    /// <summary>
    /// Sends only uid and Session.
    /// </summary>
    public void HttpReqGetMoney(HttpCallBack callBack)
    {
        string url = "social/get_money";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    #endregion

    #region Sign
    public void HttpReqSign(HttpCallBack callBack, int day)
    {
        // day is passed through as given.
        string url = "social/sign_for_month";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "day", day, "session", Session);
    }
    public void HttpReqGetSignInfo(HttpCallBack callBack)
    {
        // Sends only uid and Session.
        string url = "social/get_sign_info";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    public void HttpReqGetSignAccumulativeAward(HttpCallBack callBack, int awardId)
    {
        // award_id is passed through as given.
        string url = "social/get_sign_accumulative_award";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "award_id", awardId, "session", Session);
    }

    #endregion

    #region  shareUrl
    public void HttpReqGetMyShareInfo(HttpCallBack callBack)
    {
        // Sends only uid and Session.
        string url = "social/get_share_sweet";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    public void HttpReqGetMyShareURL(HttpCallBack callBack)
    {
        // Same fields as the share-info request.
        string url = "social/get_share_url";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    #endregion

    #region UserPicture
    public void HttpReqGetPictureListStatus(HttpCallBack callBack, string uid)
    {
        // Requests the picture list for fid; the index values the upload and delete requests
        // expect come from this list.
        string url = "social/get_picture_list_status";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    /// <summary>
    /// 上传
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="index"> 获取图片列表获得</param>
    /// <param name="url"> 七牛服务器处理后的url</param>
    public void HttpReqPictureUpload(HttpCallBack callBack, int index, string url)
    {
        // Named serverUrl because the parameter url already holds the uploaded picture's address,
        // which is sent as the "url" field.
        string serverUrl = "social/picture_upload";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "index", index, "url", url, "session", Session);
    }
    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="index"> 获取图片列表获得</param>
    public void HttpReqPictureDel(HttpCallBack callBack, int index)
    {
        // Deletes by index.
        string serverUrl = "social/picture_del";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "index", index, "session", Session);
    }
    /// <summary>
    /// 查看
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pictureId"> 图片列表里获取</param>
    public void HttpReqPictureLook(HttpCallBack callBack, int pictureId)
    {
        // Identified by picture_id.
        string serverUrl = "social/picture_look";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "picture_id", pictureId, "session", Session);
    }
    /// <summary>
    /// 点赞
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pictureId"> 图片列表里获取</param>
    public void HttpReqPictureLike(HttpCallBack callBack, int pictureId)
    {
        // Identified by picture_id.
        string serverUrl = "social/picture_like";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "picture_id", pictureId, "session", Session);
    }
    /// <summary>
    /// 点踩
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pictureId"> 图片列表里获取</param>
    public void HttpReqPictureUnlike(HttpCallBack callBack, int pictureId)
    {
        // Sends the same fields as HttpReqPictureLike.
        string serverUrl = "social/picture_like";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "picture_id", pictureId, "session", Session);
    }
    /// <summary>
    /// 投诉
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pictureId"> 图片列表里获取</param>
    public void HttpReqPictureReport(HttpCallBack callBack, int pictureId, string content)
    {
        // content is sent with the picture id as the report text.
        string serverUrl = "social/picture_report";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "picture_id", pictureId, "content", content, "session", Session);
    }
    /// <summary>
    /// 查看是否投诉
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pictureId"> 图片列表里获取</param>
    public void HttpReqPictureReportStatus(HttpCallBack callBack, int pictureId)
    {
        // Returns the report state for one picture id.
        string serverUrl = "social/picture_report_status";
        string appUrl = FormatUrl(serverUrl);
        string endUrl = GetEndUrlName(serverUrl);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "picture_id", pictureId, "session", Session);
    }
    /// <summary>
    ///  播放自我介绍语音
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqPlayIntroVoice(HttpCallBack callBack, string uid)
    {
        // fid selects whose intro voice to play.
        string url = "social/play_intro_voice";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "fid", uid, "session", Session);
    }
    #endregion

    #region Rank
    /// <summary>
    /// 等级榜
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetLevelRankList(HttpCallBack callBack)
    {
        // Like the other ranking requests below, this sends only appid, uid and Session; the
        // ranking is chosen by the path alone.
        string url = "social/get_star_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 总粉丝数排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetFansRankList(HttpCallBack callBack)
    {
        // Total fans ranking.
        string url = "social/get_fans_sum_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 周粉丝数排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetFansWeekRankList(HttpCallBack callBack)
    {
        // Weekly fans ranking.
        string url = "social/get_fans_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 日粉丝数排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetFansDayRankList(HttpCallBack callBack)
    {
        // Daily fans ranking.
        string url = "social/get_fans_day_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 周获赞排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetLikeRankList(HttpCallBack callBack)
    {
        // Requests the path social/get_like_week_top.
        string url = "social/get_like_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 周获赞排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetLikeWeekRankList(HttpCallBack callBack)
    {
        // Requests the path social/get_like_week_top.
        string url = "social/get_like_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 日获赞排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetLikeDayRankList(HttpCallBack callBack)
    {
        // Requests the path social/get_like_week_top.
        string url = "social/get_like_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 总击杀排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetKillRankList(HttpCallBack callBack)
    {
        // Total kills ranking.
        string url = "social/get_kill_sum_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    /// <summary>
    /// 周击杀排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetKillWeekRankList(HttpCallBack callBack)
    {
        // Weekly kills ranking.
        string url = "social/get_kill_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 日击杀排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetKillDayRankList(HttpCallBack callBack)
    {
        // Daily kills ranking.
        string url = "social/get_kill_day_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 总MVP排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetMvpRankList(HttpCallBack callBack)
    {
        // Total MVP ranking.
        string url = "social/get_mvp_sum_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 周MVP排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetMvpWeekRankList(HttpCallBack callBack)
    {
        // Weekly MVP ranking.
        string url = "social/get_mvp_week_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }

    /// <summary>
    /// 日MVP排行
    /// </summary>
    /// <param name="callBack"></param>
    public void HttpReqGetMvpDayRankList(HttpCallBack callBack)
    {
        // Daily MVP ranking.
        string url = "social/get_mvp_day_top";
        string appUrl = FormatUrl(url);
        string endUrl = GetEndUrlName(url);
        DebugLog(">>>http req " + appUrl);
        HttpClient.New(appUrl, endUrl, false).Request(callBack, "appid", appID, "uid", LocalDataMgr.UID, "session", Session);
    }
    #endregion
}
