/*
 * Renders one row of a fans list from a server JSON entry: head icon, sex, name, star level,
 * follow and fan counts, remark and a mark for mutual follow. The more button opens a pop-up menu
 * whose button opens the remark editor, which is allowed only when the stored relation shows the
 * player follows this fan. Tapping the row opens the user info panel for the stored uid. All three
 * handlers exist only while the row is active.
 */
using UnityEngine;
using LitJson;

public class RpFansListItem : UIBaseItem 
{
	private string uid;
	private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UILabel followLb;
	private UILabel fansLb;
	private UILabel remarkLb;
	private UISprite sexIcon;
	private LevelInfoBox levelInfoBox;
	private GameObject moreBtn;
	private GameObject bouthIcon;
	private UIPopMenuBase menuBox;
	private GameObject menuBtn;
	
	/// <summary>
	/// Name label position recorded in OnConfig, used as the base for each remark offset.
	/// </summary>
	private Vector3 namePos;
	/// <summary>
	/// Relation code from the last SetData, kept for the remark check in OnMenuBtnClick.
	/// </summary>
	private int relation;
	
	public RpFansListItem()
	{
		
	}	
	public RpFansListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig ();
		UISprite sp = GetChild ("headIconBox/headIcon").GetComponent<UISprite> ();
		UITexture tex = GetChild ("headIconBox/headImage").GetComponent<UITexture> ();
		this.headIconBox = new HeadIconBox(sp, tex);
		this.nameLb = GetChild ("nameLb").GetComponent<UILabel> ();
		this.followLb = GetChild ("followLb").GetComponent<UILabel> ();
		this.fansLb = GetChild ("fansLb").GetComponent<UILabel> ();
		this.remarkLb = GetChild ("remarkLb").GetComponent<UILabel> ();
		this.sexIcon = GetChild ("sexIcon").GetComponent<UISprite> ();
		this.levelInfoBox = new LevelInfoBox(GetChild ("levelIcon"), "tableBox/0Label", "tableBox/itemList");
		this.moreBtn = GetChild ("moreBtn");
		this.bouthIcon = GetChild ("bouthIcon");
		this.menuBox = new UIPopMenuBase (GetChild ("menuBox"));
		this.menuBtn = GetChild ("menuBox/menuBtn");
		
		this.bouthIcon.SetActive (false);
		this.namePos = this.nameLb.transform.localPosition;
	}
	
	protected override void OnDispose()
	{
		base.OnDispose ();
		this.headIconBox.Dispose ();
		this.levelInfoBox.Dispose ();
		this.menuBox.Dispose ();
		
		this.headIconBox = null;
		this.nameLb = null;
		this.followLb = null;
		this.fansLb = null;
		this.sexIcon = null;
		this.levelInfoBox = null;
		this.moreBtn = null;
		this.bouthIcon = null;
		this.menuBox = null;
		this.menuBtn = null;
	}
	
	public override void SetData (object data)
	{
		base.SetData (data);
		
		if(data is JsonData)
		{
			JsonData json = data as JsonData;
			this.uid = json["fid"].ToString();
			
			int head = int.Parse(json["head"].ToString());
			int head_image = int.Parse(json["head_image"].ToString());
			this.headIconBox.SetHeadId(this.uid,head, head_image);
			
			int sex = int.Parse(json["sex"].ToString());
			this.sexIcon.spriteName = sex==1 ? "g-nan" : "g-nv";
			this.nameLb.text = json["username"].ToString();
			this.relation = int.Parse(json["relation"].ToString());
			// Relation 3 marks a mutual follow and shows the icon.
			this.bouthIcon.SetActive(this.relation==3);
			
			int star = int.Parse(json["star"].ToString());
			// The star total is passed to the level box, which shows the level.
			this.levelInfoBox.SetTotalStar(star);
			this.followLb.text = string.Format("关注 {0}",json["follow_num"].ToString());
			this.fansLb.text = string.Format("粉丝 {0}",json["fans_num"].ToString());
			
			// The remark comes from the UserInfoVo for this id, not from the JSON entry.
			UserInfoVo info = UserInfoVo.GetData(this.uid);
			this.SetRemark(info.remark);
		}
	}
	
	/// <summary>
	/// A non-empty remark is shown in brackets and lifts the name 5 units; a null or empty remark
	/// clears the label and puts the name back at namePos.
	/// </summary>
	protected void SetRemark(string value)
	{
		Vector3 offset = Vector3.zero;
		if (string.IsNullOrEmpty (value)) {
			this.remarkLb.text = string.Empty;
		} else {
			this.remarkLb.text = string.Format("({0})", value);
			offset.y = 5;
		}
		this.nameLb.transform.localPosition = this.namePos + offset;
	}
	
	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		
		if(value)
		{
			UIEventListener.Get(this.moreBtn, true).onClick = this.OnMoreBtnClick;
			UIEventListener.Get(this.menuBtn, true).onClick = this.OnMenuBtnClick;
			UIEventListener.Get(this.gameObject, true).onClick = this.OnItemClick;
		}else{
			UIEventListener.Get(this.moreBtn, true).onClick = null;
			UIEventListener.Get(this.menuBtn, true).onClick = null;
			UIEventListener.Get(this.gameObject, true).onClick = null;
		}
	}
	private void OnMoreBtnClick(GameObject go)
	{
		this.menuBox.SetActive (true);
	}
	private void OnMenuBtnClick(GameObject go)
	{
		// The menu closes first, whichever branch follows.
		this.menuBox.SetActive (false);
		
		Debug.Log ("relation = " + this.relation);
		// Relation 2 or above counts as following this fan: 3 (mutual) opens the editor, while 0
		// or 1 shows the follow-first message.
		if (this.relation >= 2) {
			//{关注}
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, this.uid);
		} else {
			//{未关注}
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("先关注才能改备注", PopType.Common);
		}
	}
	
	private void OnItemClick(GameObject go)
	{
		Umeng.Analytics.Event ("relation_03_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, this.uid);
	}
	
}
