/*
 * Fills one game record row from a JSON entry: the avatar for fid, the name, the formatted time, a
 * mode text chosen by type, and then rank, score, kill_num, die_num and bean. The frame sprite
 * differs when fid is the local player's uid.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 游戏记录列表
/// </summary>
public class PcGameLogListItem : UIBaseItem
{
	private string uid;
	private HeadIconBox headIconBox;
	private UISprite frameBg;
	private UILabel nameLb;
	private UILabel timeLb;
	private List<UILabel> labelList;

    public PcGameLogListItem()
    {
    }

	public PcGameLogListItem(UnityEngine.GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		
		frameBg = gameObject.GetComponent<UISprite>();
		UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
		UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
		headIconBox = new HeadIconBox(headIcon, headImage);
		nameLb = GetChild("nameLb").GetComponent<UILabel>();
		timeLb = GetChild("timeLb").GetComponent<UILabel>();

		labelList = new List<UILabel>();
		// Collects "Label (2)" to "Label (7)" in order, so labelList[0] is Label (2) and
		// labelList[5] is Label (7); SetData indexes by that order.
		for(int i=2; i<=7; i++)
		{
			labelList.Add(GetChild(string.Format("Label ({0})", i)).GetComponent<UILabel>());
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		
		headIconBox.Dispose();
		labelList.Clear();

		headIconBox = null;
		nameLb = null;
		timeLb = null;
		labelList = null;
	}

	public string FormatTime(int time)
	{
		// Delegates to the static PcMessageOneItem.FormatTime with the raw time value.
		return PcMessageOneItem.FormatTime(time);
	}

	public override void SetData(object data)
	{
		base.SetData(data);
		// Anything other than JsonData leaves the row untouched.
		if (data is JsonData)
		{
			JsonData json = data as JsonData;
            uid = json["fid"].ToString();
            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            headIconBox.SetHeadId(uid, head, headImage);
            nameLb.text = json["username"].ToString();
            timeLb.text = FormatTime(int.Parse(json["time"].ToString()));
            // Type 2 picks one label text and every other value picks the other.
            labelList[0].text = int.Parse(json["type"].ToString()) == 2 ? "团战" : "自由";
            labelList[1].text = json["rank"].ToString();
            labelList[2].text = json["score"].ToString();
            labelList[3].text = json["kill_num"].ToString();
            labelList[4].text = json["die_num"].ToString();
            labelList[5].text = json["bean"].ToString();
            // The frame sprite is set in both branches, so a reused row never keeps the highlight
            // of its previous entry.
            if (uid == LocalDataMgr.UID)
            {
                frameBg.spriteName = "g-bjkuang";
            }
            else
            {
                frameBg.spriteName = "g-weizhiwenzibj";
            }
		}
	}
}
