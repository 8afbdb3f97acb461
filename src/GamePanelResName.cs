/// <summary>
/// Name keys for the game's UI panels. Each key is a static string equal to its field name, and the
/// panels pass it to UIManager's ShowUI and CloseUI to open or close a panel. The value must match
/// the name UIManager uses for that panel, so renaming a field is safe but changing a string is
/// not. Because the fields are static readonly and not const, they cannot be used as case labels in
/// a switch.
/// </summary>
public class GamePanelResName
{
    public static readonly string LoginPanel = "LoginPanel";
    /// <summary>
    /// DeadPanel's switch button opens this panel with BattleReadyOpenType.HeroDead as its
    /// argument.
    /// </summary>
    public static readonly string BattleReadyPanel = "BattleReadyPanel";  
    public static readonly string BattlePanel = "BattlePanel";
    /// <summary>
    /// DeadPanel closes itself through this key from its home, continue and switch handlers and
    /// when battle time runs out.
    /// </summary>
    public static readonly string DeadPanel = "DeadPanel";
    /// <summary>
    /// EndPanel expects a BattleReport as its ShowUI argument.
    /// </summary>
    public static readonly string EndPanel = "EndPanel";

    public static readonly string LoadingPanel = "LoadingPanel";
    public static readonly string RankPanel = "RankPanel";
    public static readonly string UserPanel = "UserPanel";
    public static readonly string RegisterPanel = "RegisterPanel";

    /// <summary>
    /// DialogPanel expects a string array argument holding the dialog type followed by the message.
    /// </summary>
    public static readonly string DialogPanel = "DialogPanel";

    public static readonly string ConfirmPanel = "ConfirmPanel";
    public static readonly string SecurityPanel = "SecurityPanel";

    public static readonly string OperationTipsPanel = "OperationTipsPanel";
    public static readonly string ChangeBindPanel = "ChangeBindPanel";
    /// <summary>
    /// The two-step code-verification flow. GetCodePanel1 receives the key of the panel to open
    /// after verification and passes it on, together with the phone number, to GetCodePanel2. The
    /// back button of GetCodePanel2 returns that key to GetCodePanel1, so the target survives going
    /// back and forth.
    /// </summary>
    public static readonly string GetCodePanel1 = "GetCodePanel1";
    public static readonly string GetCodePanel2 = "GetCodePanel2";

    public static readonly string ChangeNamePanel = "ChangeNamePanel";
    public static readonly string ChangePasswordPanel = "ChangePasswordPanel";

    public static readonly string PhotoPanel = "PhotoPanel";

    public static readonly string NewLoginPanel = "NewLoginPanel";

    public static readonly string LevelTipsPanel = "LevelTipsPanel";
    public static readonly string RankTipsPanel = "RankTipsPanel";

    public static readonly string OperatingPanel = "OperatingPanel";//操作面板

    public static readonly string ResLoadingPanel = "ResLoadingPanel";

    public static readonly string NewEndPanel = "NewEndPanel";

    public static readonly string PolicyPanel = "PolicyPanel";

    //击杀提示面板
    public static readonly string KillShowPanel = "KillShowPanel";

    public static readonly string NoticePanel = "NoticePanel";

    public static readonly string CombatGainsPanel = "CombatGainsPanel";//战斗收益面板

    public static readonly string LevelDescriptionPanel = "LevelDescriptionPanel";
    public static readonly string GuidePanel = "GuidePanel";

    public static readonly string PersonalCenterPanel = "PersonalCenterPanel";//个人中心
    
    #region 新聊天
    /// <summary>
    /// The groups below follow the same rule: each value repeats its field name.
    /// </summary>
    public static readonly string UserInfoPopPanel = "UserInfoPopPanel";
    public static readonly string MiniDialogPopPanel = "MiniDialogPopPanel";
    public static readonly string BigDialogPopPanel = "BigDialogPopPanel";
    public static readonly string LikeCheckPopPanel = "LikeCheckPopPanel";
    public static readonly string HeadIconsPopPanel = "HeadIconsPopPanel";
    public static readonly string PaoPaoHelpPopPanel = "PaoPaoHelpPopPanel";
    public static readonly string UploadPicturePopPanel = "UploadPicturePopPanel";
    public static readonly string RecordVoicePopPanel = "RecordVoicePopPanel";
    public static readonly string MessageReportPopPanel = "MessageReportPopPanel";
    public static readonly string MessageHelpPopPanel = "MessageHelpPopPanel";
    public static readonly string RemarkEditPopPanel = "RemarkEditPopPanel";
    public static readonly string RelationPanel = "RelationPanel";
    public static readonly string FindFriendPopPanel = "FindFriendPopPanel";
    public static readonly string TechniqueScoreHelpPopPanel = "TechniqueScoreHelpPopPanel";
    public static readonly string AddressBookPopPanel = "AddressBookPopPanel";
    #endregion
    
    #region 魔豆屋
    public static readonly string MagicRoomPanel = "MagicRoomPanel";
    public static readonly string MagicRoomGoodsPopPanel = "MagicRoomGoodsPopPanel";
    #endregion

    #region 签到
    public static readonly string SignPanel = "SignPanel";
    public static readonly string SignByMoneyPopPanel = "SignByMoneyPopPanel";
    public static readonly string SignGotAwardPopPanel = "SignGotAwardPopPanel";
    public static readonly string SignAccumulativeAwardPanel = "SignAccumulativeAwardPanel";

    public static readonly string MoneyContentPopPanel = "MoneyContentPopPanel";

    #endregion

    #region 趣味泡池
    public static readonly string PaoPaoTangPanel = "PaoPaoTangPanel";

    #endregion

    public static readonly string InvitePhoneUserPanel = "InvitePhoneUserPanel";
    
    #region 勋章
    public static readonly string AchievementPanel = "AchievementPanel";
    #endregion
}
