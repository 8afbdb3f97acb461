/*
 * Holds the player's local profile and settings as static fields on LocalDataMgr, mostly mirrored
 * to Unity PlayerPrefs under keys named after the properties. It also defines EventName, a set of
 * string keys passed to EventManager.FireEvent. Init reads most saved keys straight into the
 * backing fields, so loading fires no events and writes nothing. After that, most setters assign
 * the field and call PlayerPrefs.Save; the setters of Star, UserName, Touxiang and HeadImage also
 * fire a change event. A saved account list is kept as one escaped string of colon-separated
 * 'id,account,pass' entries. Clear and UserLoginOut reset the store to fixed values.
 */
using System;
using UnityEngine;

/// <summary>
/// 事件定义
/// </summary>
public class EventName
{
    /// <summary>
    /// 炸弹数目改变
    /// </summary>
    public const string BallNumChange = "BallNumChange";

    /// <summary>
    /// 炸弹威力改变
    /// </summary>
    public const string BallPowerChange = "BallPowerChange";

    /// <summary>
    /// 速度改变
    /// </summary>
    public const string SpeedChange = "SpeedChange";

    /// <summary>
    /// 属性类型改变
    /// </summary>
    public const string PropTypeChange = "PropTypeChange";

    /// <summary>
    /// 属性数值改变
    /// </summary>
    public const string PropNumChange = "PropNumChange";

    /// <summary>
    /// 战斗剩余时间改变
    /// </summary>
    public const string BattleTimeLeftChange = "BattleTimeLeftChange";

    /// <summary>
    /// 游戏开始
    /// </summary>
    public const string GameStart = "GameStart";

    /// <summary>
    /// 游戏结束
    /// </summary>
    public const string GameOver = "GameOver";

    /// <summary>
    /// 技能CD重置
    /// </summary>    
    public const string SkillCDReset = "SkillCDReset";

    /// <summary>
    /// 选择的角色ID改变
    /// </summary>
    public const string ChooseRoleIDChange = "ChooseRoleIDChange";

    /// <summary>
    /// //战斗表情
    /// </summary>
    public const string BattlePointChange = "BattlePointChange";

    /// <summary>
    /// 注销和重新登录
    /// </summary>
    public const string UnregisterAndRelogin = "UnregisterAndRelogin";

    /// <summary>
    /// 注册
    /// </summary>
    public const string RegisterChange = "RegisterChange";

    /// <summary>
    /// 玩家的user改变
    /// </summary>
    public const string UserNameChange = "UserNameChange";

    /// <summary>
    /// 玩家sex改变
    /// </summary>
    public const string SexChange = "SexChange";

    /// <summary>
    /// 玩家age改变
    /// </summary>
    public const string AgeChange = "AgeChange";

    /// <summary>
    /// 手机号改变
    /// </summary>
    public const string PhoneChange = "PhoneChange";

    /// <summary>
    /// 玩家头像改变
    /// </summary>
    public const string TouXiangChange = "TouXiangChange";

    /// <summary>
    /// 左右手设置
    /// </summary>
    public const string LeftRightSetChange = "LeftRightSetChange";

    /// <summary>
    /// 透明度设置
    /// </summary>
    public const string AlphaSetChange = "AlphaSetChange";

    /// <summary>
    /// 获得游戏服列表
    /// </summary>
    public const string GetGameServerList = "GetGameServerList";

    /// <summary>
    /// 获得排行榜数据
    /// </summary>
    public const string GetRank = "GetRank";

    /// <summary>
    /// 加载进度值改变
    /// </summary>
    public const string LoadingProgressValue = "LoadingProgressValue";

    /// <summary>
    /// 获取对战记录
    /// </summary>
    public const string GetBattleReport = "GetBattleReport";

    /// <summary>
    /// 星星数改变
    /// </summary>
    public const string StarNumChange = "StarNumChange";

    /// <summary>
    /// 播放背景音乐改变
    /// </summary>
    public const string BgSoundChange = "BgSoundChange";
    /// <summary>
    /// 加载资源
    /// </summary>
    public const string LoadResChange = "LoadResChange";

    /// <summary>
    /// 连接和登录游戏服务器
    /// </summary>
    public const string ConnectAndLoginGameerver = "ConnectAndLoginGameerver";

    /// <summary>
    /// 使用充值
    /// </summary>
    public const string ShowGoldCollect = "ShowGoldCollect";

