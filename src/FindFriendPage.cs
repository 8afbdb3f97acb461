/*
 * Drives a friend-search page where the player types a number or name, the page checks it and asks
 * the server for that user, then shows the match in a result box with a follow button; it also
 * shows the player's own ID and share QR code. OnConfig must run first to look up every child
 * object, and OnActive then attaches or removes the click and input handlers each time the page is
 * shown or hidden. Server replies arrive through callbacks that set uid and followState, which the
 * follow button later reads. The QR image is built from the link cached in LocalDataMgr.MyURL,
 * which is fetched from the server first when that cache is empty.
 */
using System;
using UnityEngine;
using LitJson;

public class FindFriendPage : UIBaseItem 
{
	private GameObject searchBtn;
	private GameObject clearBtn;
	private GameObject qrcodeBtn;
	private GameObject addressBtn;
	private UIInputAutoSubmit inputText;
	private GameObject resultBox;
	private UserInfoBox userInfoBox;
	private GameObject closeFoundBtn;
	private UIButton followBtn;
	private UILabel followLb;
	private UILabel qrcodeLb;
	private UITexture qrcodeImage;
	
	private string uid;
	/// <summary>
	/// Relation code of the shown user as returned by the server; any value above zero counts as
	/// already followed, and 1 is also set locally while a follow request is pending.
	/// </summary>
	private int followState;
	
	/// <summary>
	/// Placeholder shown in the empty input; a search rejects it as a query, and the clear button
	/// writes it back into the box.
	/// </summary>
	private readonly string defaultText = "泡泡号/用户名";
	private GameObject loadingIcon;
	/// <summary>
	/// Loader for the QR image request in flight, kept so that a newer request or disposal can
	/// cancel its callback.
	/// </summary>
	private HttpLoader loader;
	
	public FindFriendPage(GameObject go) : base(go)
	{
			
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		this.searchBtn = GetChild ("searchBtn");
		this.clearBtn = GetChild ("clearBtn");
		this.qrcodeBtn = GetChild ("qrcodeBtn");
		this.addressBtn = GetChild ("addressBtn");
		this.inputText = new UIInputAutoSubmit (GetChild ("inputBox"));
		this.inputText.undoList.Add (this.clearBtn);
		
		this.resultBox = GetChild("resultBox");
		this.userInfoBox = new UserInfoBox(GetChild("resultBox/userInfoBox"));
		this.followBtn = GetChild("resultBox/followBtn").GetComponent<UIButton>();
		this.followLb = GetChild("resultBox/followBtn/Label").GetComponent<UILabel>();
		this.qrcodeLb = GetChild("qrcodeLb").GetComponent<UILabel>();
		this.qrcodeImage = GetChild("qrcodeImage").GetComponent<UITexture>();
		this.loadingIcon = GetChild("qrcodeImage/loading");
		this.closeFoundBtn = GetChild("resultBox/closeBtn");
		// The result box starts hidden and becomes visible only after a search finds a user.
		this.resultBox.SetActive (false);
	}
	
	protected override void OnDispose ()
	{
		this.userInfoBox.Dispose ();
		this.inputText.Dispose ();
		base.OnDispose ();
		
		this.searchBtn = null;
		this.clearBtn = null;
		this.qrcodeBtn = null;
		this.addressBtn = null;
		this.inputText = null;
		this.resultBox = null;
		this.userInfoBox = null;
		this.followBtn = null;
		this.followLb = null;
		this.closeFoundBtn = null;
		this.qrcodeLb = null;
		this.qrcodeImage = null;
		this.loadingIcon = null;
		
		// A pending QR download is cancelled so OnImageLoaded does not run after the texture and
		// loading icon references above have been cleared.
		if(this.loader != null){
			this.loader.Cancel(this.loader.urlRequest,this.OnImageLoaded);
		}
		this.loader = null;
	}
	
	protected override void OnActive (bool value){
		base.OnActive (value);
		
		// Handlers are attached only while the page is visible, so clicks and input callbacks on a
		// hidden page do nothing.
		if (value) {
			this.addEvents();
			this.onShow();
		} else {
			this.removeEvents();
			this.onHide();
		}
	}
	
