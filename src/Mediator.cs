/*
 * Manages one UI panel loaded by name. ShowUI loads and initialises the prefab on first use, then
 * activates it and calls OnShow. CloseUI calls OnHide and then, according to showMode, either
 * deactivates the panel for reuse or destroys it. In destroy mode the object reference is cleared,
 * so the next ShowUI loads a fresh copy and runs Init again.
 */
using UnityEngine;

public class Mediator : UIBase
{
    public string m_strUIName { get; private set; }
    protected object m_data;
    private bool mIsOpening ;
    private bool mIsInited ;
    public bool isActived { get { return mIsOpening; } }
    public UIShowMode showMode = UIShowMode.active;

    public GameObject gameObject { get { return m_gameobj; } }

    public override void ShowUI(string uiName, object arg = null)
    {
        //处理显示逻辑
        m_strUIName = uiName;
        m_data = arg;
        if (m_gameobj == null)
        {
            m_gameobj = Singleton<GameResMgr>.Instance.GetUIPrefabByName(uiName);
            UIManager.Instance.AddChild(m_gameobj);
            mIsInited = true;
            Init();
        }
        m_gameobj.SetActive(true);
        mIsOpening = true;
        OnShow();
    }

    public override void CloseUI()
    {
        // OnHide runs only for a panel that is open, so closing twice calls it once.
        if (mIsOpening)
        {
            OnHide();
        }
        mIsOpening = false;
        if (m_gameobj != null)
        {
            switch (this.showMode)
            {
                case UIShowMode.active:
                    gameObject.SetActive(false);
                    break;
                case UIShowMode.destroy:
                    UnityEngine.GameObject.Destroy(gameObject);
                    m_gameobj = null;
                    // OnDispose pairs with the Init done on load and runs only if that load
                    // happened.
                    if (mIsInited)
                    {
                        OnDispose();
                    }
                    mIsInited = false;
                    break;
            }
        }
    }

    protected void OnCloseBtnClick(GameObject go=null)
    {
        // Closing goes through UIManager using the stored name, not by calling CloseUI directly.
        UIManager.Instance.CloseUI(m_strUIName);
    }

    public GameObject GetChild(string namePath)
    {
        return UIBaseItem.FindChild(gameObject, namePath);
    }

    public GameObject GetChild(GameObject gameObject, string namePath)
    {
        return UIBaseItem.FindChild(gameObject, namePath);
    }
    protected virtual void OnShow(){}
    protected virtual void OnHide(){}
    protected virtual void OnDispose(){}
}
