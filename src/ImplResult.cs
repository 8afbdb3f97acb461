/*
 * A MonoBehaviour singleton that dispatches result messages to callbacks registered by name.
 * GetInstance lazily creates a GameObject to host the component and reactivates it if it was
 * disabled. OnImplResult expects text of the form name:code, parses the code as an int and calls
 * every callback registered under that name, in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关注#ImplResult
/// </summary>
public class ImplResult : MonoBehaviour
{

    private static ImplResult instance;
    public bool isUsing = false;
    /// <summary>
    /// Each name maps to a list, so a callback added twice is invoked twice. RemoveCall takes out
    /// only the first occurrence.
    /// </summary>
    private Dictionary<string, List<OnCodeResult>> callMap = new Dictionary<string, List<OnCodeResult>>();
    private static List<ImplResult> instanceList;

    public static ImplResult GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("Impl->ResultEccepter");
            instance = obj.AddComponent<ImplResult>();
        }
        if (!instance.gameObject.activeSelf)
        {
            instance.gameObject.SetActive(true);
        }
        return instance;
    }

    public void AddCall(string name, OnCodeResult onResult)
    {
        if (!callMap.ContainsKey(name))
        {
            callMap.Add(name, new List<OnCodeResult>());
        }
        callMap[name].Add(onResult);
    }

    public void RemoveCall(string name, OnCodeResult onResult)
    {
        if (callMap.ContainsKey(name))
        {
            callMap[name].Remove(onResult);
        }
    }

    public void OnImplResult(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        string[] statu = message.Split(':');
        if (statu.Length > 1)
        {
            // int.Parse throws on a non-numeric code. Segments after the second are ignored, e.g.
            // "pay:1:x" calls the pay handlers with 1.
            int codeStatu = int.Parse(statu[1]);
            if (callMap.ContainsKey(statu[0]))
            {
                List<OnCodeResult> result = callMap[statu[0]];
                for (int i = 0; i < result.Count; i++)
                {
                    result[i](codeStatu);
                }
            }
        }
        else
        {
            Debug.Log(string.Format("OnImplResult()>>返回码错误！message = \"{0}\"", message));
        }
    }
}