    /// <summary>
    /// 设置小地图
    /// </summary>
    public const string ShowMinimap = "ShowMinimap";

    /// <summary>
    /// 对战结算收益
    /// </summary>
    public const string GetCombatGains = "GetCombatGains";

    /// <summary>
    /// 英雄死亡
    /// </summary>
    public const string HeroDying = "HeroDying";

    /// <summary>
    /// 今日最好成绩
    /// </summary>
    public const string GetTodayBest = "GetTodayBest";

    /// <summary>
    /// 使用物品
    /// </summary>
    public const string UseGoodsChanged = "UseGoodsChanged";

}

/// <summary>
/// 本地数据
/// </summary>
public class LocalDataMgr
{
    public static int userVer;

    // 选择的角色ID
    private static int roleID;
    /// <summary>
    /// 选择的角色ID
    /// </summary>
    public static int RoleID
    {
        get
        {
            return roleID;
        }
        // The field is assigned before the config lookup, so the in-memory role ID changes even
        // when the early return below skips the rest.
        set
        {
            roleID = value;
            RoleConfig roleConfig = RoleConfig.Get(roleID);
            // Without a config, or with Skill 0, nothing after this line runs. skillID keeps its
            // previous value and "carrerId" is not rewritten, so a later Init reloads the older
            // ID.
            if (roleConfig == null || roleConfig.Skill == 0) return;
            skillID = roleConfig.Skill;

            PlayerPrefs.SetInt("carrerId", roleID);
            PlayerPrefs.Save();
        }
    }

    // 选择的炸弹ID
    private static int bombID;
    /// <summary>
    /// 选择的炸弹ID
    /// </summary>
    public static int BombID
    {
        get
        {
            return bombID;
        }
        // This is persisted under "BombID" and is separate from the memory-only BombId further
        // down, which UseGoods sets.
        set
        {
            bombID = value;

            PlayerPrefs.SetInt("BombID", bombID);
            PlayerPrefs.Save();
        }
    }

    // 选择的角色炸弹光效ID
    private static int roleFxID;
    /// <summary>
    /// 选择的角色炸弹光效ID
    /// </summary>
    public static int RoleFxID
    {
        get
        {
            return roleFxID;
        }
        set
        {
            roleFxID = value;
            PlayerPrefs.SetInt("RoleFxID", roleFxID);
            PlayerPrefs.Save();
        }
    }

    // 选择的炸弹光效ID
    private static int bombFxID;
    /// <summary>
    /// 选择的炸弹光效ID
    /// </summary>
    public static int BombFxID
    {
        get
        {
            return bombFxID;
        }
        set
        {
            bombFxID = value;
            PlayerPrefs.SetInt("BombFxID", bombFxID);
            PlayerPrefs.Save();
        }
    }

    // 技能ID
    private static int skillID;
    /// <summary>
    /// Read-only. Its only writer here is the RoleID setter, and Init loads roleID without going
    /// through it. So this stays 0 from startup until a RoleID with a configured non-zero skill is
    /// assigned.
    /// </summary>
    public static int SkillID
    {
        get
        {
            return skillID;
        }
    }

