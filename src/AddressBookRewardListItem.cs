/*
 * Renders a contact row for claiming the reward for an invited contact, using the same display as
 * the invitation row. The button is enabled only while vo.status is 0, and its label and colour
 * follow that state. A click sends HttpReqGetPhoneInvitedAward with the contact's phone number and
 * username. OnInvitedResult sets status to 1 and refreshes the row whatever the reply, then shows
 * a message for certain error codes.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/**
 * 通讯录Item
 */
public class AddressBookRewardListItem : UIBaseItem
{
    private string uid;

    public AddressBookRewardListItem() { }

    public AddressBookRewardListItem(GameObject obj)
        : base(obj) { }

    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UIButton rewardBtn;
    private UILabel buttonLb;

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite sprite = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture texture = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(sprite, texture);

        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        rewardBtn = GetChild("rewardBtn").GetComponent<UIButton>();

        buttonLb = GetChild("rewardBtn/Label").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();

        headIconBox = null;
        nameLb = null;
        stateLb = null;
        rewardBtn = null;

        buttonLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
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

            // Only status 0 counts as claimable; any other value shows the claimed label in white
            // on a disabled button.
            rewardBtn.isEnabled = vo.status == 0;

            buttonLb.text = rewardBtn.isEnabled ? "领取奖励" : "已领取";
            buttonLb.color = rewardBtn.isEnabled ? new Color(67F / 255F, 155F / 255F, 158F / 255F) : new Color(1F, 1F, 1F);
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
            // Attached only while active, so hidden or recycled rows do not react to clicks.
            EventDelegate.Add(rewardBtn.onClick, OnInvitedBtnClick);
        }
        else
        {
            EventDelegate.Remove(rewardBtn.onClick, OnInvitedBtnClick);
        }
    }

    private void OnInvitedBtnClick()
    {
        Umeng.Analytics.Event("findfriends_04");

        PcPhoneAddressVo vo = data as PcPhoneAddressVo;
        NetworkUpdater.Instance.HttpReqGetPhoneInvitedAward(OnInvitedResult, vo.phoneNumber, vo.username);
    }

    private void OnInvitedResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());

        PcPhoneAddressVo vo = data as PcPhoneAddressVo;
        // Status is set before the result is checked, so the button ends up disabled after every
        // reply, whether it reports success or an error code.
        vo.status = 1;
        Refresh();

        // Result 1 is success and shows no popup; 20054 (already claimed), 20055 (friend not
        // registered) and 20056 (cannot claim own registration reward) show messages; other codes
        // show nothing.
        if (result == 1)
        {
            // 领取奖励成功
        }
        else if (result == 20054)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("奖励已经被领取过了！");
        }
        else if (result == 20055)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("你的朋友未注册账号！");
        }
        else if (result == 20056)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("自己不能领取自己注册奖励！");
        }
    }
}