	private void addEvents(){
		//点击查找
		UIEventListener.Get(this.searchBtn, true).onClick = this.OnSearchBtnClick;
		UIEventListener.Get(this.clearBtn, true).onClick = this.OnClearBtnClick;
		UIEventListener.Get(this.qrcodeBtn, true).onClick = this.OnQrcodeBtnClick;
		UIEventListener.Get(this.addressBtn, true).onClick = this.OnAddressBtnClick;
		UIEventListener.Get(this.followBtn.gameObject, true).onClick = this.OnFollowBtnClick;
		UIEventListener.Get(this.closeFoundBtn, true).onClick = this.OnCloseBtnClick;
		// Both the finish and submit callbacks of the input start a search, through OnSubmit.
		this.inputText.onFinished = this.OnSubmit;
		this.inputText.onSubmit = this.OnSubmit;
		this.inputText.onChanged = this.OnTextChanged;
	}
	private void removeEvents(){
		UIEventListener.Get(this.searchBtn, true).onClick = null;
		UIEventListener.Get(this.clearBtn, true).onClick = null;
		UIEventListener.Get(this.qrcodeBtn.gameObject, true).onClick = null;
		UIEventListener.Get(this.addressBtn, true).onClick = null;
		UIEventListener.Get(this.followBtn.gameObject, true).onClick = null;
		UIEventListener.Get(this.closeFoundBtn, true).onClick = null;
		this.inputText.onFinished = null;
		this.inputText.onSubmit = null;
		this.inputText.onChanged = null;
	}
	
