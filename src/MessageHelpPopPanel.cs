/*
 * A help pop-up with no content logic. While shown, its close button and backdrop block both close
 * it; they are unwired on hide, and the panel is set to destroy mode.
 */
using UnityEngine;

/// <summary>
/// 消息：增政策、优惠、降价等信息的帮助信息
/// </summary>
public class MessageHelpPopPanel : Mediator
{
    GameObject closeBtn;
    GameObject blockBtn;

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        closeBtn = GetChild("frame/closeBtn");
        blockBtn = GetChild("Block");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        blockBtn = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
    }
}
