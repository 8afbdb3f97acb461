/*
 * Renders one row of the player's follow list from a server JSON entry: head icon, sex, name, star
 * level, online status, remark and a mark for mutual follow. The follow button sends an unfollow
 * request; on success the relation in that user's UserInfoVo is set to 0 and an update_follow_list
 * event is fired so listeners can rebuild the list. The more button opens a menu whose button goes
 * straight to the remark editor. Tapping the row opens the user info panel, and every handler
 * exists only while the row is active.
 */
using UnityEngine;
using LitJson;

public class RpFollowListItem : UIBaseItem 
{
	private string uid;
	private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UILabel stateLb;
	private UILabel remarkLb;
	private UISprite sexIcon;
	private GameObject followBtn;
	private GameObject moreBtn;
	private GameObject bouthIcon;
	private UIPopMenuBase menuBox;
	private GameObject menuBtn;
	private LevelInfoBox levelInfoBox;
	
	/// <summary>
	/// Name label position recorded in OnConfig, used as the base for each remark offset so
	/// repeated calls never add up.
	/// </summary>
	private Vector3 namePos;
	
	public RpFollowListItem()
	{
		
	}	
	public RpFollowListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig ();
		UISprite sp = GetChild ("headIconBox/headIcon").GetComponent<UISprite> ();
		UITexture tex = GetChild ("headIconBox/headImage").GetComponent<UITexture> ();
		this.headIconBox = new HeadIconBox(sp, tex);
		this.nameLb = GetChild ("nameLb").GetComponent<UILabel> ();
		this.stateLb = GetChild ("stateLb").GetComponent<UILabel> ();
		this.remarkLb = GetChild ("remarkLb").GetComponent<UILabel> ();
		this.sexIcon = GetChild ("sexIcon").GetComponent<UISprite> ();
		this.levelInfoBox = new LevelInfoBox(GetChild ("levelIcon"), "tableBox/0Label", "tableBox/itemList");
		this.followBtn = GetChild ("followBtn");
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
		this.stateLb = null;
		this.remarkLb = null;
		this.sexIcon = null;
		this.followBtn = null;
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
			
			// The relation is read here only to toggle the mutual icon and is not stored on the
			// row.
			int relation = int.Parse(json["relation"].ToString());
			this.bouthIcon.SetActive(relation==3);
			
			int star = int.Parse(json["star"].ToString());
			this.levelInfoBox.SetTotalStar(star);
			
			int status = int.Parse(json["status"].ToString());
			// Status 1 shows online, 9 and 10 show in a match (solo and team), and any other value
			// shows offline.
			if(status == 1){
				this.stateLb.text = "在线";
			}else if(status == 9){
				this.stateLb.text = "比赛中（个人）";
			}else if(status == 10){
				this.stateLb.text = "比赛中（团战）";
			}else{
				this.stateLb.text = "离线";
			}
			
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
			UIEventListener.Get(this.followBtn, true).onClick = this.OnFollowBtnClick;
			UIEventListener.Get(this.moreBtn, true).onClick = this.OnMoreBtnClick;
			UIEventListener.Get(this.menuBtn, true).onClick = this.OnMenuBtnClick;
			UIEventListener.Get(this.gameObject, true).onClick = this.OnItemClick;
		}else{
			UIEventListener.Get(this.followBtn, true).onClick = null;
			UIEventListener.Get(this.moreBtn, true).onClick = null;
			UIEventListener.Get(this.menuBtn, true).onClick = null;
			UIEventListener.Get(this.gameObject, true).onClick = null;
		}
	}
	
	private void OnFollowBtnClick(GameObject go)
	{
		// Nothing changes locally before the reply; OnRelationResult acts only when the server
		// reports success.
		NetworkUpdater.Instance.HttpReqGetFollowDel (new HttpCallBack(OnRelationResult), this.uid);
	}
	private void OnMoreBtnClick(GameObject go)
	{
		this.menuBox.SetActive (true);
	}
	private void OnMenuBtnClick(GameObject go)
	{
		this.menuBox.SetActive (false);
		// Unlike the fans row, opening the remark editor here has no relation check.
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, this.uid);
	}
	
	private void OnItemClick(GameObject go)
	{
		Umeng.Analytics.Event ("relation_02_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, this.uid);
	}
	
	/// <summary>
	/// On result 1, the UserInfoVo for this uid gets relation 0 and update_follow_list is fired
	/// with null arguments; any other result leaves the row as it is and shows no message.
	/// </summary>
	private void OnRelationResult(JsonData json){
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			//{成功删除}
			UserInfoVo info = UserInfoVo.GetData(this.uid);
			info.relation = 0;
			
			Singleton<EventManager>.Instance.FireEvent ("update_follow_list", null,null);
		}
	}
	
}
