/*
 * Drives a share-reward page that shows the player's share link, today's and total reward counts
 * and a QR image of the link, with buttons to invite contacts, save the QR image to the album and
 * copy the link. Every time the page is shown it requests the share info again, and OnHttpResult
 * fills the labels, caches the link in LocalDataMgr.MyURL and starts the QR download. The save
 * button is disabled in onShow and enabled again only in OnImageLoaded, once the texture is set.
 * Disposal cancels a pending download.
 */
using System;
using UnityEngine;
using LitJson;

public class PptAwardPage : UIBaseItem 
{
	private GameObject awardBtn;
	private UIButton saveBtn;
	private GameObject copyBtn;
	private UILabel todayLb;
	private UILabel totalLb;
	private UILabel myurlLb;
	private UITexture qrcodeImage;
	private string myUrl;
	private GameObject loadingIcon;
	/// <summary>
	/// Loader for the pending QR request; OnImageLoaded clears it when done, so later disposal
	/// finds nothing to cancel.
	/// </summary>
	private HttpLoader loader;
		
	public PptAwardPage(GameObject go) : base(go)
	{
		
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		this.awardBtn = GetChild ("awardBtn");
		this.saveBtn = GetChild ("saveBtn").GetComponent<UIButton>();
		this.copyBtn = GetChild("copyBtn");
		this.todayLb = GetChild("todayBox/valueLb").GetComponent<UILabel>();
		this.totalLb = GetChild ("totalBox/valueLb").GetComponent<UILabel> ();
		this.myurlLb = GetChild ("myurlBox/valueLb").GetComponent<UILabel> ();
		this.qrcodeImage = GetChild ("qrcodeImage").GetComponent<UITexture> ();
		this.loadingIcon = GetChild ("qrcodeImage/loading");
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		this.awardBtn = null;
		this.saveBtn = null;
		this.copyBtn = null;
		this.todayLb = null;
		this.totalLb = null;
		this.myurlLb = null;
		this.qrcodeImage = null;
		this.loadingIcon = null;
		
		// Cancelling keeps OnImageLoaded from touching the texture, icon and button references
		// cleared above.
		if(this.loader != null){
			this.loader.Cancel(this.loader.urlRequest,this.OnImageLoaded);
		}
		this.loader = null;
	}
	
	protected override void OnActive (bool value){
		base.OnActive (value);
		
		if (value) {
			this.addEvents();
			this.onShow();
		} else {
			this.removeEvents();
			this.onHide();
		}
	}
	
	private void addEvents(){
		//点击分享
		UIEventListener.Get(this.awardBtn, true).onClick = this.OnAwardBtnClick;
		//保存为一张图片
		UIEventListener.Get(this.saveBtn.gameObject, true).onClick = this.OnQrcodeBtnClick;
		//点击分享
		UIEventListener.Get(this.awardBtn, true).onClick = this.OnAwardBtnClick;
		UIEventListener.Get(this.copyBtn, true).onClick = this.OnCopyBtnClick;
	}
	private void removeEvents(){
		UIEventListener.Get(this.awardBtn, true).onClick = null;
		UIEventListener.Get(this.saveBtn.gameObject, true).onClick = null;
		UIEventListener.Get(this.awardBtn, true).onClick = null;
		UIEventListener.Get(this.copyBtn, true).onClick = null;
	}
	
	private void onShow(){
		this.loadingIcon.SetActive (true);
		// Saving stays blocked until a QR texture has been loaded.
		this.saveBtn.isEnabled = false;
		// The share info is requested on every show, so the reward counts are refreshed each time.
		NetworkUpdater.Instance.HttpReqGetMyShareInfo(new HttpCallBack(OnHttpResult));
	}
	private void onHide(){
		
	}
	
	private void OnAwardBtnClick(GameObject go){
		Umeng.Analytics.Event ("share_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.InvitePhoneUserPanel, null);
	}
	
	private void OnQrcodeBtnClick(GameObject go){
		Umeng.Analytics.Event ("share_02");
		
		Texture2D tex = (Texture2D)this.qrcodeImage.mainTexture;
		// The saved file name is built from the share link through SecretInfo.ToMd5, so the same
		// link gives the same name.
		string file = SecretInfo.ToMd5(LocalDataMgr.MyURL);
		file = string.Format("BomberMan_qrcode_{0}.png", file);
		// A success message appears only when the save reports true; a failed save shows nothing
		// here.
		if (ImplUtil.SaveImageToAlbum (tex, file)) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("保存成功!", PopType.Common);
		}
	}
	private void OnCopyBtnClick(GameObject go){
		Umeng.Analytics.Event ("share_03");
		// The link stays empty until OnHttpResult stores it, so copying before then only shows the
		// not-loaded message.
		if (string.IsNullOrEmpty (LocalDataMgr.MyURL)) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("链接尚未加载完成！", PopType.Common);
		} else if (ImplUtil.SetClipboardText (LocalDataMgr.MyURL)) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("复制成功！", PopType.Common);
		}
	}
	
	
	private void OnHttpResult(JsonData json){
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			// The link is cached before the null check, so it is kept even if the page was
			// disposed during the request; myurlLb is null after OnDispose, which stops the label
			// and image updates.
			LocalDataMgr.MyURL = json["url"].ToString();
			if (this.myurlLb == null) {
				return;
			}
			this.myurlLb.text = LocalDataMgr.MyURL;
			this.todayLb.text = json["sweet_num_day"].ToString();
			this.totalLb.text = json["sweet_num_all"].ToString();
			
			this.LoadQrCodeImage();
		}
	}
	
	private void LoadQrCodeImage(){
		if (this.loader != null) {
			this.loader.Cancel(this.loader.urlRequest, this.OnImageLoaded);
		}
		
		// Same QR request as the friend page, but with size 8.
		String request = CommonValue.QRServerUrl + "?app=qr.get&level=L&size=8&data=" + WWW.EscapeURL(LocalDataMgr.MyURL);
		this.loader = HttpLoader.New (true);
		this.loader.Request (request, this.OnImageLoaded);
	}
	
	private void OnImageLoaded(WWW www){
		// Clearing loader marks that no request is pending anymore.
		this.loader = null;
		this.qrcodeImage.mainTexture = www.texture;
		this.loadingIcon.SetActive (false);
		this.saveBtn.isEnabled = true;
	}
}
