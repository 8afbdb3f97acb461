/*
 * Enters the login phase: shows the login panel and starts the UI background music. For users with
 * userVer 1, it shows a dialog up to three times per user name before the notice panel.
 */
using UnityEngine;

public class LoginStage : GameStage {
    public LoginStage() : base(){
        
    }
    public override void Begin() {
        base.Begin();
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel, null);
        SoundManager.instance.PlayBack(SoundType.UIBG);
        
        string hasLoadStr = LocalDataMgr.UserName + "_LoginMark";
        // The counter is stored in PlayerPrefs under the user name, so it persists across
        // launches.
        int hasLoadNum = PlayerPrefs.GetInt(hasLoadStr, 0);
        if (LocalDataMgr.userVer == 1 && hasLoadNum < 3) {
            hasLoadNum++;
            PlayerPrefs.SetInt(hasLoadStr, hasLoadNum);
            DialogViewData data = new DialogViewData();
            data.text = TechniqueScoreHelpConfig.Instance.toUser;
            data.onDialogClick = new OnDialogClick(onDialogClick);
            data.flags = DialogViewData.YES;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.BigDialogPopPanel, data);
        }
        else {
            // When there is no dialog, the notice logic runs straight away.
            onDialogClick(0);
        }
    }
    private void onDialogClick(int flag){
        // The notice panel appears only while CommonValue.HasShowNotice is unset, and the flag
        // argument is ignored.
        if (!CommonValue.HasShowNotice){
            CommonValue.HasShowNotice = true;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NoticePanel, null);
        }
    }
    public override void Update(){
        base.Update();
    }

    public override void End(){
        base.End();
        SoundManager.instance.StopBack(SoundType.UIBG);
    }
}
