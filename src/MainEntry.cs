/*
 * A persistent entry point that boots the game and runs its per-frame managers. Awake keeps one
 * instance across scene loads and hooks log capture, a click sound for UI buttons and the share
 * result handler. Start shows the resource loading panel and begins resource loading. When
 * resources are ready, analytics, sound and network components start, configs are parsed, and a
 * repeating timer tries to log in. After a successful login the client version is checked; a
 * matching version moves to the Login stage and schedules a server list request, whose result is
 * broadcast as the GetGameServerList event.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using LitJson;
using cn.sharesdk.unity3d;
using System.Collections;

public class MainEntry : MonoBehaviour
{
    public static MainEntry Instance { get; private set; }

    Queue<string> logQueue;
    StringBuilder logSB;

    int tapCount = 0;

    float tapCountResetTime = 3f;

    /// <summary>
    /// Id of the TimerHeap timer currently held, or 0 when none is held.
    /// </summary>
    private uint timeID = 0;
	private uint tryCount = 0;
    private bool IsLoginSuccess = false;

    void Awake()
    {
        // A duplicate destroys itself before registering anything, so only the first instance
        // captures logs and handles shares.
        if (Instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.logMessageReceived += CustomLogCallback;
        UIEventListener.onClickExt = OnClickExtCallBack;
        ImplUtil.ssdk = gameObject.GetComponent<ShareSDK>();
        ImplUtil.ssdk.shareHandler = ShareContentResultHandler;

        MainEntry.Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Everything that needs loaded resources is started from the OnGameResInited callback
        // rather than here.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ResLoadingPanel, null);

        Singleton<GameResMgr>.Instance.Init(OnGameResInited);

        PlatformSDK.Start(gameObject);
    }

    void OnGameResInited()
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ResLoadingPanel);

        InitUMeng();
        InitMonoComponet();

        StartLogin();
    }

    // Update is called once per frame
    void Update()
    {
        Singleton<GameStageMachine>.Instance.Update();
        Singleton<PopMessageItemMgr>.Instance.Update();
        TimerHeap.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // This only applies when the platform SDK does not handle exit itself. The first press
            // shows a warning, and a second press within the same reset window quits.
            if (!PlatformSDK.DoExitGame())
            {
                tapCount++;
                if (tapCount == 1)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("再按一次退出游戏！", PopType.Warning);
                }
                if (tapCount >= 2)
                {
                    Application.Quit();
                }
            }

        }

        // The window counts down all the time rather than from the first press. A press 2.9 s into
        // a 3 s cycle is forgotten 0.1 s later, so the next press warns again.
        tapCountResetTime -= Time.deltaTime;
        if (tapCountResetTime <= 0)
        {
            tapCountResetTime = 3f;
            tapCount = 0;
        }
    }
    Vector2 scrollPosition = Vector2.zero;
    void OnGUI()
    {
        if (CommonValue.IsShowLog)
        {
            if (logSB == null)
            {
                logSB = new StringBuilder(1024 * 1024);
            }
            if (logQueue == null)
            {
                logQueue = new Queue<string>(50);
            }
            // The text is rebuilt from the queue on every OnGUI call. The view is fixed at 667 by
            // 375 over content 1200 high.
            logSB.Remove(0, logSB.Length);
            foreach (string s in logQueue)
            {
                logSB.Append(s);
                logSB.AppendLine();
            }
            scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 667, 375), scrollPosition, new Rect(0, 0, 667, 1200));
            GUI.TextArea(new Rect(new Vector2(0, 0), new Vector2(667, 1200)), logSB.ToString());
            GUI.EndScrollView();
        }
    }

    void LateUpdate()
    {
        Singleton<GameStageMachine>.Instance.LateUpdate();
    }

    void OnApplicationQuit()
    {
        Umeng.GA.ProfileSignOff();
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= CustomLogCallback;
        UIEventListener.onClickExt = null;
    }

    private void CustomLogCallback(string condition, string stackTrace, LogType type)
    {
        if (CommonValue.IsReceiveLog)
        {
            if (logQueue == null)
            {
                logQueue = new Queue<string>(50);
            }

            // Keeps at most the 100 newest messages, dropping the oldest first. Only the message
            // text is stored, not the stack trace.
            if (logQueue.Count >= 100)
            {
                logQueue.Dequeue();
            }
            logQueue.Enqueue(condition);
        }
    }

    private void OnClickExtCallBack(GameObject go)
    {
        SoundManager.instance.PlayEffectSound(SoundType.ButtonClick);
    }

    void InitUMeng()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", CommonValue.ChannelName);
    }

    void InitMonoComponet()
    {
        gameObject.AddComponent<NetworkUpdater>();
        gameObject.AddComponent<SoundManager>();
    }

    void StartLogin()
    {
        Singleton<GameStageMachine>.Instance.Init();

        //解析配置文件
        Singleton<ConfigManager>.Instance.Parse();
        LocalDataMgr.Init();

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel, null);
        Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = 1 });

        // The timer id is kept so that TryLogin and GetClientVersionCallBack can delete the timer
        // later.
        timeID = TimerHeap.AddTimer(100, 1500, TryLogin);
    }

    void TryLogin()
    {
        // tryCount is compared before it is incremented, so calls with counts 0 through 9 send ten
        // requests and the eleventh call removes the timer. A successful login also removes it.
        if (tryCount++ >= 10 || IsLoginSuccess)
        {
            TimerHeap.DelTimer(timeID);
            timeID = 0;
        }
        else
        {
            NetworkUpdater.Instance.HttpReqUIDLogin(ReqLoginCallBack, LocalDataMgr.UID, LocalDataMgr.Password);
        }
    }

    void ReqLoginCallBack(JsonData data)
    {
        // A result of 1 means success, and the other fields are read only then. int.Parse throws
        // FormatException on any non-numeric value.
        int result = int.Parse(data["result"].ToString());
        if (result == 1)
        {
            IsLoginSuccess = true;
            //修改游戏内部数据
            LocalDataMgr.UID = data["uid"].ToString();
            LocalDataMgr.UserName = data["username"].ToString();
            LocalDataMgr.Sex = int.Parse(data["sex"].ToString());
            LocalDataMgr.Age = int.Parse(data["age"].ToString());
            LocalDataMgr.Star = int.Parse(data["star"].ToString());
            LocalDataMgr.PPID = int.Parse(data["ppid"].ToString());
            LocalDataMgr.Touxiang = int.Parse(data["head"].ToString());
            LocalDataMgr.HeadImage = int.Parse(data["head_image"].ToString());
            LocalDataMgr.MyURL = data["myurl"].ToString();
            LocalDataMgr.userVer = int.Parse(data["is_old_user"].ToString());
            NetworkUpdater.Instance.Session = data["session"].ToString();
            Umeng.GA.ProfileSignIn(LocalDataMgr.UID);
            NetworkUpdater.Instance.HttpReqGetClientVersion(GetClientVersionCallBack, LocalDataMgr.UID, CommonValue.ClientVersion);
        }
        else
        {
			LocalDataMgr.UserLoginOut();
			// Resetting the counter gives the retry timer a full ten attempts again after each
			// failed response.
			tryCount = 0;
        }
    }

    public void GetClientVersionCallBack(JsonData obj)
    {
        string ver = obj["version"].ToString();
        // This is an exact string match against the built-in version. Any mismatch shows the
        // update prompt and does not change the stage.
        if (CommonValue.ClientVersion == ver)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
            // Login has succeeded, so the retry timer, if it is still registered, is replaced by
            // the timer for the server list request.
            if (timeID != 0)
            {
                TimerHeap.DelTimer(timeID);
            }
            timeID = TimerHeap.AddTimer(300, 0, TryGetFakeServerList);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new string[] { "已有新的版本，请更新！", "ClientVersionOut" });
        }
    }

    void TryGetFakeServerList()
    {
        NetworkUpdater.Instance.HttpReqGetFakeServerList(GetFakeServerListCallBack,LocalDataMgr.UID);
    }

    public void GetFakeServerListCallBack(JsonData obj)
    {
        Dictionary<string, string> list = new Dictionary<string, string>();
        for (int i = 0; i < obj["list"].Count; i++)
        {
            // Builds a map from server id to server name. A repeated server_id makes
            // Dictionary.Add throw.
            list.Add(obj["list"][i]["server_id"].ToString(), obj["list"][i]["server_name"].ToString());
        }
        Singleton<EventManager>.Instance.FireEvent("GetGameServerList", this, new DictionaryEventArgs<string, string>() { Result = list });
    }

    // 结果反馈回调函数
    void ShareContentResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Only Success, Fail and Cancel produce a message; any other state is ignored.
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(result));
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享成功!", PopType.Common);
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("share fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享失败!", PopType.Common);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("share cancel !");
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享取消!", PopType.Common);
        }
    }

    public void GetNotice(UILabel lbl)
    {
        StartCoroutine(DoGetNotice(lbl));
    }

    IEnumerator DoGetNotice(UILabel lbl)
    {
        // The time stamp in the query changes the URL over time, so a cached response for an
        // earlier URL is not reused.
        string noticeURL = CommonValue.ResWebUrl + MathUtil.GetPlatformDir(Application.platform) + "/Notice.txt?v=" + System.DateTime.Now.ToString("yyyymmddhhmmss");
        WWW www = new WWW(noticeURL);
        yield return www;
        // On a download error, the label keeps its current text.
        if (www.error != null)
        {
            Debug.LogError("下载文件失败:>" + noticeURL);
            yield break;
        }
        lbl.text = www.text;
    }
}
