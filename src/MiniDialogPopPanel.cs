/*
 * Small yes/no dialog: callers put text, button labels, a flags mask and a callback in a
 * DialogViewData and pass it as m_data. OnShow fills the labels, shows the buttons the mask allows
 * and centers a lone button. Each click closes the panel and then reports YES or NO to the
 * callback, and the Block object counts as NO.
 */
using UnityEngine;

// 弹出框
public class DialogViewData : System.IDisposable {
    /// <summary>
    /// Bit flags combined in flags; the default YES | NO (3) shows both buttons.
    /// </summary>
    public static readonly int YES = 1;
    public static readonly int NO = 2;

	public string yesLabel;
	public string noLabel;
	public string title;
	public string text;
    public int flags = YES | NO;
    public OnDialogClick onDialogClick;

	/// <summary>
	/// Drops the callback so the dialog data no longer references the caller's handler.
	/// </summary>
	public void Dispose()
	{
       onDialogClick = null;
	}
}

public class MiniDialogPopPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject yesBtn;
    private GameObject noBtn;
    private UILabel contentLb;
    private UILabel yesLb;
    private UILabel noLb;

    private DialogViewData vo;
    private Vector3 yesPos;
    private Vector3 noPos;

    public MiniDialogPopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        closeBtn = GetChild("Block");
        yesBtn = GetChild("frame/yesBtn");
        noBtn = GetChild("frame/noBtn");
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
        yesLb = GetChild(yesBtn, "Label").GetComponent<UILabel>();
        noLb = GetChild(noBtn, "Label").GetComponent<UILabel>();

        contentLb.text = string.Empty;
        // Design-time positions are kept so OnShow can put the buttons back before centering a
        // single one.
        yesPos = yesBtn.transform.localPosition;
        noPos = noBtn.transform.localPosition;
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(closeBtn, true).onClick = this.OnNoBtnClick;
        UIEventListener.Get(yesBtn, true).onClick = this.OnYesBtnClick;
        UIEventListener.Get(noBtn, true).onClick = this.OnNoBtnClick;

        if (m_data is DialogViewData)
        {
			vo = (DialogViewData)m_data;
            // The text is wrapped in an NGUI color tag; empty button labels fall back to default
            // captions below.
            contentLb.text = string.Format("[439B9E]{0}[-]", vo.text);
            if (string.IsNullOrEmpty(vo.yesLabel))
            {
                yesLb.text = "确定";
            }
            else{
                yesLb.text = vo.yesLabel;
            }

            if (string.IsNullOrEmpty(vo.noLabel))
            {
                noLb.text = "取消";
            }else{
                noLb.text = vo.noLabel;
            }

            // one ends up as the only visible button, or null when both or neither are shown:
            // flags 1 leaves yesBtn, flags 2 leaves noBtn, flags 3 sets it and then clears it
            // again at the NO check.
            GameObject one = null;

            if ((vo.flags & DialogViewData.YES) != 0)
            {
                yesBtn.gameObject.SetActive(true);
                one = yesBtn.gameObject;
                yesBtn.transform.localPosition = yesPos;
            }
            else
            {
                yesBtn.gameObject.SetActive(false);
            }

            if ((vo.flags & DialogViewData.NO )!= 0)
            {
                noBtn.gameObject.SetActive(true);
                noBtn.transform.localPosition = noPos;
                if (one == null)
                {
                    one = noBtn.gameObject;
                }
                else
                {
                    one = null;
                }
            }
            else
            {
                noBtn.gameObject.SetActive(false);
            }

            if (one != null)
            {
                // A lone button is moved to x = 0 at the yes button's height, so flags 2 puts
                // noBtn centered on the yes row.
                one.transform.localPosition = new Vector3(0, yesPos.y, 0);
            }
        }
		else
		{
			// Without DialogViewData the buttons keep their current visibility and clicks only
			// close the panel.
			vo = null;
			contentLb.text = string.Empty;
		}
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(yesBtn, true).onClick = null;
        UIEventListener.Get(noBtn, true).onClick = null;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        yesBtn = null;
        noBtn = null;
    }

    private void OnYesBtnClick(GameObject go)
    {
        // The panel is closed before the callback runs.
        OnCloseBtnClick(go);
        if (vo != null && vo.onDialogClick != null)
        {
            vo.onDialogClick(DialogViewData.YES);
        }
    }

    private void OnNoBtnClick(GameObject go)
    {
        OnCloseBtnClick(go);
        if (vo != null && vo.onDialogClick != null)
        {
            vo.onDialogClick(DialogViewData.NO);
            // After NO the callback is cleared through Dispose and vo is dropped.
            vo.Dispose();
        }
        vo = null;
    }
}