    // 昵称
    private static string playerName;
    /// <summary>
    /// 昵称
    /// </summary>
    public static string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            // Null or empty input is ignored, so this setter cannot clear the name; UserLoginOut
            // writes the field and key directly to do that.
            if (!string.IsNullOrEmpty(value))
            {
                playerName = value;

                PlayerPrefs.SetString("PlayerName", playerName);
                PlayerPrefs.Save();
            }
        }
    }

    // 游戏服IP
    private static string gameServerIP;
    /// <summary>
    /// 游戏服IP
    /// </summary>
    public static string GameServerIP
    {
        get
        {
            return gameServerIP;
        }
        set
        {
            gameServerIP = value;

            PlayerPrefs.SetString("GameServerIP", gameServerIP);
            PlayerPrefs.Save();
        }
    }

    // 游戏服port
    private static int gameServerPort;
    /// <summary>
    /// 游戏服port
    /// </summary>
    public static int GameServerPort
    {
        get
        {
            return gameServerPort;
        }
        set
        {
            gameServerPort = value;

            PlayerPrefs.SetInt("GameServerPort", gameServerPort);
            PlayerPrefs.Save();
        }
    }

    // 星星数目
    private static int star;
    /// <summary>
    /// 星星数目
    /// </summary>
    public static int Star
    {
        get
        {
            return star;
        }
        set
        {
            star = value;
            // The event fires after the field is set, so listeners reading Star get the new value.
            Singleton<EventManager>.Instance.FireEvent(EventName.StarNumChange);

            PlayerPrefs.SetInt("Star", star);
            PlayerPrefs.Save();
        }
    }

    // UID
    private static string uid;
    /// <summary>
    /// UID
    /// </summary>
    public static string UID
    {
        get
        {
            return uid;
        }
        set
        {
            // Empty input is ignored, so once set, the UID can only be emptied by UserLoginOut,
            // which writes the field directly.
            if (!string.IsNullOrEmpty(value))
            {
                uid = value;
                PlayerPrefs.SetString("UID", uid);
                PlayerPrefs.Save();
            }
        }
    }

    // PPID
    private static int ppid;
    /// <summary>
    /// PPID
    /// </summary>
    public static int PPID
    {
        get
        {
            return ppid;
        }
        set
        {
            ppid = value;
            PlayerPrefs.SetInt("PPID", ppid);
            PlayerPrefs.Save();
        }
    }


    // User
    private static string username;
    /// <summary>
    /// User
    /// </summary>
    public static string UserName
    {
        get
        {
            return username;
        }
        set
        {
            // Both the assignment and the UserNameChange event happen only for non-empty names.
            // UserLoginOut clears the field and raises the event itself.
            if (!string.IsNullOrEmpty(value))
            {
                username = value;
                Singleton<EventManager>.Instance.FireEvent(EventName.UserNameChange);
                PlayerPrefs.SetString("UserName", username);
                PlayerPrefs.Save();
            }
        }
    }

    // Password
    private static string password;
    /// <summary>
    /// Password
    /// </summary>
    public static string Password
    {
        get
        {
            return password;
        }
        set
        {
            password = value;
            PlayerPrefs.SetString("Password", password);
            PlayerPrefs.Save();
        }
    }

    // Sex
    private static int sex;
    /// <summary>
    /// Sex
    /// </summary>
    public static int Sex
    {
        get
        {
            return sex;
        }
        set
        {
            sex = value;
            PlayerPrefs.SetInt("Sex", sex);
            PlayerPrefs.Save();
        }
    }

    // Age
    private static int age;
    /// <summary>
    /// Age
    /// </summary>
    public static int Age
    {
        get
        {
            return age;
        }
        set
        {
            age = value;
            PlayerPrefs.SetInt("Age", age);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// json字符串:{id:,user:,pass:}
    /// </summary>
    public static string[] GetAccountList()
    {
        // The stored string is unescaped and split on ':', so each element has the
        // 'id,account,pass' form built by GetAccountStr. The length check matters because
        // splitting an empty string would yield one empty element instead of an empty array.
        string strs = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
        if (strs.Length == 0) return new string[0];
        return strs.Split(':');
    }

    /// <summary>
    /// Adds or updates a stored account keyed by id; an empty account name is ignored. Example:
    /// with "1,a,p:2,b,q" stored, AddAccount("2","b","r") rewrites the second entry to give
    /// "1,a,p:2,b,r", while AddAccount("3","c","s") appends ":3,c,s".
    /// </summary>
    public static void AddAccount(string id, string account, string pass)
    {
        if (!string.IsNullOrEmpty(account))
        {
            string strAcount = GetAccountStr(id, account, pass);
            string idStr = id + ',';
            string acountStr = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
            // Prefixing both sides with ':' matches the id only at the start of an entry. For
            // example, id "1" looks for ":1," and so does not match an entry beginning "11,".
            if (!(":" + acountStr).Contains(":" + idStr))
            {
                // The first entry is stored without a separator, so GetAccountList does not return
                // a leading empty element.
                if (acountStr.Length > 0)
                {
                    PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(acountStr + ':' + strAcount));
                }
                else
                {
                    PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(strAcount));
                }
            }
            else
            {
                string[] items = acountStr.Split(':');
                for (int i = 0; i < items.Length; i++)
                {
                    // Only the first entry whose text starts with id+',' is replaced. The whole
                    // list is then rejoined with ':' and escaped again before it is stored.
                    if (items[i].StartsWith(idStr))
                    {
                        items[i] = strAcount;
                        PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(string.Join(":", items)));
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds one list entry with fields joined by ','. GetAccountList, AddAccount and
    /// DeletAccouont all rely on this exact layout.
    /// </summary>
    private static string GetAccountStr(string id, string account, string pass)
    {
        return id + ',' + account + ',' + pass;
    }

    /// <summary>
    /// Removal is a plain string replace of the whole 'id,account,pass' text, so an entry goes only
    /// when all three values match what is stored. The account whose id equals the current UID is
    /// not removed by this method.
    /// </summary>
    public static void DeletAccouont(string id, string account, string pass)
    {
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(account) || string.IsNullOrEmpty(pass)) return;
        if (id == UID) return;
        string strAcount = GetAccountStr(id, account, pass);
        string idStr = id + ',';
        string acountStr = Uri.UnescapeDataString(PlayerPrefs.GetString("PlayerAccountList", string.Empty));
        if (acountStr.Contains(idStr))
        {
            // An entry after the first is removed together with its leading ':'. For example,
            // deleting "2,b,q" from "1,a,p:2,b,q" leaves "1,a,p". The first entry has no leading
            // ':' and is replaced on its own.
            if (acountStr.Contains(":" + strAcount))
            {
                acountStr = acountStr.Replace(":" + strAcount, string.Empty);
            }
            else
            {
                acountStr = acountStr.Replace(strAcount, string.Empty);
            }
            PlayerPrefs.SetString("PlayerAccountList", Uri.EscapeDataString(acountStr));
        }
    }

    // phone
    private static string phone;
    /// <summary>
    /// phone
    /// </summary>
    public static string Phone
    {
        get
        {
            return phone;
        }
        set
        {
            phone = value;
            PlayerPrefs.SetString("Phone", phone);
            PlayerPrefs.Save();
        }
    }

    // Touxiang
    private static int touxiang;
    /// <summary>
    /// Touxiang
    /// </summary>
    public static int Touxiang
    {
        get
        {
            return touxiang;
        }
        set
        {
            touxiang = value;
            // Fires TouXiangChange, the same argument-less event HeadImage raises, so listeners
            // cannot tell which of the two changed.
            Singleton<EventManager>.Instance.FireEvent(EventName.TouXiangChange);
            PlayerPrefs.SetInt("Touxiang", touxiang);
            PlayerPrefs.Save();
        }
    }

    // HeadImage
    private static int headImage;
    /// <summary>
    /// HeadImage
    /// </summary>
    public static int HeadImage
    {
        get
        {
            return headImage;
        }
        // Memory only: unlike Touxiang, this is neither loaded by Init nor written to PlayerPrefs.
        set
        {
            headImage = value;

            Singleton<EventManager>.Instance.FireEvent(EventName.TouXiangChange);
        }
    }

    // BgSoundOn
    private static int bgSoundOn;
    /// <summary>
    /// BgSoundOn
    /// </summary>
    public static int BgSoundOn
    {
        get
        {
            return bgSoundOn;
        }
        set
        {
            bgSoundOn = value;

            PlayerPrefs.SetInt("BgSoundOn", bgSoundOn);
            PlayerPrefs.Save();
        }
    }

    // GameSoundOn
    private static int gameSoundOn;
    /// <summary>
    /// GameSoundOn
    /// </summary>
    public static int GameSoundOn
    {
        get
        {
            return gameSoundOn;
        }
        set
        {
            gameSoundOn = value;

            PlayerPrefs.SetInt("GameSoundOn", gameSoundOn);
            PlayerPrefs.Save();
        }
    }

    // Alpha
    private static float alpha;
    /// <summary>
    /// Alpha
    /// </summary>
    public static float Alpha
    {
        get
        {
            return alpha;
        }
        // Saved with SetFloat, matching the GetFloat that Init uses to read it back.
        set
        {
            alpha = value;

            PlayerPrefs.SetFloat("Alpha", alpha);
            PlayerPrefs.Save();
        }
    }

    // IsLeft
    private static int isLeft;
    /// <summary>
    /// IsLeft
    /// </summary>
    public static int IsLeft
    {
        get
        {
            return isLeft;
        }
        set
        {
            isLeft = value;
            PlayerPrefs.SetInt("IsLeft", isLeft);
            PlayerPrefs.Save();
        }
    }

    // HistoryMaxKill
    private static int historyMaxKill;
    /// <summary>
    /// HistoryMaxKill
    /// </summary>
    public static int HistoryMaxKill
    {
        get
        {
            return historyMaxKill;
        }
        set
        {
            historyMaxKill = value;
            PlayerPrefs.SetInt("HistoryMaxKill", historyMaxKill);
            PlayerPrefs.Save();
        }
    }

    // HistoryContinuousKill
    private static int historyContinuousKill;
    /// <summary>
    /// HistoryContinuousKill
    /// </summary>
    public static int HistoryContinuousKill
    {
        get
        {
            return historyContinuousKill;
        }
        set
        {
            historyContinuousKill = value;
            PlayerPrefs.SetInt("HistoryContinuousKill", historyContinuousKill);
            PlayerPrefs.Save();
        }
    }

    // HistoryMaxPoint
    private static int historyMaxPoint;
    /// <summary>
    /// HistoryMaxPoint
    /// </summary>
    public static int HistoryMaxPoint
    {
        get
        {
            return historyMaxPoint;
        }
        set
        {
            historyMaxPoint = value;
            PlayerPrefs.SetInt("HistoryMaxPoint", historyMaxPoint);
            PlayerPrefs.Save();
        }
    }

    // SelectedServerName
    private static string selectedServerName;
    /// <summary>
    /// SelectedServerName
    /// </summary>
    public static string SelectedServerName
    {
        get
        {
            return selectedServerName;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                selectedServerName = value;

                PlayerPrefs.SetString("SelectedServerName", selectedServerName);
                PlayerPrefs.Save();
            }
        }
    }

    // GuidePanelCount
    private static int guidePanelCount;
    /// <summary>
    /// GuidePanelCount
    /// </summary>
    public static int GuidePanelCount
    {
        get
        {
            return guidePanelCount;
        }
        set
        {
            guidePanelCount = value;

            PlayerPrefs.SetInt("GuidePanelCount", guidePanelCount);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// 邀请码
    /// </summary>
    private static string qrcode;
    public static string QRCode
    {
        get { return LocalDataMgr.qrcode; }
        // Memory only. Empty input is ignored, so the property cannot clear it, and neither Clear
        // nor UserLoginOut resets it.
        set 
        { 
            if (!string.IsNullOrEmpty(value)) 
            { 
                LocalDataMgr.qrcode = value;
            } 
        }
    }

    // 甜心果
    private static int sweet;
    /// <summary>
    /// 甜心果
    /// </summary>
    public static int Sweet
    {
        get
        {
            return sweet;
        }
        // Sweet, Bean, BombId, RoleEffectId, BombEffectId and MyURL live only in memory. They are
        // not read in Init or written to PlayerPrefs, and Clear and UserLoginOut reset them to 0
        // or empty.
        set
        {
            sweet = value;
        }
    }

    // 甜心豆
    private static int bean;
    /// <summary>
    /// 甜心豆
    /// </summary>
    public static int Bean
    {
        get
        {
            return bean;
        }
        set
        {
            bean = value;
        }
    }

    // 炸弹装饰
    private static int bombId;
    /// <summary>
    /// 炸弹装饰
    /// </summary>
    public static int BombId
    {
        get
        {
            return bombId;
        }
        // Set by UseGoods for goods of type 2; separate from the persisted BombID.
        set
        {
            bombId = value;
        }
    }

    // 角色装饰
    private static int roleEffectId;
    /// <summary>
    /// 角色装饰
    /// </summary>
    public static int RoleEffectId
    {
        get
        {
            return roleEffectId;
        }
        set
        {
            roleEffectId = value;
        }
    }

    // 炸弹特效
    private static int bombEffectId;
    /// <summary>
    /// 炸弹特效
    /// </summary>
    public static int BombEffectId
    {
        get
        {
            return bombEffectId;
        }
        set
        {
            bombEffectId = value;
        }
    }

    // 推广链接
    private static string myurl;
    /// <summary>
    /// 推广链接
    /// </summary>
    public static string MyURL
    {
        get
        {
            return myurl;
        }
        set
        {
            myurl = value;
        }
    }

    public static string ProjectName = "BomberMan";

    

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        // Fields are filled directly rather than through the setters, so loading fires no events,
        // saves nothing and leaves skillID untouched. Each second argument is the value used when
        // the key has never been written.
        playerName = PlayerPrefs.GetString("PlayerName", string.Empty);
        StrUtil.GetName();
        roleID = PlayerPrefs.GetInt("carrerId", 301);
        bombID = PlayerPrefs.GetInt("BombID", 0);
        roleFxID = PlayerPrefs.GetInt("RoleFxID", 0);
        bombFxID = PlayerPrefs.GetInt("BombFxID", 0);
        star = PlayerPrefs.GetInt("Star", 1);
        gameServerIP = PlayerPrefs.GetString("GameServerIP", string.Empty);
        gameServerPort = PlayerPrefs.GetInt("GameServerPort", 0);

        //微端获取是否进入过游戏？uid不为空：uid为空
        uid = PlayerPrefs.GetString("UID", string.Empty);  
        username = PlayerPrefs.GetString("UserName", string.Empty);
        ppid = PlayerPrefs.GetInt("PPID", 0);
        sex = PlayerPrefs.GetInt("Sex", 0);
        age = PlayerPrefs.GetInt("Age", 0);
        password = PlayerPrefs.GetString("Password", string.Empty);
        phone = PlayerPrefs.GetString("Phone", string.Empty);
        touxiang = PlayerPrefs.GetInt("Touxiang", 1);
        bgSoundOn = PlayerPrefs.GetInt("BgSoundOn", 1);
        gameSoundOn = PlayerPrefs.GetInt("GameSoundOn", 1);
        alpha = PlayerPrefs.GetFloat("Alpha", 1.0f);
        isLeft = PlayerPrefs.GetInt("IsLeft", 1);
        selectedServerName = PlayerPrefs.GetString("SelectedServerName", string.Empty);
        // HistoryMaxKill, HistoryContinuousKill and HistoryMaxPoint are not read here, so in
        // memory they stay at 0 until assigned.
        guidePanelCount = PlayerPrefs.GetInt("GuidePanelCount", 0);
        if (string.IsNullOrEmpty(playerName))
        {
            // The generated name goes through the setter, which saves it so later runs reuse it.
            // If StrUtil.GetName returns empty, the setter ignores it and the name stays empty.
            PlayerName = StrUtil.GetName();
        }
    }

    /// <summary>
    /// Maps the goods type to the slot it fills: type 2 sets BombId, 3 sets RoleEffectId, 4 sets
    /// BombEffectId, and any other type sets RoleID. With isUse false the slot is set to 0 instead
    /// of vo.Id; for example, a type-3 item sets RoleEffectId to 0.
    /// </summary>
    public static void UseGoods(GoodsConfig vo, bool isUse = true)
    {
        if (vo.type == 2)
        {
            LocalDataMgr.BombId = isUse ? vo.Id : 0;
        }
        else if (vo.type == 3)
        {
            LocalDataMgr.RoleEffectId = isUse ? vo.Id : 0;
        }
        else if (vo.type == 4)
        {
            LocalDataMgr.BombEffectId = isUse ? vo.Id : 0;
        }
        else
        {
            // Going through the RoleID setter means the role is saved and the skill updated only
            // when RoleConfig has that ID with a non-zero Skill.
            LocalDataMgr.RoleID = isUse ? vo.Id : 0;
        }
        // Raised on every call, whatever the type, with the GoodsConfig as its argument.
        Singleton<EventManager>.Instance.FireEvent(EventName.UseGoodsChanged, vo);
    }

    /// <summary>
    /// 清除缓存
    /// </summary>
    public static void Clear()
    {
        // Overwrites the saved keys with reset values. In memory, only the fields assigned at the
        // end change; the player name, UID, user name and the rest keep their values until Init
        // runs again.
        PlayerPrefs.SetInt("carrerId", 0);
        PlayerPrefs.SetInt("BombID", 0);
        PlayerPrefs.SetInt("RoleFxID", 0);
        PlayerPrefs.SetInt("BombFxID", 0);
        PlayerPrefs.SetString("PlayerName", string.Empty);
        PlayerPrefs.SetString("GameServerIP", string.Empty);
        PlayerPrefs.SetInt("GameServerPort", 0);
        PlayerPrefs.SetInt("Star", 1);
        PlayerPrefs.SetString("UID", string.Empty);
        PlayerPrefs.SetInt("PPID", 0);
        PlayerPrefs.SetString("UserName", string.Empty);
        PlayerPrefs.SetInt("Sex", 0);
        PlayerPrefs.SetInt("Age", 0);
        PlayerPrefs.SetString("Password", string.Empty);
        PlayerPrefs.SetString("Phone", string.Empty);
        PlayerPrefs.SetInt("Touxiang", 1);
        PlayerPrefs.SetInt("BgSoundOn", 1);
        PlayerPrefs.SetInt("GameSoundOn", 1);
        PlayerPrefs.SetInt("Alpha", 1);
        PlayerPrefs.SetFloat("IsLeft", 1);
        PlayerPrefs.SetInt("HistoryMaxKill", 0);
        PlayerPrefs.SetInt("HistoryContinuousKill", 0);
        PlayerPrefs.SetInt("HistoryMaxPoint", 0);
        PlayerPrefs.SetString("SelectedServerName", string.Empty);
        PlayerPrefs.SetInt("GuidePanelCount", 0);

        // The Star and PPID setters call PlayerPrefs.Save, which also writes the direct SetInt and
        // SetString calls above to disk. Star also fires StarNumChange.
        Star = 1;
        PPID = 0;
        Sweet = 0;
        Bean = 0;
        RoleID = 0;
        BombId = 0;
        BombEffectId = 0;
        RoleEffectId = 0;
        MyURL = string.Empty;
    }
    /// <summary>
    /// Resets both the in-memory values and their saved keys.
    /// </summary>
    public static void UserLoginOut()
    {
        RoleID = 0;
        BombID = 0;
        RoleFxID = 0;
        BombFxID = 0;
        // playerName, uid, username and selectedServerName are cleared directly, with their keys
        // written by hand, because their setters ignore empty strings.
        playerName = string.Empty;
        PlayerPrefs.SetString("PlayerName", playerName);
        GameServerIP = string.Empty;
        GameServerPort = 0;
        // Star and Touxiang are reset through their setters, so logging out fires StarNumChange
        // and TouXiangChange.
        Star = 1;
        uid = string.Empty;
        PlayerPrefs.SetString("UID", uid);
        PPID = 0;
        username = string.Empty;
        // Fired by hand because clearing the field directly bypasses the UserName setter that
        // normally raises it.
        Singleton<EventManager>.Instance.FireEvent(EventName.UserNameChange);
        PlayerPrefs.SetString("UserName", username);
        Sex = 0;
        Age = 0;
        Password = string.Empty;
        Phone = string.Empty;
        Touxiang = 1;
        BgSoundOn = 1;
        GameSoundOn = 1;
        Alpha = 1;
        IsLeft = 1;
        HistoryMaxKill = 0;
        HistoryContinuousKill = 0;
        HistoryMaxPoint = 0;
        selectedServerName = string.Empty;
        PlayerPrefs.SetString("SelectedServerName", selectedServerName);
        GuidePanelCount = 0;
        Sweet = 0;
        Bean = 0;
        BombId = 0;
        BombEffectId = 0;
        RoleEffectId = 0;
        MyURL = string.Empty;
    }

    /// <summary>
    /// Builds a multi-line dump with one 'Name:value' line per property, each read through its
    /// getter, starting and ending with a newline. The getters only return fields, so building the
    /// dump changes no state.
    /// </summary>
    public static string ToStringS()
    {
        string r =
         "\nRoleID:" + RoleID
        + "\nBombID:" + BombID
        + "\nRoleFxID:" + RoleFxID
        + "\nBombFxID:" + BombFxID
        + "\nPlayerName:" + PlayerName
        + "\nGameServerIP:" + GameServerIP
        + "\nGameServerPort:" + GameServerPort
        + "\nStar:" + Star
        + "\nUID:" + UID
        + "\nPPID:" + PPID
        + "\nUserName:" + UserName
        + "\nSex:" + Sex
        + "\nAge:" + Age
        + "\nPassword:" + Password
        + "\nPhone:" + Phone
        + "\nTouxiang:" + Touxiang
        + "\nBgSoundOn:" + BgSoundOn
        + "\nGameSoundOn:" + GameSoundOn
        + "\nAlpha:" + Alpha
        + "\nIsLeft:" + IsLeft
        + "\nQRCode:" + QRCode
        + "\nHistoryMaxKill:" + HistoryMaxKill
        + "\nHistoryContinuousKill:" + HistoryContinuousKill
        + "\nHistoryMaxPoint:" + HistoryMaxPoint
        + "\nSelectedServerName:" + SelectedServerName
        + "\nGuidePanelCount:" + GuidePanelCount + "\n";

        return r;
    }
}
