/*
 * Reusable user card that fills the head icon, sex, name, id, city, signature, remark and age
 * labels under a given object. SetData accepts a JsonData user record and calls the individual
 * setters. The uid setter subscribes to the TouXiangChange event only when the card shows the
 * local player, so that card refreshes its head icon from LocalDataMgr. Remark and age labels are
 * looked up on first use rather than in OnConfig.
 */
using System;
using UnityEngine;
using LitJson;

public class UserInfoBox : UIBaseItem
{
    private HeadIconBox headIconBox;//头像
    private UISprite sexIcon;//性别
    private UILabel nameLb;
    private UILabel idLb;
    private UILabel cityLb;//地区
    private UILabel signatureLb;//签名
    private UILabel remarkLb;//备注
    private UILabel ageLb;//年龄

    private string _uid;

    public UserInfoBox(GameObject go) : base(go){ }

    public string uid
    {
        get { return _uid; }
        set
        {
            _uid = value;
            //监听自己的头像变化
            if (_uid == LocalDataMgr.UID)
            {
                Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", OnHeadIconChanged);
            }
            else
            {
                Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", OnHeadIconChanged);
            }
        }
    }

    protected override void OnConfig()
    {
        base.OnConfig();

        UISprite headIcon = GetChild("headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        idLb = GetChild("idLb").GetComponent<UILabel>();
        cityLb = GetChild("cityLb").GetComponent<UILabel>();
        signatureLb = GetChild("signatureLb").GetComponent<UILabel>();
    }

    public override void Dispose()
    {
        // Unsubscribes only when the card still shows the local player, matching the uid setter.
        if (uid == LocalDataMgr.UID)
        {
            Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", OnHeadIconChanged);
        }
        base.Dispose();
        if (headIconBox != null)
        {
            headIconBox.Dispose();
        }
        headIconBox = null;
        sexIcon = null;
        nameLb = null;
        idLb = null;
        cityLb = null;
        signatureLb = null;
        ageLb = null;
        remarkLb = null;
    }

    public void SetHeadIcon(int iconId, int imageId)
    {
        // The icon is keyed to the current uid, so set uid before calling this.
        headIconBox.SetHeadId(uid, iconId, imageId);
    }

    public void SetSex(int value)
    {
        // 1 selects the first sprite; every other value selects the second.
        sexIcon.spriteName = value == 1 ? "g-nan" : "g-nv";
    }

    public void SetName(string value)
    {
        nameLb.text = value;
    }

    public void SetPPID(string value)
    {
        idLb.text = value;
    }

    public void SetCity(string value)
    {
        cityLb.text = value;
    }

    public void SetSignature(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            value = "这个家伙很懒，什么都没有留下";
        }

        signatureLb.text = value;
    }

    private void OnHeadIconChanged(object data, EventArgs args)
    {
        SetHeadIcon(LocalDataMgr.Touxiang, LocalDataMgr.HeadImage);
    }

    public void SetRemark(string value, int alignType = 0)
    {
        //备注通常不会去改变，所以用了延迟初始化的方法
        if(remarkLb == null)
        {
            GameObject go = GetChild("remarkLb");
            remarkLb = go.GetComponent<UILabel>();
        }

        if (string.IsNullOrEmpty(value))
        {
            remarkLb.text = string.Empty;
        }
        else
        {
            // A non-empty remark is shown in parentheses, so "abc" becomes "(abc)"; null or empty
            // clears the label.
            remarkLb.text = string.Format("({0})", value);
        }

        if (alignType == 1)
        {
            // Align type 1 places the remark at the name label's position shifted right by 40% of
            // the remark width: a 100-wide label lands 40 units right of the name's origin.
            Vector3 pos = nameLb.transform.localPosition;
            pos.x += remarkLb.width * 0.4f;
            remarkLb.transform.localPosition = pos;
        }
    }

    public void SetAgeText(string value)
    {
        if (ageLb == null)
        {
            GameObject go = GetChild("ageLb");
            ageLb = go.GetComponent<UILabel>();
        }

        ageLb.text = value;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is JsonData)
        {
            JsonData user = data as JsonData;
            // uid is assigned first so the listener matches this user and SetHeadIcon below uses
            // the new id; int.Parse throws on non-numeric sex or head fields.
            uid = user["fid"].ToString();
            SetName(user["username"].ToString());
            SetPPID(user["ppid"].ToString());
            SetSex(int.Parse(user["sex"].ToString()));
            SetHeadIcon(int.Parse(user["head"].ToString()), int.Parse(user["head_image"].ToString()));
            SetSignature(user["intro"].ToString());
        }
    }
}
