/*
 * Base for panels: the first ShowUI builds the panel's object and calls Init, later calls only
 * reactivate it, and CloseUI only hides it.
 */
using UnityEngine;

public class UIBase
{
    public GameObject m_gameobj;//物体

    public string m_strUIName { get; private set; }//UI名称

    protected OPLogicBase _OPLogicBase;
    public UIBase()
    {

    }

    public virtual void Init()
    {
    }

    /// <summary>
    /// The base ignores arg; the subclasses here also call it without arg.
    /// </summary>
    public virtual void ShowUI(string uiName, object arg = null)//开启或隐藏UI
    {
        m_strUIName = uiName;//UI名称
        if (m_gameobj != null)
        {
            m_gameobj.SetActive(true);
        }
        else
        {
            // When OPLogicBase has no object for the name, the prefab is fetched from GameResMgr
            // and attached under the UI root.
            _OPLogicBase = new OPLogicBase(uiName);
            if (_OPLogicBase.m_gameObj == null)
            {
                GameObject uiPrefab = Singleton<GameResMgr>.Instance.GetUIPrefabByName(uiName);
                _OPLogicBase.m_gameObj = uiPrefab;
                Singleton<UIManager>.Instance.AddChild(uiPrefab);
            }
            if (m_gameobj == null)
            {
                m_gameobj = _OPLogicBase.m_gameObj;
            }
            //此时第一次调用--
            Init();
            m_gameobj.SetActive(true);
        }
    }

    public virtual void CloseUI()//隐藏UI
    {
        if (m_gameobj != null)
        {
            m_gameobj.SetActive(false);
        }
    }

}
