using UnityEngine;

/// <summary>
/// HttpLoader 下载完成后的回调。
/// </summary>
public delegate void LoaderCallBack(WWW www);
