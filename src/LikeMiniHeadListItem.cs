/*
 * Shows one small avatar from a JSON entry carrying uid, head and head_image, and opens the
 * personal center panel for that uid when clicked.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 赞过我 小头像挂件
/// </summary>
public class LikeMiniHeadListItem: UIBaseItem
{
	private HeadIconBox headIconBox;
	
	private string uid;

    public LikeMiniHeadListItem()
    {
    }

	public LikeMiniHeadListItem(GameObject obj) : base(obj)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
        UISprite headIcon = GetChild("headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headImage").GetComponent<UITexture>();
        // Both children go to one HeadIconBox, which SetData later feeds with the uid and the two
        // ids.
        headIconBox = new HeadIconBox(headIcon, headImage);
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		headIconBox.Dispose();
		headIconBox = null;
	}
	
	protected override void OnActive(bool value)
	{
		if (value)
		{
			UIEventListener.Get(gameObject).onClick = OnItemClick;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = null;
		}
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		bool isData = data != null;
		// Null data changes nothing, so the avatar and uid from the previous entry stay in place.
		if (isData)
		{
			JsonData json = data as JsonData;
			uid = json["uid"].ToString();
            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
			headIconBox.SetHeadId(uid, head, headImage);
		}
	}

	private void OnItemClick(GameObject go)
	{
		// Uses the uid from the last non-null SetData; it is null if none has arrived yet.
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, uid);
	}
}
