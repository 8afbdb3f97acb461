/*
 * Shows one entry of the personal center like list (avatar, username and like_num from JSON) and
 * opens the user info popup for that entry's uid when the head icon is tapped.
 */
using LitJson;

/// <summary>
/// 个人中心点赞列表
/// </summary>
public class PcLikeIconListItem : UIBaseItem
{
	private string uid;
	private UISprite headIcon;
    private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UILabel likeLb;

    public PcLikeIconListItem()
    {
    }

	public PcLikeIconListItem(UnityEngine.GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();

        // headIcon is kept as a field because OnActive attaches the click listener to it rather
        // than to the whole item.
        headIcon = GetChild("headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("Label").GetComponent<UILabel>();
        likeLb = GetChild("countLb").GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		base.OnDispose();

        headIconBox.Dispose();
        headIcon = null;
        headIconBox = null;
		nameLb = null;
		likeLb = null;
	}
	
	protected override void OnActive(bool value)
	{
		if (value)
		{
			UIEventListener.Get(headIcon.gameObject).onClick = OnItemClick;
		}
		else
		{
			UIEventListener.Get(headIcon.gameObject).onClick = null;
		}
	}

	public override void SetData(object data)
	{
		base.SetData(data);

        // Null data leaves the previous labels and uid in place.
        bool isData = data != null;
        if (isData)
		{
            JsonData json = data as JsonData;
            uid = json["uid"].ToString();
            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            headIconBox.SetHeadId(uid, head, headImage);
            nameLb.text = json["username"].ToString();
            likeLb.text = json["like_num"].ToString();
		}
	}

	private void OnItemClick(UnityEngine.GameObject go)
	{
		// Passes the uid stored by the last non-null SetData as the popup's data.
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
	}
}
