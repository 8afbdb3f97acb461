using UnityEngine;
using System.Collections.Generic;

public class ConfirmPanel : UIBase
{
    private GameObject confirmBtn = null;
    private UILabel Des = null;
    private string toDoArg;

    public override void Init()
    {
        base.Init();
        confirmBtn = _OPLogicBase.GetGameObject("confirmBtn");
        Des = _OPLogicBase.GetGameObject("Des").GetComponent<UILabel>();
    }

    void AddEvent()
    {
        UIEventListener.Get(this.confirmBtn).onClick = OnConfirmBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(this.confirmBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        if (arg is string)
        {
            Des.text = arg.ToString();
        }
        else if (arg is string[])
        {
            // The array needs at least two elements, the message and then the tag, or indexing [1]
            // throws; any other argument type leaves the previous text.
            Des.text = (arg as string[])[0].ToString();
            toDoArg = (arg as string[])[1].ToString();
        }
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
        toDoArg = null;
    }

    private void OnConfirmBtnClick(GameObject go)
    {
        if (!string.IsNullOrEmpty(this.toDoArg))
        {
            if (toDoArg == "connectFail" || toDoArg == "connectError")
            {
                // Names of shown panels are collected first and closed afterwards, so CloseUI is
                // not called while ShowPanelNameDict is being enumerated.
                List<string> strList = new List<string>();
                foreach (KeyValuePair<string, bool> kvp in Singleton<UIManager>.Instance.ShowPanelNameDict)
                {
                    if (kvp.Value)
                    {
                        strList.Add(kvp.Key);
                    }
                }
                for (int i = 0; i < strList.Count; i++)
                {
                    Singleton<UIManager>.Instance.CloseUI(strList[i]);
                }
                Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
            }
        }
        if (!string.IsNullOrEmpty(this.toDoArg) && this.toDoArg == "updateGameResource")
        {
            GameResHelper.Instance.DoUpdateGameResource();
        }
        if (!string.IsNullOrEmpty(this.toDoArg) && this.toDoArg == "ClientVersionOut")
        {
            Application.Quit();
        }

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ConfirmPanel);
    }
}
