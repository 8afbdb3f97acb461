/*
 * Drives a gift page whose single button only shows a not-yet-available message; OnActive attaches
 * the click handler while the page is shown and removes it when hidden.
 */
using UnityEngine;

public class PptGiftPage : UIBaseItem 
{
	private GameObject awardBtn;
	
	public PptGiftPage(GameObject go) : base(go)
	{
			
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		// The field named awardBtn holds the child called saveBtn.
		this.awardBtn = GetChild ("saveBtn");
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		this.awardBtn = null;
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
	}
	private void removeEvents(){
		UIEventListener.Get(this.awardBtn.gameObject, true).onClick = null;
	}
	
	private void onShow(){
		
	}
	private void onHide(){
		
	}
	
	private void OnAwardBtnClick(GameObject go){
		Singleton<PopMessageItemMgr>.Instance.ShowMsg ("功能未开放!", PopType.Common);
	}
}
