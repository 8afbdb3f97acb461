/*
 * Downloads files by URL with WWW and hands the finished request to callbacks, sharing one
 * download among all callers of the same URL. New reuses an idle HttpLoader component on the first
 * UIRoot's GameObject, or adds one. Request records the callback in a static table keyed by URL
 * and starts the LoadData coroutine only for the first caller. When the download ends, callbacks
 * run only if it succeeded and produced a texture, and the URL's entry is removed either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpLoader : MonoBehaviour
{
    public static string domainUrl = CommonValue.ResDomainUrl;
    private static Dictionary<string, List<LoaderCallBack>> callBackList = new Dictionary<string, List<LoaderCallBack>>();
    private LoaderCallBack onloaded;
    public string urlRequest;
    public bool saveToLocal;
    private bool _isLoading;
    private int loadingState;

    public static HttpLoader New(bool saveToLocal = false)
    {
        GameObject obj = UIRoot.list[0].gameObject;
        HttpLoader[] loaders = obj.GetComponents<HttpLoader>();
        if (loaders != null && loaders.Length > 0)
        {
            for (int i = 0; i < loaders.Length; i++)
            {
                HttpLoader curLoader = loaders[i];
                if (!curLoader.isLoading)
                {
                    curLoader.saveToLocal = saveToLocal;
                    return curLoader;
                }
            }
        }
        HttpLoader loader = obj.AddComponent<HttpLoader>();
        loader.saveToLocal = saveToLocal;
        return loader;
    }

    /// <summary>
    /// Setting this also enables or disables the component; New treats a loader with false as free
    /// to reuse.
    /// </summary>
    public bool isLoading
    {
        get { return _isLoading; }
        set
        {
            _isLoading = value;
            enabled = value;
        }
    }
    /// <summary>
    /// Relative paths get domainUrl in front; a URL containing "://" is used as it is.
    /// </summary>
    protected string FormatUrl(string url)
    {
        if (url.IndexOf("://") < 0)
        {
            url = domainUrl + url;
        }
        return url;
    }
    protected IEnumerator LoadData(string url)
    {
        UnityEngine.Debug.Log("loadData()-->" + url);
        WWW www = new WWW(FormatUrl(url));
        yield return www;
        bool isUrlEmpty = string.IsNullOrEmpty(url);
        if (string.IsNullOrEmpty(www.error))
        {
            // Callbacks are looked up by the URL as passed in, before FormatUrl added the domain.
            if (!isUrlEmpty && callBackList.ContainsKey(url) && www.texture != null)
            {
                List<LoaderCallBack> list = callBackList[url];
                for (int i = 0; i < list.Count; i++)
                {
                    list[i](www);
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning(www.url + "::loaded()-->" + www.error);
        }
        if (!isUrlEmpty)
        {
            callBackList.Remove(url);
        }
        isLoading = false;
    }
    public bool Request(string url, LoaderCallBack callBack)
    {
        urlRequest = url;
        // A URL already in callBackList is being fetched, so this caller only joins its list. With
        // a null callback a download still starts. The method returns false in every case.
        bool load = true;
        if (callBack != null)
        {
            List<LoaderCallBack> list;
            if (callBackList.ContainsKey(urlRequest))
            {
                list = callBackList[urlRequest];
                load = false;
            }
            else
            {
                list = new List<LoaderCallBack>();
                callBackList.Add(urlRequest, list);
            }
            list.Add(callBack);
        }
        isLoading = load;
        if (isLoading)
        {
            StartCoroutine(LoadData(urlRequest));
        }
        return false;
    }
    public void Cancel(string url, LoaderCallBack callBack)
    {
        // Works on this loader's urlRequest; when its last callback is removed, the loader is
        // marked idle.
        if (callBackList.ContainsKey(urlRequest))
        {
            List<LoaderCallBack> list = callBackList[urlRequest];
            list.Remove(callBack);
            if (list.Count <= 0)
            {
                isLoading = false;
            }
        }
        urlRequest = null;
    }
}
