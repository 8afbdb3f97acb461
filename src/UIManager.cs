/*
 * Singleton registry holding one UIBase per panel name, all created in the constructor. ShowUI and
 * CloseUI look a panel up by name, record whether it is open in ShowPanelNameDict and forward the
 * call; names not registered are ignored. AddChild places a newly loaded prefab under the "UI
 * Root" object, and RemoveChild either hides or destroys an object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI窗口管理器
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private Transform uiParent;
    /// <summary>
    /// Looks up "UI Root" on first use and caches it; if no such object is found, root is null and
    /// reading its transform throws. Unity's null check also makes it look up again after the
    /// cached root is destroyed.
    /// </summary>
    private Transform UIParent
    {
        get
        {
            if (uiParent == null)
            {
                GameObject root = GameObject.Find("UI Root");
                uiParent = root.transform;
            }
            return uiParent;
        }
    }
    /// <summary>
    /// Each panel object here lives as long as the manager; its GameObject is only built on its
    /// first ShowUI.
    /// </summary>
    public Dictionary<string, UIBase> UIDict = new Dictionary<string, UIBase>();    //窗口字典
    /// <summary>
    /// An entry is added on a panel's first ShowUI and set to false by CloseUI, so a missing key
    /// means the panel was never opened through the manager.
    /// </summary>
    public Dictionary<string, bool> ShowPanelNameDict = new Dictionary<string, bool>(); //向导用到

    /// <summary>
    /// 构造赋值
    /// </summary>
    public UIManager()
    {

        // Dictionary.Add throws on a repeated key, so each GamePanelResName value used here must
        // differ or the constructor fails.
        UIDict.Add(GamePanelResName.LoginPanel, new LoginPanel());
        UIDict.Add(GamePanelResName.BattleReadyPanel, new BattleReadyPanel());
        UIDict.Add(GamePanelResName.DeadPanel, new DeadPanel());
        UIDict.Add(GamePanelResName.EndPanel, new EndPanel());
        UIDict.Add(GamePanelResName.LoadingPanel, new LoadingPanel());
        UIDict.Add(GamePanelResName.RankPanel, new RankPanel());
        UIDict.Add(GamePanelResName.UserPanel, new UserPanel());
        UIDict.Add(GamePanelResName.RegisterPanel, new RegisterPanel());
        UIDict.Add(GamePanelResName.DialogPanel, new DialogPanel());
        UIDict.Add(GamePanelResName.ConfirmPanel, new ConfirmPanel());
        UIDict.Add(GamePanelResName.SecurityPanel, new SecurityPanel());
        UIDict.Add(GamePanelResName.OperationTipsPanel, new OperationTipsPanel());
        UIDict.Add(GamePanelResName.ChangeBindPanel, new ChangeBindPanel());
        UIDict.Add(GamePanelResName.GetCodePanel1, new GetCodePanel1());
        UIDict.Add(GamePanelResName.GetCodePanel2, new GetCodePanel2());
        UIDict.Add(GamePanelResName.ChangeNamePanel, new ChangeNamePanel());
        UIDict.Add(GamePanelResName.ChangePasswordPanel, new ChangePasswordPanel());
        UIDict.Add(GamePanelResName.PhotoPanel, new PhotoPanel());
        UIDict.Add(GamePanelResName.NewLoginPanel, new NewLoginPanel());
        UIDict.Add(GamePanelResName.RankTipsPanel, new RankTipsPanel());
        UIDict.Add(GamePanelResName.LevelTipsPanel, new LevelTipsPanel());
        UIDict.Add(GamePanelResName.OperatingPanel, new OperatingPanel());
        UIDict.Add(GamePanelResName.ResLoadingPanel, new ResLoadingPanel());
        UIDict.Add(GamePanelResName.NewEndPanel, new NewEndPanel());
        UIDict.Add(GamePanelResName.PolicyPanel, new PolicyPanel());
        UIDict.Add(GamePanelResName.KillShowPanel, new KillShowPanel());
        UIDict.Add(GamePanelResName.NoticePanel, new NoticePanel());
        UIDict.Add(GamePanelResName.CombatGainsPanel, new CombatGainsPanel());
        UIDict.Add(GamePanelResName.LevelDescriptionPanel, new LevelDescriptionPanel());
        UIDict.Add(GamePanelResName.GuidePanel, new GuidePanel());
        UIDict.Add(GamePanelResName.PersonalCenterPanel, new PersonalCenterPanel()); 
		UIDict.Add(GamePanelResName.PaoPaoHelpPopPanel, new PaoPaoHelpPopPanel());  
        UIDict.Add(GamePanelResName.MiniDialogPopPanel, new MiniDialogPopPanel());   
        UIDict.Add(GamePanelResName.BigDialogPopPanel, new BigDialogPopPanel());   
        UIDict.Add(GamePanelResName.UserInfoPopPanel, new UserInfoPopPanel());    
        UIDict.Add(GamePanelResName.HeadIconsPopPanel, new HeadIconsPopPanel());  
        UIDict.Add(GamePanelResName.UploadPicturePopPanel, new UploadPicturePopPanel());   
        UIDict.Add(GamePanelResName.RecordVoicePopPanel, new RecordVoicePopPanel());   
        UIDict.Add(GamePanelResName.LikeCheckPopPanel, new LikeCheckPopPanel());   
        UIDict.Add(GamePanelResName.MessageHelpPopPanel, new MessageHelpPopPanel());  
        UIDict.Add(GamePanelResName.MessageReportPopPanel, new MessageReportPopPanel());    
        UIDict.Add(GamePanelResName.RelationPanel, new RelationPanel());    
        UIDict.Add(GamePanelResName.FindFriendPopPanel, new FindFriendPopPanel());   
        UIDict.Add(GamePanelResName.TechniqueScoreHelpPopPanel, new TechniqueScoreHelpPopPanel());    
        UIDict.Add(GamePanelResName.AddressBookPopPanel, new AddressBookPopPanel());   
        UIDict.Add(GamePanelResName.MagicRoomPanel, new MagicRoomPanel());  
        UIDict.Add(GamePanelResName.MagicRoomGoodsPopPanel, new MagicRoomGoodsPopPanel());
        UIDict.Add(GamePanelResName.SignPanel, new SignPanel());
        UIDict.Add(GamePanelResName.SignByMoneyPopPanel, new SignByMoneyPopPanel());
        UIDict.Add(GamePanelResName.SignGotAwardPopPanel, new SignGotAwardPopPanel());
        UIDict.Add(GamePanelResName.SignAccumulativeAwardPanel, new SignAccumulativeAwardPanel());
        UIDict.Add(GamePanelResName.MoneyContentPopPanel, new MoneyContentPopPanel());
        UIDict.Add(GamePanelResName.PaoPaoTangPanel, new PaoPaoTangPanel());
        UIDict.Add(GamePanelResName.InvitePhoneUserPanel, new InvitePhoneUserPanel());
        UIDict.Add(GamePanelResName.RemarkEditPopPanel, new RemarkEditPopPanel());
        UIDict.Add(GamePanelResName.AchievementPanel, new AchievementPanel());
    }
    /// <summary>
    /// 显示窗口管理器
    /// </summary>
    /// <param name="uibaseName"></param>
    /// <param name="arg"></param>
    public void ShowUI(string uibaseName, object arg = null)
    {
        UIBase ui = null;
        // An unregistered name returns silently, leaving ShowPanelNameDict untouched.
        if (UIDict.TryGetValue(uibaseName, out ui))
        {
            if (ShowPanelNameDict.ContainsKey(uibaseName))
            {
                // The flag is set before the panel's own ShowUI runs, so it already reads true
                // while Init and event setup execute.
                ShowPanelNameDict[uibaseName] = true;
            }
            else
            {
                ShowPanelNameDict.Add(uibaseName, true);
            }
            ui.ShowUI(uibaseName, arg);
        }
    }

    /// <summary>
    /// 关闭窗口管理器
    /// </summary>
    /// <param name="uibaseName"></param>
    public void CloseUI(string uibaseName)
    {
        UIBase ui = null;
        if (UIDict.TryGetValue(uibaseName, out ui))
        {
            // The panel is hidden even if it was never flagged; the flag is only updated when an
            // entry already exists.
            ui.CloseUI();
            if (ShowPanelNameDict.ContainsKey(uibaseName))
            {
                ShowPanelNameDict[uibaseName] = false;
            }
        }
    }


    /// <summary>
    /// 添加显示对象
    /// </summary>
    public void AddChild(GameObject displayOjbect)
    {
        // Activation happens before the parent check, so an object that already has a parent is
        // still switched on.
        if (!displayOjbect.activeSelf)
        {
            displayOjbect.SetActive(true);
        }
        // Only objects at the scene root are moved; anything already parented stays where it is.
        if (displayOjbect.transform.parent != null)
        {
            return;
        }
        // Assigning transform.parent keeps the world position, so local position and scale are
        // then reset to (0,0,0) and (1,1,1) under the root.
        displayOjbect.transform.parent = UIParent;
        displayOjbect.transform.localPosition = Vector3.zero;
        displayOjbect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 移除显示对象
    /// </summary>
    public void RemoveChild(GameObject displayObject, bool onlyHide = true)
    {
        // With the default true the object is only deactivated and can be shown again; false
        // destroys it at once.
        if (onlyHide)
        {
            displayObject.SetActive(false);
        }
        else
        {
            GameObject.DestroyImmediate(displayObject);
        }
    }

}
