/*
 * Renders one row of an enemy list from a server JSON entry: head icon, sex icon, name, kill
 * count, online status and a mark for mutual follow. SetData parses the entry, then reads the
 * remark from the UserInfoVo for that id, and SetRemark moves the name label up when a remark is
 * shown. Tapping the row while it is active opens the user info panel for the stored uid.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;

public class RpEnemyListItem : UIBaseItem 
{
	private string uid;
	private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UILabel timesLb;
	private UILabel stateLb;
	private UILabel remarkLb;
	private UISprite sexIcon;
	private GameObject bouthIcon;
	
	/// <summary>
	/// Name label position recorded in OnConfig, used as the base for each remark offset so
	/// repeated calls never add up.
	/// </summary>
	private Vector3 namePos;
	
	public RpEnemyListItem()
	{
		
	}	
	public RpEnemyListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig ();
		UISprite sp = GetChild ("headIconBox/headIcon").GetComponent<UISprite> ();
		UITexture tex = GetChild ("headIconBox/headImage").GetComponent<UITexture> ();
		this.headIconBox = new HeadIconBox(sp, tex);
		this.nameLb = GetChild ("nameLb").GetComponent<UILabel> ();
		this.timesLb = GetChild ("timesLb").GetComponent<UILabel> ();
		this.stateLb = GetChild ("stateLb").GetComponent<UILabel> ();
		this.remarkLb = GetChild ("remarkLb").GetComponent<UILabel> ();
		this.sexIcon = GetChild ("sexIcon").GetComponent<UISprite> ();
		this.bouthIcon = GetChild ("bouthIcon");
		this.bouthIcon.SetActive (false);
		this.namePos = this.nameLb.transform.localPosition;
	}
	
	protected override void OnDispose()
	{
		base.OnDispose ();
		this.headIconBox.Dispose ();
		this.headIconBox = null;
		this.nameLb = null;
		this.timesLb = null;
		this.stateLb = null;
		this.sexIcon = null;
		this.bouthIcon = null;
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
			// Sex 1 picks one sprite; every other value picks the other.
			this.sexIcon.spriteName = sex==1 ? "g-nan" : "g-nv";
			this.nameLb.text = json["username"].ToString();
			this.timesLb.text = json["kill_num"].ToString();
			
			int relation = int.Parse(json["relation"].ToString());
			// Relation 3 is the mutual-follow state and the only one that shows the icon.
			this.bouthIcon.SetActive(relation==3);
			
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
			UIEventListener.Get(this.gameObject, true).onClick = this.OnItemClick;
		}else{
			UIEventListener.Get(this.gameObject, true).onClick = null;
		}
	}
	
	private void OnItemClick(GameObject go)
	{
		Umeng.Analytics.Event ("relation_04_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, this.uid);
	}
	
}
