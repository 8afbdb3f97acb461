/*
 * Finds UI GameObjects by name under a panel root and caches them. A lookup first checks the
 * cache, then searches the whole subtree depth-first, and stores any hit under the requested name.
 * GetPanelRoot finds a panel by name anywhere beneath the scene's "UI Root" object.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OPLogicBase
{
    public GameObject m_gameObj;
    private Dictionary<string, GameObject> _objDic = new Dictionary<string, GameObject>();

    public OPLogicBase()
    {
    }

    public OPLogicBase(string name)
    {
        m_gameObj = GetPanelRoot(name);
    }

    public void SetPanelRoot(GameObject objRoot)
    {
        m_gameObj = objRoot;
    }
    private void _OnCheckInit(string name, GameObject obj)
    {
        // For a duplicate name, the error is logged and the object cached first is kept.
        if (_objDic.ContainsKey(name))
        {
            Debug.LogError("[OPLogicBase:] : the same uigameobject named == " + name);
            return;
        }
        _objDic.Add(name, obj);
    }

    public GameObject OnGetGameObjectByDic(string name)
    {
        if (_objDic.ContainsKey(name))
        {
            return _objDic[name];
        }
        else
        {
            return null;
        }
    }

    public GameObject GetGameObject(string childName)
    {
        GameObject o = OnGetGameObjectByDic(childName);
        if (o != null)
        {
            return o;
        }
        // Misses are not cached, so every failed lookup repeats the full tree search.
        o = GetGameObject(m_gameObj, childName);
        if (o != null)
        {
            _OnCheckInit(childName, o);
        }
        return o;
    }

    public T GetComponent<T>(string childName)
    {
        GameObject o = GetGameObject(childName);
        if (o == null)
        {
            // When no object has that name, this returns default(T), which is null for reference
            // types.
            return default(T);
        }
        return o.GetComponent<T>();
    }

    public static GameObject GetGameObject(GameObject obj, string childName)
    {
        if (obj == null)
        {
            return null;
        }

        // The object itself is checked first, then its children in order, depth-first. The first
        // match wins, so among duplicate names the earliest one in hierarchy order is returned.
        if (obj.name == childName)
        {
            return obj;
        }

        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            var trans = obj.transform.GetChild(i);
            GameObject child = GetGameObject(trans.gameObject, childName);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    public static GameObject GetPanelRoot(string name)
    {
        // GameObject.Find only returns active objects, so an inactive UI Root gives null.
        GameObject rootObj = GameObject.Find("UI Root");
        if (rootObj != null)
        {
            return GetGameObject(rootObj, name);
        }
        return null;
    }
}
