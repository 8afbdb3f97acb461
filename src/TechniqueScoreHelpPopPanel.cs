/*
 * Help popup whose title and body come from TechniqueScoreHelpConfig each time it is shown; the
 * close button and the Block object both close it.
 */
using UnityEngine;

// 技术分评价
public class TechniqueScoreHelpPopPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject blockBtn;
    private UILabel titleLb;
    private UILabel contentLb;

    public TechniqueScoreHelpPopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        closeBtn = GetChild("frame/closeBtn");
        blockBtn = GetChild("Block");
        titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        closeBtn = null;
        blockBtn = null;
        titleLb = null;
        contentLb = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;

        // Text is read on every show, so changes to the config singleton appear the next time the
        // popup opens.
        TechniqueScoreHelpConfig config = TechniqueScoreHelpConfig.Instance;

        titleLb.text = config.title;
        contentLb.text = config.content;
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
    }
}
