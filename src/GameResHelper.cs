/*
 * Makes sure the local data directory holds a current set of asset bundles, then hands the list of
 * bundle names to the caller. Init stores the callback and CheckGameResource picks where to start.
 * If the data directory or its bundle list is missing and bundle-less publishing is off,
 * CopyGameResource first unpacks the list and every file it names from the game content path into
 * the data directory. Both routes reach UpdateGameResource, which may stop to ask before using
 * mobile data, and then OnUpdateGameResource. In online mode that coroutine compares each remote
 * list entry with the local files, downloads what differs and finally overwrites the local list;
 * progress and failures go out as LoadResChange events, and the callback runs only when the
 * coroutine reaches its end.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A MonoBehaviour because every copy and download step here runs as a coroutine started with
/// StartCoroutine on this component.
/// </summary>
public class GameResHelper : MonoBehaviour
{
	//初始化完成后的回调
    private Action<List<string>> initedCallBack;
    //远程assetBundle的文件md5
	private Dictionary<string, string> abMD5s;

	/// <summary>
	/// Set in Awake, so it points to the most recently awakened component and a second one replaces
	/// the first.
	/// </summary>
	public static GameResHelper Instance { get; private set; }

	void Awake()
    {
        Instance = this;
	}

    #region 检查以及更新
    /// <summary>
    /// 初始化游戏资源
    /// </summary>
    /// <param name="callBack">初始化完成后的回调</param>
    public void Init(Action<List<string>> callBack)
    {
        // Stored before the check starts because the update path can reach the callback without
        // yielding (offline mode), so it may run before CheckGameResource returns.
        initedCallBack = callBack;
        CheckGameResource();
    }

    /// <summary>
    /// 得到当前的AssetBundle是否存在
    /// </summary>
    public void CheckGameResource()
    {
        // The data counts as already unpacked only when both the directory and the bundle list
        // file inside it exist; a directory without the list is treated as missing and rebuilt.
        bool isExists = Directory.Exists(MathUtil.DataPath) && File.Exists(MathUtil.DataPath + CommonValue.ABListFileName);
        // With PublishWithoutAssetBundle set, the copy from the game content is skipped even when
        // nothing has been unpacked yet.
        if (isExists || CommonValue.PublishWithoutAssetBundle)
        {
            StartCoroutine(UpdateGameResource());
        }
        else
        {
            // CopyGameResource ends by starting UpdateGameResource itself, so both branches lead
            // to the same update step.
            StartCoroutine(CopyGameResource());
        }
    }

    /// <summary>
    /// 解压资源到本地目录
    /// </summary>
    /// <returns>The game resource.</returns>
    IEnumerator CopyGameResource()
    {
        string dataPath = MathUtil.DataPath;  //数据目录
        string contentPath = MathUtil.GameContentPath; //游戏包资源目录
        if (Directory.Exists(dataPath))
        {
            // The whole data directory is deleted and recreated, so leftovers from an earlier
            // partial unpack never mix with the new copy.
            Directory.Delete(dataPath, true);
        }
        Directory.CreateDirectory(dataPath);

        string infile = contentPath + CommonValue.ABListFileName;
        string outfile = dataPath + CommonValue.ABListFileName;
        if (File.Exists(outfile))
        {
            File.Delete(outfile);
        }
        // One StringBuilder is reused for every message; each use clears it with Remove(0, Length)
        // before appending.
        StringBuilder message = new StringBuilder();
        message.Append("正在解压文件:>" + CommonValue.ABListFileName);
        Debug.Log(message);

        message.Remove(0, message.Length);
        message.Append("正在解压文件:>" + CommonValue.ABListFileName);
        Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });


        // On Android the source is read through a WWW request and its bytes written out with
        // WriteAllBytes; other platforms use File.Copy with overwrite enabled.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(infile);
            yield return www;

            if (www.error != null)
            {
                // Any copy error stops the whole unpack: nothing more is copied,
                // UpdateGameResource is never started and the init callback never fires.
                OnCopyFailed(www.error);
                yield break;
            }
            if (www.isDone)
            {
                File.WriteAllBytes(outfile, www.bytes);
            }
            yield return 0;
        }
        else
        {
            try
            {
                File.Copy(infile, outfile, true);
            }
            catch (Exception error)
            {
                OnCopyFailed(error.ToString());
                yield break;
            }
        }
        yield return new WaitForEndOfFrame();

        
        // The list just copied drives the rest of the unpack. Each line is split on '|' and only
        // the first part is used, as a path relative to both the content and data directories; for
        // example "ui/main.ab|abc" copies contentPath + "ui/main.ab" to dataPath + "ui/main.ab".
        string[] files = File.ReadAllLines(outfile);
        foreach (var file in files)
        {
            string[] fs = file.Split('|');
            infile = contentPath + fs[0];
            outfile = dataPath + fs[0];
            message.Remove(0, message.Length);
            // The log line gets the full source path, while the LoadResChange event below carries
            // only the list entry name.
            message.Append("正在解压文件:>" + infile);
            Debug.Log(message);

            message.Remove(0, message.Length);
            message.Append("正在解压文件:>" + fs[0]);
            Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });

            // List entries may contain subfolders, so each target's parent directory is created
            // before the file is written.
            string dir = Path.GetDirectoryName(outfile);
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;
                if (www.error != null)
                {
                    OnCopyFailed(www.error);
                    yield break;
                }
                if (www.isDone)
                {
                    File.WriteAllBytes(outfile, www.bytes);
                }
                yield return 0;
            }
            else
            {
                if (File.Exists(outfile))
                {
                    File.Delete(outfile);
                }
                try
                {
                    File.Copy(infile, outfile, true);
                }
                catch (Exception error)
                {
                    OnCopyFailed(error.ToString());
                    yield break;
                }
            }
            // Yields a frame after each file, so a long unpack is spread over frames instead of
            // blocking one.
            yield return new WaitForEndOfFrame();
        }
        message.Remove(0, message.Length);
        message.Append("解压完成!");
        Debug.Log(message);

        Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });
        // Short pause after the completion message before the update step begins.
        yield return new WaitForSeconds(0.1f);

        message.Remove(0, message.Length);

        StartCoroutine(UpdateGameResource());
    }

    IEnumerator UpdateGameResource()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // On a carrier data network the confirm panel is shown with a question and the key
            // "updateGameResource", and this coroutine ends. The update continues only if
            // DoUpdateGameResource is called later.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new string[] { "检测到正在使用移动网络，是否消耗流量更新？", "updateGameResource" });
            yield break;
        }

        DoUpdateGameResource();
    }

    /// <summary>
    /// Starts the actual update without the mobile-network check.
    /// </summary>
    public void DoUpdateGameResource()
    {
        StartCoroutine(OnUpdateGameResource());
    }

    IEnumerator OnUpdateGameResource()
    {
        StringBuilder message = new StringBuilder();
        // Bundle-less publishing combined with offline mode is reported as a failure and ends
        // here, so the init callback is never called in that combination.
        if (CommonValue.PublishWithoutAssetBundle && !CommonValue.OnLineMode)
        {
            message.Append("PublishWithoutAssetBundle:" + CommonValue.PublishWithoutAssetBundle + ",OnLineMode:" + CommonValue.OnLineMode);
            OnUpdateFailed(message.ToString());
            yield break;
        }

        if (CommonValue.OnLineMode)
        {
            string dataPath = MathUtil.DataPath;  //数据目录
            string url = CommonValue.ResWebUrl;   //远程请求url
            // Rebuilt on every run from the local bundle list, mapping each bundle name to the md5
            // recorded the last time that list was written.
            abMD5s = new Dictionary<string, string>();

            //加载已更新的AssetBundle列表
            string oldFileText = File.ReadAllText(dataPath + CommonValue.ABListFileName);
            // Lines are split on '\n' and empty ones skipped. Every other line needs a '|' so that
            // keyValue[1] exists, and a name that appears twice makes Dictionary.Add throw.
            string[] oldFiles = oldFileText.Split('\n');
            for (int i = 0; i < oldFiles.Length; i++)
            {
                if (string.IsNullOrEmpty(oldFiles[i])) continue;
                string[] keyValue = oldFiles[i].Split('|');
                abMD5s.Add(keyValue[0].Trim(), keyValue[1].Trim());
            }

            //根据不同平台下载文件
            url += MathUtil.GetPlatformDir(Application.platform) + "/";
            // A timestamp string is appended as a v query parameter to every request in this run,
            // so the URLs differ from those of earlier runs.
            string random = DateTime.Now.ToString("yyyymmddhhmmss"); ;

            string listFileUrl = url + CommonValue.ABListFileName + "?v=" + random;
            Debug.Log("正在下载文件:>" + listFileUrl);

            message.Remove(0, message.Length);
            message.Append("正在下载文件:>" + CommonValue.ABListFileName);
            Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });

            // The remote list is fetched first; if that fails the coroutine ends before any bundle
            // is touched and the local list stays as it was.
            var www = new WWW(listFileUrl);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("下载文件失败:>" + listFileUrl);
                message.Remove(0, message.Length);
                message.Append("下载文件失败:>" + CommonValue.ABListFileName);
                Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });
                OnUpdateFailed(www.error);
                yield break;
            }
            else
            {
                if (!Directory.Exists(dataPath))
                    Directory.CreateDirectory(dataPath);
                // The raw bytes are kept and only written over the local list once every entry has
                // been handled. An interrupted update therefore leaves the old list and its md5
                // values in place for the next comparison.
                byte[] listBytes = www.bytes;

                string filesText = www.text;
                string[] files = filesText.Split('\n');

                for (int i = 0; i < files.Length; i++)
                {
                    if (string.IsNullOrEmpty(files[i])) continue;
                    string[] keyValue = files[i].Split('|');

                    string fileName = keyValue[0]; //AssetBundle名字

                    // The local target is the data directory plus the listed name, trimmed as a
                    // whole.
                    string localfile = (dataPath + fileName).Trim(); //本地路径
                    // Entries that resolve outside the data directory, such as a name like
                    // "../x.ab", are logged and skipped rather than written.
                    if (!IsUnderDirectory(dataPath, localfile))
                    {
                        Debug.LogError("文件路径不在数据目录内:>" + fileName);
                        continue;
                    }

                    string path = Path.GetDirectoryName(localfile);
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);

                    string fileUrl = url + fileName + "?v=" + random; //远程路径
                    // A missing local file is always downloaded; an existing one is checked
                    // against the remote md5 below.
                    bool canUpdate = !File.Exists(localfile);

                    if (!canUpdate)
                    {
                        //本地文件和配置文件中的md5不一致 或者已存在的AssetBundle列表没有包含此文件需要重新下载
                        string remoteMd5 = keyValue[1].Trim(); //远程md5
                        string localMd5 = string.Empty;
                        // The md5 is taken from the old local list when it has an entry for this
                        // name; only unlisted files are hashed from disk with MathUtil.md5file.
                        // For example, with old entry a.ab|111, remote entry a.ab|222 and the file
                        // present, 111 differs from 222, so the file is deleted and fetched again.
                        if (!abMD5s.TryGetValue(fileName, out localMd5))
                        {
                            localMd5 = MathUtil.md5file(localfile);
                        }
                        canUpdate = !remoteMd5.Equals(localMd5);
                        // ForceUpdate downloads every existing listed file again, whatever the md5
                        // comparison gave.
                        if (CommonValue.ForceUpdate)
                        {
                            canUpdate = true;
                        }
                        // The outdated file is deleted before its download starts, so a failed
                        // download leaves no old copy at that path.
                        if (canUpdate) File.Delete(localfile);
                    }

                    if (canUpdate)
                    {
                        message.Remove(0, message.Length);
                        message.Append("正在下载文件:>" + fileUrl);
                        Debug.Log(message);

                        message.Remove(0, message.Length);
                        message.Append("正在下载文件:>" + fileName);
                        Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });

                        www = new WWW(fileUrl);
                        yield return www;
                        // A failed bundle download ends the whole update. Files already written
                        // stay on disk, but the local list is not replaced and the init callback
                        // is not called.
                        if (www.error != null)
                        {
                            Debug.LogError("下载文件失败:>" + fileUrl);
                            message.Remove(0, message.Length);
                            message.Append("下载文件失败:>" + fileName);
                            Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });
                            OnUpdateFailed(www.error);
                            yield break;
                        }
                        File.WriteAllBytes(localfile, www.bytes); //相当于代码直接生成一个ab后，拷贝到文件夹目录下
                    }
                }
                File.WriteAllBytes(dataPath + CommonValue.ABListFileName, listBytes);
                yield return new WaitForEndOfFrame();

                message.Remove(0, message.Length);
                message.Append("更新完成!!");
                Debug.Log(message);

                Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });
            }//else
        }
        else
        {
            message.Remove(0, message.Length);
            message.Append("离线版本!!");
            Debug.Log(message);

            Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message.ToString() });
        }

        // Reached after a completed online update or directly in offline mode; offline nothing
        // yields before this point, so the callback can run synchronously inside Init.
        if (initedCallBack != null)
        {
            List<string> abNameList = new List<string>();  //保存要加载的资源名
            // Names are read back from the list file on disk, which online is the remote list just
            // written. Only the text before the first '|' of each line is passed on.
            string[] files = File.ReadAllLines(MathUtil.DataPath + CommonValue.ABListFileName); //加载更新完后的文件

            foreach (var file in files)
            {
                string[] fs = file.Split('|');
                abNameList.Add(fs[0]);
            }
            initedCallBack(abNameList);//回传要加载的资源列表
        }
    }

    /// <summary>
    /// Logs the error and broadcasts the same text as a LoadResChange event; it neither retries nor
    /// calls the init callback.
    /// </summary>
    void OnUpdateFailed(string message)
    {
        Debug.LogError(message);
        Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message });
    }

    /// <summary>
    /// Returns true only when file resolves to a path inside directory. Both paths are made
    /// absolute with Path.GetFullPath and compared as an ordinal prefix; an empty directory means
    /// the current directory, and any exception during resolution gives false.
    /// </summary>
    static bool IsUnderDirectory(string directory, string file)
    {
        try
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            // The trailing separator keeps sibling folders from matching: base "/data/" is not a
            // prefix of "/data2/x", although "/data" would be.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(file);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Same log-and-broadcast as OnUpdateFailed, used for errors during the initial copy from the
    /// game content.
    /// </summary>
    void OnCopyFailed(string message)
    {
        Debug.LogError(message);
        Singleton<EventManager>.Instance.FireEvent("LoadResChange", this, new StringResultEventArgs() { Result = message });
    }
    #endregion
}
