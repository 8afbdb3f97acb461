/*
 * Static help popup that wires its close button and the Block object to close the panel while
 * shown, and unhooks both on hide.
 */
using UnityEngine;

// 跑跑帮助
public class PaoPaoHelpPopPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject blockBtn;

    public PaoPaoHelpPopPanel()
    {
    }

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
        // The Block object closes the help as well.
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
    }
}
