/*
 * Renders one phone-contact row from a PcPhoneAddressVo and sends an SMS invitation from its
 * button. SetData fills the head icon, name, optional username line and button state. OnActive
 * attaches the click handler while the row is active, and on deactivation drops the handler and
 * any pending SMS-result subscription. A click picks a random message, calls ImplUtil.SendSMS and
 * reacts to its return code; a later "SendSMS" result from ImplResult goes to OnImplResult. Either
 * success path flags the vo as invited, writes the phone number to PlayerPrefs with value 1, and
 * refreshes the row.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 通讯录Item
 */
public class AddressBookListItem : UIBaseItem
{
    /// <summary>
    /// Copied from the vo in SetData and handed to headIconBox together with the head ids.
    /// </summary>
    private string uid;

    public AddressBookListItem() { }

    public AddressBookListItem(GameObject obj)
        : base(obj) { }

    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UIButton inviteBtn;
    private EasyToggle toggle;
    private UILabel buttonLb;

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite sprite = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture texture = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(sprite, texture);

        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        inviteBtn = GetChild("inviteBtn").GetComponent<UIButton>();

        // Labels are added in this order, so selectedIndex 0 refers to "inviteBtn/Label" and 1 to
        // "inviteBtn/Label2".
        toggle = new EasyToggle();
        toggle.Add(GetChild("inviteBtn/Label"));
        toggle.Add(GetChild("inviteBtn/Label2"));
        // The same first label, kept separately because SetData rewrites its text and colour for
        // each state.
        buttonLb = GetChild("inviteBtn/Label").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        toggle.Dispose();

        headIconBox = null;
        nameLb = null;
        stateLb = null;
        inviteBtn = null;
        toggle = null;
        buttonLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Any other data, including null, hides an active row instead of leaving stale contents
        // visible.
        if (data is PcPhoneAddressVo)
        {
            PcPhoneAddressVo vo = data as PcPhoneAddressVo;
            uid = vo.uid;

            int head = vo.headIcon;
            int headImage = vo.headImage;
            headIconBox.SetHeadId(uid, head, headImage);

            nameLb.text = vo.name;
            if (string.IsNullOrEmpty(vo.username))
            {
                stateLb.text = string.Empty;
            }
            else
            {
                stateLb.text = "用户名：" + vo.username;
            }

            // Once invited the button is disabled, so this row cannot send a second invitation for
            // the same contact.
            inviteBtn.isEnabled = !vo.isInvited;

            if (vo.isInvited)
            {
                toggle.selectedIndex = 0;
                buttonLb.text = "已邀请";
                buttonLb.color = new Color(1F, 1F, 1F);
            }
            else
            {
                buttonLb.text = "邀请";
                // Contacts that have a uid use index 0 and contacts without one use index 1.
                toggle.selectedIndex = !string.IsNullOrEmpty(vo.uid) ? 0 : 1;
                // RGB 67, 155, 158 on the 0–255 scale, converted to the 0–1 floats that Color
                // expects.
                buttonLb.color = new Color(67F / 255F, 155F / 255F, 158F / 255F);
            }
        }
        else
        {
            if (isActived)
            {
                SetActive(false);
            }
        }
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            EventDelegate.Add(inviteBtn.onClick, OnInvitedBtnClick);
        }
        else
        {
            // Dropping the subscription here means an SMS result that arrives after the row is
            // hidden is not handled by this row.
            RemoveImplResult();
            EventDelegate.Remove(inviteBtn.onClick, OnInvitedBtnClick);
        }
    }

    /// <summary>
    /// Static, so all rows share one template array, built on the first click from any row.
    /// </summary>
    private static string[] msgList;

    private void OnInvitedBtnClick()
    {
        Umeng.Analytics.Event("findfriends_03");
        if (msgList == null)
        {
            msgList = new string[]
            {
                "{1}，快点下一个泡泡人大作战，助我升段~{0}",
                "{1}，泡泡人这个游戏突然火起来了，下载一个组队一起玩呗~{0}",
                "哎哟，我好无聊呀，{1}，来泡泡人大战一场呀{0}",
                "{1}，我需要你的帮助，快来泡泡人大作战{0}"
            };
        }

        // Subscribes only when no subscription is pending; implResult stays set until a result
        // arrives or the row hides, so repeated clicks do not add duplicate callbacks.
        if (implResult == null)
        {
            implResult = ImplResult.GetInstance();
            implResult.AddCall("SendSMS", OnImplResult);
        }


        // The int overload of Random.Range excludes its upper bound, so with four templates the
        // index is 0 to 3.
        int rdIndex = UnityEngine.Random.Range(0, msgList.Length);
        PcPhoneAddressVo vo = data as PcPhoneAddressVo;
        // {0} receives LocalDataMgr.MyURL and {1} the contact's name.
        string msg = String.Format(msgList[rdIndex], LocalDataMgr.MyURL, vo.name);

        // Return code 1 shows a message that the device has no SMS function and code 0 counts as
        // success at once; any other code shows nothing here and leaves the outcome to
        // OnImplResult.
        int code = ImplUtil.SendSMS(implResult.name, vo.phoneNumber, msg);
        if (code == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("设备没有短信功能");
        }
        else if (code == 0)
        {
            vo.isInvited = true;
            // Keyed by the phone number, with value 1 marking the contact as invited.
            PlayerPrefs.SetInt(vo.phoneNumber, 1);
            Refresh();
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("邀请成功");
        }
    }

    private ImplResult implResult;

    private void RemoveImplResult()
    {
        if (implResult != null)
        {
            implResult.RemoveCall("SendSMS", OnImplResult);
            implResult = null;
        }
    }

    private void OnImplResult(int code)
    {
        // Unsubscribes first, so each subscription handles exactly one result.
        RemoveImplResult();

        // Code 0 repeats the success handling of the click path but shows no popup; code 2 reports
        // a cancelled invitation, code 3 a failure, and other codes are ignored.
        if (code == 0)
        {
            PcPhoneAddressVo vo = data as PcPhoneAddressVo;
            vo.isInvited = true;
            PlayerPrefs.SetInt(vo.phoneNumber, 1);
            Refresh();
        }
        else if (code == 2)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("取消邀请");
        }
        else if (code == 3)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("邀请失败");
        }
    }
}
