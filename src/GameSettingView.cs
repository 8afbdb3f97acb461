/*
 * Binds two sound toggles to LocalDataMgr flags stored as 1 for on and 0 for off. Show copies the
 * stored flags into the toggles, and a click writes the toggle's value back. Only the
 * background-sound click also fires "BgSoundChange".
 */
using UnityEngine;
using Umeng;
using Debug = UnityEngine.Debug;
/// <summary>
/// 音乐设置界面
/// </summary>
public class GameSettingView : UIBaseView
{
    private UIToggle bgSoundTg;
    private UIToggle gameSoundTg;

    protected override void InitView()
    {
        base.InitView();

        bgSoundTg = _opLogicBase.GetGameObject("BgSoundTg").GetComponent<UIToggle>();
        gameSoundTg = _opLogicBase.GetGameObject("GameSoundTg").GetComponent<UIToggle>();
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        // Any stored value other than 1 shows as off.
        bgSoundTg.value = (LocalDataMgr.BgSoundOn == 1);
        gameSoundTg.value = (LocalDataMgr.GameSoundOn == 1);
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        // Assigning onClick replaces any earlier handler on these toggles, and RemoveEvent sets
        // both back to null.
        UIEventListener.Get(bgSoundTg.gameObject).onClick = OnBgSoundTgClick;
        UIEventListener.Get(gameSoundTg.gameObject).onClick = OnGameSoundTgClick;
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        UIEventListener.Get(bgSoundTg.gameObject).onClick = null;
        UIEventListener.Get(gameSoundTg.gameObject).onClick = null;
    }

    private void OnBgSoundTgClick(GameObject go)
    {
        LocalDataMgr.BgSoundOn = bgSoundTg.value ? 1 : 0;
        Singleton<EventManager>.Instance.FireEvent("BgSoundChange", this, null);
    }

    private void OnGameSoundTgClick(GameObject go)
    {
        LocalDataMgr.GameSoundOn = gameSoundTg.value ? 1 : 0;
    }
}
