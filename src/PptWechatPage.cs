/*
 * Drives a page with one save button that writes a QR image bundled in Resources to the device
 * album, with the click handler attached only while the page is shown.
 */
using UnityEngine;

public class PptWechatPage : UIBaseItem 
{
	private GameObject saveBtn;
		
	public PptWechatPage(GameObject go) : base(go)
	{
			
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		this.saveBtn = GetChild ("saveBtn");
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		this.saveBtn = null;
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
		UIEventListener.Get(this.saveBtn, true).onClick = this.OnQrcodeBtnClick;
	}
	private void removeEvents(){
		UIEventListener.Get(this.saveBtn.gameObject, true).onClick = null;
	}
	
	private void onShow(){
		
	}
	private void onHide(){
		
	}
	
	private void OnQrcodeBtnClick(GameObject go){
		// The texture is loaded from the bundled Resources folder, not downloaded; a success
		// message appears only when the save reports true.
		Texture2D tex = Resources.Load<Texture2D> ("Textures/Share/qrcode_for_gh_d7fe2975363f_256");
		if (ImplUtil.SaveImageToAlbum (tex, "qrcode_for_gh_d7fe2975363f.png")) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("保存成功!", PopType.Common);
		}
	}
}
