/*
 * Edits the remark for the user whose uid string arrives as m_data. OnShow loads the cached remark
 * from UserInfoVo, save sends it to the server after a word check, and a successful reply writes
 * the new text into the cache and closes the panel.
 */
using UnityEngine;
using LitJson;

// 备注编辑
public class RemarkEditPopPanel : Mediator
{
    private GameObject saveBtn;
    private GameObject blockBtn;
    private UIInputAutoSubmit inputText;
    private string uid;

    public RemarkEditPopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        saveBtn = GetChild("frame/saveBtn");
        blockBtn = GetChild("Block");
        inputText = new UIInputAutoSubmit(GetChild("frame/userName"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        saveBtn = null;
        blockBtn = null;
    }

	protected override void OnShow()
	{
		base.OnShow();

		UIEventListener.Get(saveBtn, true).onClick = OnSaveBtnClick;
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;

        uid = (string)m_data;
        UserInfoVo vo = UserInfoVo.GetData(uid);
        inputText.value = vo.remark;
        // The callback refreshes the input with the cached remark whenever UserInfoVo reports a
        // remark change while the panel is active.
        UserInfoVo.AddRemarkCallBack(OnRemarkResult);
	}

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(saveBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
    }

	private void OnSaveBtnClick(GameObject go)
	{
		string text = inputText.value;
		// Text that fails the check is not sent, and the input is focused again for editing.
		if (!UnsafeConfig.CheckTextSafe(text))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("备注包含敏感词汇！", PopType.Warning);
			inputText.isSelected = true;
			return;
		}

		NetworkUpdater.Instance.HttpReqChangeRemark(OnHttpResult, uid, text);
	}

    private void OnRemarkResult()
    {
        if (isActived)
        {
            UserInfoVo vo = UserInfoVo.GetData(uid);
            inputText.value = vo.remark;
        }
    }

    private void OnHttpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            UserInfoVo vo = UserInfoVo.GetData(uid);
            // The cache gets the input's current text, read when the reply arrives.
            vo.remark = inputText.value;
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("修改成功", PopType.Common);
            CloseUI();
        }
    }
}
