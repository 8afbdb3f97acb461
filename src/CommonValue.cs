/*
 * Central store of game-wide settings. The three server URLs come from the GAME_SERVER_URL
 * environment variable when it is set, and from built-in defaults otherwise. Most other values are
 * read lazily from GameConfig by key on first access and cached in a private static field, whose
 * default (0, null or empty) means "not loaded yet". Each such getter needs GameConfig.Parse to
 * have run with its key present; otherwise GameConfig.Get returns null and reading Value throws
 * NullReferenceException. The remaining members are fixed constants and mutable flags.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// 一些公共变量
/// </summary>
public class CommonValue
{
    /// <summary>
    /// 服务器地址设置：环境变量 GAME_SERVER_URL（如本机的测试服 http://127.0.0.1:8765/），没有时用正式地址。
    /// 账号服务器、资源下载和二维码请求都按它走。NetworkUpdater 在解析配置前就创建，所以不放在 GameConfig 里。
    /// </summary>
    private static string ServerSetting = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
    /// <summary>
    /// The ?? operator falls back only when the variable is absent. Any non-null value, even an
    /// empty one, replaces all three URLs at once.
    /// </summary>
    public static string AccountServerUrl = ServerSetting ?? "https://account.gameservice.example/";
    public static string ResDomainUrl = ServerSetting ?? "https://cdn.studio.example/Assets/bombman/";
    public static string QRServerUrl = ServerSetting ?? "http://api.k780.com:88/";

    /// <summary>
    /// 没有网络的时候显示
    /// </summary>
    private static string m_NoConnection;
    public static string NoConnection
    {
        get
        {
            // A configured empty string counts as not loaded, so GameConfig is consulted again on
            // every access.
            if (string.IsNullOrEmpty(m_NoConnection))
            {
                m_NoConnection = GameConfig.Get("NoConnection").Value;
            }
            return m_NoConnection;
        }
    }
    private static string m_ClientVersion;
    public static string ClientVersion
    {
        get
        {
            if (string.IsNullOrEmpty(m_ClientVersion))
            {
                // Cached after the first non-empty read, so a later GameConfig.Parse with a
                // different value is not seen here.
                m_ClientVersion = GameConfig.Get("ClientVersion").Value;
            }
            return m_ClientVersion;
        }
    }

    private static uint m_BattleTime;
    public static uint BattleTime
    {
        get
        {
            // 0 doubles as the not-loaded marker, so a configured BattleTime of 0 is read again on
            // every access. Text that is not a non-negative integer throws from Convert.ToUInt32;
            // for example, -1 gives OverflowException.
            if (m_BattleTime == 0)
            {
                m_BattleTime = Convert.ToUInt32(GameConfig.Get("BattleTime").Value);
            }
            return m_BattleTime;
        }
    }
    private static uint m_RelifeTime;
    public static uint RelifeTime
    {
        get
        {
            // For a uint, the <= 0 test is the same as == 0, so this behaves like the other
            // load-on-zero getters.
            if (m_RelifeTime <= 0)
            {
                m_RelifeTime = Convert.ToUInt32(GameConfig.Get("RelifeTime").Value);
            }
            return m_RelifeTime;
        }
    }
    private static uint m_ShowDeadPanelTime;
    public static uint ShowDeadPanelTime
    {
        get
        {
            if (m_ShowDeadPanelTime == 0)
            {
                // An empty Value throws FormatException rather than yielding 0, as in every uint
                // setting here.
                m_ShowDeadPanelTime = Convert.ToUInt32(GameConfig.Get("ShowDeadPanelTime").Value);
            }
            return m_ShowDeadPanelTime;
        }
    }
    private static uint m_DyingTime;
    public static uint DyingTime
    {
        get
        {
            if (m_DyingTime == 0)
            {
                // Once a non-zero value is cached, GameConfig is never read for this key again.
                m_DyingTime = Convert.ToUInt32(GameConfig.Get("DyingTime").Value);
            }
            return m_DyingTime;
        }
    }

    static uint[] m_roleIDs;
    public static uint[] roleIDs
    {
        get
        {
            if (m_roleIDs == null)
            {
                // Example: " 3, 5,,7" trims to "3, 5,,7" and splits into "3", " 5" and "7", with
                // the empty entry dropped. Convert.ToUInt32 accepts the leading space, giving {3,
                // 5, 7}.
                string[] str = GameConfig.Get("roleIDs").Value.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                m_roleIDs = new uint[str.Length];
                for (int i = 0; i < m_roleIDs.Length; i++)
                {
                    m_roleIDs[i] = Convert.ToUInt32(str[i]);
                }
            }
            // Returns the cached array itself, so a caller writing into it changes what every
            // later reader sees.
            return m_roleIDs;
        }
    }

    static uint[] m_skinRoleIDs;
    public static uint[] skinRoleIDs
    {
        get
        {
            if (m_skinRoleIDs == null)
            {
                // Parsed the same way as roleIDs. An empty Value gives a zero-length array, which
                // stays cached because it is not null.
                string[] str = GameConfig.Get("skinRoleIDs").Value.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                m_skinRoleIDs = new uint[str.Length];
                for (int i = 0; i < m_skinRoleIDs.Length; i++)
                {
                    m_skinRoleIDs[i] = Convert.ToUInt32(str[i]);
                }
            }
            return m_skinRoleIDs;
        }
    }
    private static bool isReadShowErrorCode;
    public static bool m_ShowErrorCode;
    public static bool ShowErrorCode
    {
        get
        {
            // A separate flag marks the read, so a configured false is cached instead of reloaded.
            // The flag is set before parsing, so if Convert.ToBoolean throws, later calls return
            // false without retrying.
            if (!isReadShowErrorCode)
            {
                isReadShowErrorCode = true;
                // Accepts true or false in any letter case; other text, such as 1, throws
                // FormatException.
                m_ShowErrorCode = Convert.ToBoolean(GameConfig.Get("ShowErrorCode").Value);
            }
            return m_ShowErrorCode;
        }
    }

    public static bool m_ShowDebugBtn;
    public static bool ShowDebugBtn
    {
        get
        {
            // Unlike ShowErrorCode, this reads GameConfig on every access and overwrites the
            // public field each time.
            m_ShowDebugBtn = Convert.ToBoolean(GameConfig.Get("ShowDebugBtn").Value);
            return m_ShowDebugBtn;
        }
    }
    private static uint m_WarningStar = 0;
    public static uint WarningStar
    {
        get
        {
            if (m_WarningStar == 0)
            {
                // WarningStar and the point settings below each follow the same load-on-zero
                // pattern under their own GameConfig key.
                m_WarningStar = Convert.ToUInt32(GameConfig.Get("WarningStar").Value);
            }
            return m_WarningStar;
        }
    }
    private static uint m_DestroyBoxPointMin = 0;
    public static uint DestroyBoxPointMin
    {
        get
        {
            if (m_DestroyBoxPointMin == 0)
            {
                // The Min and Max values are loaded independently of each other under separate
                // keys.
                m_DestroyBoxPointMin = Convert.ToUInt32(GameConfig.Get("DestroyBoxPointMin").Value);
            }
            return m_DestroyBoxPointMin;
        }
    }
    private static uint m_DestroyBoxPointMax = 0;
    public static uint DestroyBoxPointMax
    {
        get
        {
            if (m_DestroyBoxPointMax == 0)
            {
                m_DestroyBoxPointMax = Convert.ToUInt32(GameConfig.Get("DestroyBoxPointMax").Value);
            }
            return m_DestroyBoxPointMax;
        }
    }
    private static uint m_GetPropPointMin = 0;
    public static uint GetPropPointMin
    {
        get
        {
            if (m_GetPropPointMin == 0)
            {
                m_GetPropPointMin = Convert.ToUInt32(GameConfig.Get("GetPropPointMin").Value);
            }
            return m_GetPropPointMin;
        }
    }
    private static uint m_GetPropPointMax = 0;
    public static uint GetPropPointMax
    {
        get
        {
            if (m_GetPropPointMax == 0)
            {
                m_GetPropPointMax = Convert.ToUInt32(GameConfig.Get("GetPropPointMax").Value);
            }
            return m_GetPropPointMax;
        }
    }
    private static uint m_KillPlayerMinPoint = 0;
    public static uint KillPlayerMinPoint
    {
        get
        {
            if (m_KillPlayerMinPoint == 0)
            {
                m_KillPlayerMinPoint = Convert.ToUInt32(GameConfig.Get("KillPlayerMinPoint").Value);
            }
            return m_KillPlayerMinPoint;
        }
    }
    private static uint m_FirstBloodPoint = 0;
    public static uint FirstBloodPoint
    {
        get
        {
            if (m_FirstBloodPoint == 0)
            {
                m_FirstBloodPoint = Convert.ToUInt32(GameConfig.Get("FirstBloodPoint").Value);
            }
            return m_FirstBloodPoint;
        }
    }
    private static uint m_StopContinusKillPoint = 0;
    public static uint StopContinusKillPoint
    {
        get
        {
            if (m_StopContinusKillPoint == 0)
            {
                m_StopContinusKillPoint = Convert.ToUInt32(GameConfig.Get("StopContinusKillPoint").Value);
            }
            return m_StopContinusKillPoint;
        }
    }
    private static uint m_DropProbability = 0;
    public static uint DropProbability
    {
        get
        {
            if (m_DropProbability == 0)
            {
                // Stored as an unsigned integer, so a fractional value such as 0.5 in the config
                // throws FormatException.
                m_DropProbability = Convert.ToUInt32(GameConfig.Get("DropProbability").Value);
            }
            return m_DropProbability;
        }
    }

    static uint[] m_propIDs;
    public static uint[] propIDs
    {
        get
        {
            if (m_propIDs == null)
            {
                // propIDs and randomPropIDs use separate keys and are parsed independently into
                // their own cached arrays, with the same splitting rules as roleIDs.
                string[] str = GameConfig.Get("propIDs").Value.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                m_propIDs = new uint[str.Length];
                for (int i = 0; i < m_propIDs.Length; i++)
                {
                    m_propIDs[i] = Convert.ToUInt32(str[i]);
                }
            }
            return m_propIDs;
        }
    }
    static uint[] m_randomPropIDs;
    public static uint[] randomPropIDs
    {
        get
        {
            if (m_randomPropIDs == null)
            {
                string[] str = GameConfig.Get("randomPropIDs").Value.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                m_randomPropIDs = new uint[str.Length];
                for (int i = 0; i < m_randomPropIDs.Length; i++)
                {
                    m_randomPropIDs[i] = Convert.ToUInt32(str[i]);
                }
            }
            return m_randomPropIDs;
        }
    }

    private static uint m_bluePointID;
    public static uint bluePointID
    {
        get
        {
            if (m_bluePointID == 0)
            {
                // The blue, red and violet ids are cached separately; an id configured as 0 is
                // looked up again on every access.
                m_bluePointID = Convert.ToUInt32(GameConfig.Get("bluePointID").Value);
            }
            return m_bluePointID;
        }
    }
    private static uint m_redPointID;
    public static uint redPointID
    {
        get
        {
            if (m_redPointID == 0)
            {
                m_redPointID = Convert.ToUInt32(GameConfig.Get("redPointID").Value);
            }
            return m_redPointID;
        }
    }
    private static uint m_violetPointID;
    public static uint violetPointID
    {
        get
        {
            if (m_violetPointID == 0)
            {
                m_violetPointID = Convert.ToUInt32(GameConfig.Get("violetPointID").Value);
            }
            return m_violetPointID;
        }
    }

    static uint m_DeadDropPropRange;
    public static uint DeadDropPropRange
    {
        get
        {
            if (m_DeadDropPropRange == 0)
            {
                // The two drop ranges are separate keys, read once each when first non-zero.
                m_DeadDropPropRange = Convert.ToUInt32(GameConfig.Get("DeadDropPropRange").Value);
            }
            return m_DeadDropPropRange;
        }
    }

    static uint m_KillDropPropRange;
    public static uint KillDropPropRange
    {
        get
        {
            if (m_KillDropPropRange == 0)
            {
                m_KillDropPropRange = Convert.ToUInt32(GameConfig.Get("KillDropPropRange").Value);
            }
            return m_KillDropPropRange;
        }
    }

    static uint m_PlayerTopBallNum;
    public static uint PlayerTopBallNum
    {
        get
        {
            if (m_PlayerTopBallNum == 0)
            {
                // PlayerTopBallNum and PlayerTopBallPower are whole numbers; a decimal value in
                // the config throws FormatException.
                m_PlayerTopBallNum = Convert.ToUInt32(GameConfig.Get("PlayerTopBallNum").Value);
            }
            return m_PlayerTopBallNum;
        }
    }

    static uint m_PlayerTopBallPower;
    public static uint PlayerTopBallPower
    {
        get
        {
            if (m_PlayerTopBallPower == 0)
            {
                m_PlayerTopBallPower = Convert.ToUInt32(GameConfig.Get("PlayerTopBallPower").Value);
            }
            return m_PlayerTopBallPower;
        }
    }
    static float m_PlayerStartSpeed;
    public static float PlayerStartSpeed
    {
        get
        {
            if (m_PlayerStartSpeed == 0)
            {
                // Float settings parse with the invariant culture, so a dot is always the decimal
                // separator whatever the device locale. A value of 0 still means not loaded.
                m_PlayerStartSpeed = Convert.ToSingle(GameConfig.Get("PlayerStartSpeed").Value, CultureInfo.InvariantCulture);
            }
            return m_PlayerStartSpeed;
        }
    }
    static float m_PlayerTopSpeed;
    public static float PlayerTopSpeed
    {
        get
        {
            if (m_PlayerTopSpeed == 0)
            {
                m_PlayerTopSpeed = Convert.ToSingle(GameConfig.Get("PlayerTopSpeed").Value, CultureInfo.InvariantCulture);
            }
            return m_PlayerTopSpeed;
        }
    }
    static float m_ShoeAddSpeed;
    public static float ShoeAddSpeed
    {
        get
        {
            if (m_ShoeAddSpeed == 0)
            {
                m_ShoeAddSpeed = Convert.ToSingle(GameConfig.Get("ShoeAddSpeed").Value, CultureInfo.InvariantCulture);
            }
            return m_ShoeAddSpeed;
        }
    }
    static float m_FlyPropSpeed;
    public static float FlyPropSpeed
    {
        get
        {
            if (m_FlyPropSpeed == 0)
            {
                m_FlyPropSpeed = Convert.ToSingle(GameConfig.Get("FlyPropSpeed").Value, CultureInfo.InvariantCulture);
            }
            return m_FlyPropSpeed;
        }
    }

    static uint m_AIWalkRange;
    public static uint AIWalkRange
    {
        get
        {
            if (m_AIWalkRange == 0)
            {
                // AIWalkRange and TryGetPropRange are unsigned integers, while the AI timing and
                // speed settings below are floats.
                m_AIWalkRange = Convert.ToUInt32(GameConfig.Get("AIWalkRange").Value);
            }
            return m_AIWalkRange;
        }
    }
    static uint m_TryGetPropRange;
    public static uint TryGetPropRange
    {
        get
        {
            if (m_TryGetPropRange == 0)
            {
                m_TryGetPropRange = Convert.ToUInt32(GameConfig.Get("TryGetPropRange").Value);
            }
            return m_TryGetPropRange;
        }
    }
    static float m_TryAttackTime;
    public static float TryAttackTime
    {
        get
        {
            if (m_TryAttackTime == 0)
            {
                m_TryAttackTime = Convert.ToSingle(GameConfig.Get("TryAttackTime").Value, CultureInfo.InvariantCulture);
            }
            return m_TryAttackTime;
        }
    }
    static float m_WalkTime;
    public static float WalkTime
    {
        get
        {
            if (m_WalkTime == 0)
            {
                m_WalkTime = Convert.ToSingle(GameConfig.Get("WalkTime").Value, CultureInfo.InvariantCulture);
            }
            return m_WalkTime;
        }
    }
    static float m_AISpeedFactor;
    public static float AISpeedFactor
    {
        get
        {
            if (m_AISpeedFactor == 0)
            {
                m_AISpeedFactor = Convert.ToSingle(GameConfig.Get("AISpeedFactor").Value, CultureInfo.InvariantCulture);
            }
            return m_AISpeedFactor;
        }
    }

    static int m_GuidePanelCount = 0;
    public static int GuidePanelCount
    {
        get
        {
            if (m_GuidePanelCount == 0)
            {
                // Read as a signed int, so a negative count is cached, because only 0 triggers a
                // reload.
                m_GuidePanelCount = System.Convert.ToInt32(GameConfig.Get("GuidePanelCount").Value);
            }
            return m_GuidePanelCount;
        }
    }

    public static Type GetValueType(string type)
    {
        // Matching ignores surrounding spaces and letter case, so " Float " gives typeof(float).
        // Any other name gives null, and a null argument throws NullReferenceException.
        switch (type.Trim().ToLower())
        {
            case ("float"):
                return typeof(float);
            case ("int"):
                return typeof(int);
            case ("bool"):
                return typeof(bool);
            case ("uint"):
                return typeof(uint);
            default:
                {
                    return null;
                }
        }
    }

    public static readonly string GameName = "BomberMan";
    public static string ChannelName
    {
        get
        {
            return "paopaoren";
        }
    }

    public static readonly string ResWebUrl = "https://cdn.gamefiles.example/bombman/";
    public static readonly string ABListFileName = "bbfiles.txt";

    public static readonly bool OnLineMode = false;
    public static readonly bool PublishWithoutAssetBundle = true;
    public static readonly bool ForceUpdate = false;
    public static readonly bool UseAssetBundle = false;

    /// <summary>
    /// Writable runtime flags that start false and are not loaded from configuration.
    /// </summary>
    public static bool IsShowLog = false;
    public static bool IsReceiveLog = false;
    public static bool HasShowNotice = false;

    public static readonly int Female = 2;

    public static readonly float SamplePositionDistance = 0.5f;
    public static readonly float PlayerOffset = 0.08f;
    public static readonly float WarningBoxHeight = 0.08f;
    public static readonly float LinkBomb = 0.1f;
    public static readonly float FixedNpcOffset = 0.5f;

    public static readonly float StandBoxHeight = 0.03f;

    public static readonly int crownYOffset = 136;
    public static readonly int nameYOffset = 100;
    public static readonly int pickUpYOffset = 80;
    public static readonly int goldCircle = 100;

    /// <summary>
    /// Six avatar sprite names; code picking one at random must keep the index in 0..5.
    /// </summary>
    public static readonly string[] randomIconNames = new string[]
    {
        "y-touxiang1",
        "y-touxiang2",
        "y-touxiang3",
        "y-touxiang4",
        "y-touxiang5",
        "y-touxiang6",
    };

    /// <summary>
    /// Each index equals the digit it draws, so numSpName[7] is "x-7". The F and Achievement sets
    /// use the same 0–9 layout with other prefixes.
    /// </summary>
    public static String[] numSpName = new string[] { "x-0", "x-1", "x-2", "x-3", "x-4", "x-5", "x-6", "x-7", "x-8", "x-9" };
    public static String[] numSpNameF = new string[] { "f-0", "f-1", "f-2", "f-3", "f-4", "f-5", "f-6", "f-7", "f-8", "f-9" };
    public static String[] numSpNameAchievement = new string[] { "j-0", "j-1", "j-2", "j-3", "j-4", "j-5", "j-6", "j-7", "j-8", "j-9" };

    /// <summary>
    /// Five ids in each list; the first entries differ (701 versus 101) and the remaining four
    /// match.
    /// </summary>
    public static int[] bombConfigIDs = new int[] { 701, 102, 103, 104, 105 }; 
    public static int[] bombFxConfigIDs = new int[] { 101, 102, 103, 104, 105 }; 

    /// <summary>
    /// Both counts are plain mutable statics with fixed starting values, not read from GameConfig.
    /// </summary>
    public static int ShowContinuousKillCount = 4;

    public static int ShowMaxKilllCount = 9;
}