	private void onShow(){
		this.inputText.defaultText = this.defaultText;
		// The loading spinner stays on until OnImageLoaded receives the QR texture.
		this.loadingIcon.SetActive (true);
		this.clearBtn.SetActive (false);
		this.qrcodeLb.text = LocalDataMgr.PPID.ToString ();
		// An empty cached link means it has not been fetched yet, so the server is asked first and
		// OnHttpResult loads the image once the link arrives.
		if (string.IsNullOrEmpty (LocalDataMgr.MyURL)) {
			//{网络请求二维码}
			NetworkUpdater.Instance.HttpReqGetMyShareInfo (new HttpCallBack (OnHttpResult));
		} else {
			//{直接加载二维码}
			this.LoadQrCodeImage();
		}
	}
	private void onHide(){
		
	}
	
	
	private void OnCloseBtnClick(GameObject go){
		this.resultBox.SetActive (false);
	}
	/// <summary>
	/// Checks run in order: empty input, the placeholder text, the sensitive-word check, then the
	/// length limit; the first failing check shows its message and stops. The go argument is not
	/// read, which lets OnSubmit pass null.
	/// </summary>
	private void OnSearchBtnClick(GameObject go){
		Umeng.Analytics.Event ("findfriends_01");
		
		string name = this.inputText.value;
		if(string.IsNullOrEmpty(name)){
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("输入不能为空哦！", PopType.Common);
		}else if(name == this.defaultText){
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("输入不能用默认文字！", PopType.Common);
		}else if(!UnsafeConfig.CheckTextSafe(name)){
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("用户名包含敏感词汇！", PopType.Warning);
			// Reselecting the input lets the player edit the rejected name straight away.
			this.inputText.isSelected = true;
		}else{
			// Queries longer than 32 characters are refused locally: a 33-character name shows the
			// not-registered message and no request is sent.
			int maxCount = 32;
			if(name.Length > maxCount){
				Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("名字超过{0}个字的玩家还没有注册哦！", maxCount), PopType.Common);
			}else{
				NetworkUpdater.Instance.HttpReqUserInfoByName(new HttpCallBack(OnFindResult), name);
				// Any earlier result is hidden while the new lookup is pending; OnFindResult shows
				// the box again on success.
				this.resultBox.SetActive(false);
			}
		}
	}
	private void OnClearBtnClick(GameObject go){
		this.clearBtn.SetActive (false);
		// Writing the placeholder back makes the box look empty, and a search on it is caught by
		// the placeholder check.
		this.inputText.value = this.defaultText;
	}
	private void OnQrcodeBtnClick(GameObject go){
		Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
	}
	private void OnAddressBtnClick(GameObject go){
		Umeng.Analytics.Event ("findfriends_02");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AddressBookPopPanel, null);
	}
	private void OnFollowBtnClick(GameObject go){
		// followState above zero means already following or a request is pending, so repeated taps
		// send no second request.
		if (this.followState > 0) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("你已关注过了", PopType.Common);
		}else{
			this.followState = 1;	//防止快速点击多次请求的意外
			NetworkUpdater.Instance.HttpReqGetFollowAdd(new HttpCallBack(OnFollowResult), this.uid);
		}
	}
	
	private void OnFindResult(JsonData json){
		// result 1 means a user was found; any other value shows the not-found message and leaves
		// the result box hidden.
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			this.resultBox.SetActive(true);
			// The UserInfoVo for the returned fid is filled from the reply and supplies the uid
			// and relation that the follow button uses.
			UserInfoVo info = UserInfoVo.GetData(json["fid"].ToString());
			info.ParseJson (json);
			this.uid = info.uid;
			this.UpdateFollowState(info.relation);
			this.userInfoBox.SetData(json);
			this.userInfoBox.SetAgeText(string.Format("{0}岁/", info.age));
		} else {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("该玩家不存在，请重新查找", PopType.Common);
		}
	}
	private void OnFollowResult(JsonData json){
		int result = int.Parse (json ["result"].ToString ());
		int relation = int.Parse (json ["relation"].ToString ());
		if (result == 1) {
			this.UpdateFollowState(relation);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注完成！", PopType.Common);
		} else {
			// On failure followState takes the server's relation, so a reported 0 clears the
			// pending value 1 and lets the player tap again.
			this.followState = relation;	
		}
	}
	
	/// <summary>
	/// Maps a relation code to the button: any value above zero uses the second sprite; 1 or 2 gets
	/// the followed label and 3 the mutual label; anything else, including 0 and negatives, shows
	/// the follow prompt. For example, state 3 gives the second sprite with the mutual label.
	/// </summary>
	private void UpdateFollowState(int state){
		this.followState = state;
		if (state > 0) {
			this.followBtn.normalSprite = "g-shangchuanluyin2";
		} else {
			this.followBtn.normalSprite = "g-shangchuanluyin1";
		}
		if (state == 1 || state == 2) {
			this.followLb.text = "已关注";
		} else if (state == 3) {
			this.followLb.text = "互相关注";
		} else {
			this.followLb.text = "+关注";
		}
	}
	
	/// <summary>
	/// Text submission runs the same checks and request as the search button.
	/// </summary>
	private void OnSubmit(){
		this.OnSearchBtnClick (null);
	}
	
	private void OnTextChanged(){
		// The clear button appears on the first edit after it was hidden and stays visible during
		// later edits.
		if (!this.clearBtn.activeSelf) {
			this.clearBtn.SetActive(true);
		}
	}
	
	private void OnHttpResult(JsonData json){
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			// The link is cached before the null check, so it is kept even when the page was
			// disposed while the request was pending.
			LocalDataMgr.MyURL = json["url"].ToString();
			// qrcodeImage is null after OnDispose, so a reply that arrives after disposal stops
			// here.
			if (this.qrcodeImage == null) {
				return;
			}
			this.LoadQrCodeImage();
		}
	}
	
	private void LoadQrCodeImage(){
		// Any earlier QR request is cancelled so that only the newest one can set the texture.
		if (this.loader != null) {
			this.loader.Cancel(this.loader.urlRequest, this.OnImageLoaded);
		}
		
		// The share link is escaped because it is sent as the data query parameter of the QR
		// request; this page asks for size 11.
		String request = CommonValue.QRServerUrl + "?app=qr.get&level=L&size=11&data=" + WWW.EscapeURL(LocalDataMgr.MyURL);
		this.loader = HttpLoader.New (true);
		this.loader.Request (request, this.OnImageLoaded);
	}
	
	private void OnImageLoaded(WWW www){
		this.qrcodeImage.mainTexture = www.texture;
		this.loadingIcon.SetActive (false);
	}
	
}
