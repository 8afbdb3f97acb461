/*
 * Sends form-encoded POST requests to a web endpoint and passes the parsed JSON reply to a
 * callback. New creates a GameObject carrying the client. Request turns alternating name/value
 * arguments into form fields and starts the LoadData coroutine. LoadData waits out a shared 0.2 s
 * gap since the last send, posts the form, then either parses the reply or reports a connection
 * error. The GameObject is destroyed 2.5 s after the request finishes.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpClient : MonoBehaviour
{
    /// <summary>
    /// When true, any reply that parses as JSON goes to the callback without its result field being
    /// checked.
    /// </summary>
    bool handleErrorCode = false;
    public string domainUrl;
    string wwwError;
    Exception parseError;
    HttpCallBack callBack;
    string resultStr;

    enum ErrorCode
    {
        None, ArgsError, ConnectError, CallBackError
    }
    /// <summary>
    /// Shared by all clients: the keys of requests in progress, and the time of the last send used
    /// to space requests apart.
    /// </summary>
    static Dictionary<string, string> RequestDic = new Dictionary<string, string>();
    static DateTime lastSendTime = DateTime.Now;

    string _strRequest;
    IEnumerator LoadData(string key, string[] strs)
    {
        _strRequest = domainUrl + key;
        if (!RequestDic.ContainsKey(_strRequest))
        {
            RequestDic.Add(_strRequest, _strRequest);
            yield return null;
        }
        // lastSendTime is static, so requests from every client are spaced at least 0.2 seconds
        // apart, each waiting frame by frame.
        TimeSpan span = DateTime.Now - lastSendTime;
        while (span.TotalSeconds < 0.2f)
        {
            yield return new WaitForEndOfFrame();
            span = DateTime.Now - lastSendTime;
        }
        lastSendTime = DateTime.Now;

        WWWForm form = new WWWForm();
        // Example: strs {"id","5","name","a"} gives num 2 and the form fields id=5 and name=a.
        int num = strs.Length / 2;
        for (int i = 0; i < num; i++)
        {
            form.AddField(strs[i * 2], strs[i * 2 + 1]);
        }
        WWW www = new WWW(domainUrl, form.data);

        yield return www;

        if (www.error == null && www.bytes != null)
        {
            resultStr = www.text;
            UnityEngine.Debug.Log(resultStr);
            www.Dispose();
            www = null;
            ParseData();
        }
        else
        {
            wwwError = www.error;
            www.Dispose();
            www = null;
            OnResult(ErrorCode.ConnectError);
        }
        LoadOver();
        if (RequestDic.ContainsKey(_strRequest))
        {
            RequestDic.Remove(_strRequest);
        }
    }
    void ParseData()
    {
        JsonData jsonData = null;
        try
        {
            jsonData = JsonMapper.ToObject(resultStr);
        }
        catch (Exception e)
        {
            parseError = e;
            OnResult(ErrorCode.CallBackError);
            return;
        }

        // code stays -1 when there is no result field. If the field exists but is not an integer,
        // TryParse sets code to 0, so the lookup below uses 0.
        int code = -1;

        if (handleErrorCode || (jsonData.Keys.Contains("result") && int.TryParse(jsonData["result"].ToString(), out code) && code == 1))
        {
            if (callBack != null)
            {
                callBack(jsonData);
            }
        }
        else
        {
            NetworkErrorTipsConfig errorConf = null;
            // A parsed code that has a configured tip shows that tip. With no code or no tip,
            // either the raw code or a generic message is shown, depending on
            // CommonValue.ShowErrorCode.
            if (code != -1)
            {
                errorConf = NetworkErrorTipsConfig.Get(code);
                if (errorConf != null)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg(errorConf.Des, PopType.Warning);
                }
            }

            if (code == -1 || errorConf == null)
            {
                if (CommonValue.ShowErrorCode)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("错误码 : " + code, PopType.Warning);
                }
                else
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("数据有误！", PopType.Common);
                }
            }
        }
    }
    void OnResult(ErrorCode error)
    {
        switch (error)
        {
            // ArgsError and CallBackError show nothing; only ConnectError pops messages.
            case ErrorCode.None:
                break;
            case ErrorCode.ConnectError:
                {
                    if (CommonValue.ShowErrorCode)
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg(this.wwwError, PopType.Common);
                    }
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg(CommonValue.NoConnection, PopType.Common);
                }
                break;
            case ErrorCode.CallBackError:
                break;
        }
    }
    public bool Request(HttpCallBack callBack, params object[] args)
    {
        this.callBack = callBack;
        // An odd argument count returns false without starting a request.
        if (args.Length % 2 != 0)
        {
            OnResult(ErrorCode.ArgsError);
            return false;
        }
        int num = args.Length / 2;

        // key joins the pairs as name=value separated by &, for example "id=5&name=a". It only
        // names the request in RequestDic and is not sent.
        string key = string.Empty;
        for (int i = 0; i < num; i++)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString();
            }
            else
            {
                key += "&" + args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString();
            }
        }
        string[] strs = new string[args.Length];
        for (int i = 0; i < num; i++)
        {
            strs[i * 2] = args[i * 2].ToString();
            strs[i * 2 + 1] = args[i * 2 + 1].ToString();
        }
        StartCoroutine(LoadData(key, strs));
        return true;
    }
    void LoadOver()
    {
        GameObject.Destroy(gameObject, 2.5f);
    }
    public static HttpClient New(string url, string netname, bool handleErrorcode = false)
    {
        GameObject obj = new GameObject("~net->" + netname);
        HttpClient client = obj.AddComponent<HttpClient>();
        client.handleErrorCode = handleErrorcode;
        client.domainUrl = url;
        return client;
    }
}
