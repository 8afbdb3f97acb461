/*
 * Loads game assets by name, either from asset bundles in the local data directory or from
 * Resources, depending on CommonValue.UseAssetBundle. Init chooses the mode: with bundles it adds
 * a GameResHelper to MainEntry's object to prepare the data directory, and that helper's
 * completion runs LoadAssetBundles, which opens every listed bundle before the caller's callback
 * runs. Without bundles the callback runs at once. Each Get method then finds a bundle containing
 * the name, loads the asset of the wanted type, and logs and returns null when either step fails.
 * Prefab getters return fresh instances, while shaders, textures, audio clips and XML are returned
 * without instancing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reached through Singleton&lt;GameResMgr&gt;. In bundle mode assetBundles exists only after Init,
/// so lookups made before Init fail on the null list.
/// </summary>
public class GameResMgr : Singleton<GameResMgr>
{
    //初始化完成后的回调
    private Action initedCallBack;
    //所有ab资源列表
    private List<AssetBundle> assetBundles;

    //战争迷雾特效shader
    private Shader stealthShader;
    /// <summary>
    /// Loads the shader on first read. A null result is not kept, so a failed lookup is repeated,
    /// and logged again, on every later access.
    /// </summary>
    public Shader StealthShader
    {
        get
        {
            if (stealthShader == null)
            {
                stealthShader = GetShaderByName("ToonBasicStealth");
            }
            return stealthShader;
        }
    }

    //普通shader
    private Shader normalShader;
    /// <summary>
    /// Same lazy load as StealthShader, for the ToonBasic shader.
    /// </summary>
    public Shader NormalShader
    {
        get
        {
            if (normalShader == null)
            {
                normalShader = GetShaderByName("ToonBasic");
            }
            return normalShader;
        }
    }

    //死亡shader
    private Shader deadShader;
    /// <summary>
    /// Same lazy load again, for the ToonBasicDead shader.
    /// </summary>
    public Shader DeadShader
    {
        get
        {
            if (deadShader == null)
            {
                deadShader = GetShaderByName("ToonBasicDead");
            }
            return deadShader;
        }
    }

    /// <summary>
    /// 初始化游戏资源
    /// </summary>
    /// <param name="callBack">初始化完成后的回调</param>
    public void Init(Action callBack)
    {
        // Stored first because GameResHelper can finish synchronously and reach LoadAssetBundles,
        // which reads this field, before Init returns.
        initedCallBack = callBack;
        if (CommonValue.UseAssetBundle)
        {
            assetBundles = new List<AssetBundle>();
            // A new GameResHelper component is added on each call; when it finishes, it hands the
            // bundle name list to LoadAssetBundles.
            GameResHelper gameResHelper = MainEntry.Instance.gameObject.AddComponent<GameResHelper>();
            gameResHelper.Init(LoadAssetBundles);
        }
        else
        {
            if (initedCallBack != null)
            {
                initedCallBack();
            }
        }
    }


    /// <summary>
    /// 加载所有AssetBundle
    /// </summary>
    /// <param name="abNameList">要加载的AssetBundle</param>
    public void LoadAssetBundles(List<string> abNameList)
    {
        // Starts from an empty list, so a second call replaces the set of bundles instead of
        // appending to it.
        assetBundles.Clear();

        for (int i = 0; i < abNameList.Count; i++)
        {
            // AssetBundle.LoadFromFile returns null for a bundle it cannot open; such entries are
            // left out and the callback still runs with whatever loaded.
            AssetBundle bundle = LoadBundle(abNameList[i]);
            if (bundle != null)
            {
                assetBundles.Add(bundle);
            }
        }

        if (initedCallBack != null)
        {
            initedCallBack();
        }
    }

    /// <summary>
    /// 加载AssetBundle
    /// </summary>
    /// <returns></returns>
    public AssetBundle LoadBundle(string name)
    {
        // name is the relative path from the bundle list, resolved against the same data directory
        // that GameResHelper fills.
        string path = MathUtil.DataPath + name;
        AssetBundle assetbundle = AssetBundle.LoadFromFile(path);
        return assetbundle;
    }

    #region 资源加载
    /// <summary>
    /// 通过名字获取UI预设
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetUIPrefabByName(string name)
    {
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            // The scan does not stop at a match, so when several bundles contain the name the last
            // one in list order is used. For example, with bundles [a, b, c] where b and c both
            // contain "Hero", c is used.
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                // A name found in no bundle logs an error and returns null before any load is
                // attempted.
                Debug.LogError("GetUIPrefabByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            // In Resources mode AssetPathUtil.GetGameUIPath turns the name into a resource path.
            go = Resources.Load<GameObject>(AssetPathUtil.GetGameUIPath(name));
        }
        if (go == null)
        {
            Debug.LogError("GetUIPrefabByName " + name);
            return null;
        }
        // Returns a new instance of the prefab rather than the loaded asset, so each call creates
        // a separate object.
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字获取座驾
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetMoutByName(string name)
    {
        // Same bundle scan and instancing as GetUIPrefabByName; only the Resources path helper
        // differs.
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetMoutByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            go = Resources.Load<GameObject>(AssetPathUtil.GetGameMountPath(name));
        }
        if (go == null)
        {
            Debug.LogError("GetMoutByName " + name);
            return null;
        }
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字获取NPC
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetNpcPrefabByName(string name)
    {
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetNpcPrefabByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            go = Resources.Load<GameObject>(AssetPathUtil.GetGameNpcPath(name));
        }
        if (go == null)
        {
            // A miss in the NPC, role, prop, fx, xml, audio, shader, texture and generic prefab
            // getters is logged as a warning, while UI and mount misses are errors.
            Debug.LogWarning("GetNpcPrefabByName " + name);
            return null;
        }
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字获取角色
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetRolePrefabByName(string name)
    {
        // Used by GameResPool when no pooled player unit is available; same lookup and instancing
        // as the other prefab getters.
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetRolePrefabByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            go = Resources.Load<GameObject>(AssetPathUtil.GetGameRolePath(name));
        }
        if (go == null)
        {
            Debug.LogWarning("GetRolePrefabByName " + name);
            return null;
        }
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字获取道具
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetPropPrefabByName(string name)
    {
        // Prop prefabs, requested by GameResPool.GetPropUnitRes when its pool for the name is
        // empty.
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetPropPrefabByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            go = Resources.Load<GameObject>(AssetPathUtil.GetGamePropPath(name));
        }
        if (go == null)
        {
            Debug.LogWarning("GetPropPrefabByName " + name);
            return null;
        }
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字取得xml
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public XmlDocument GetXmlByName(string name)
    {
        TextAsset go = null;

        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetXmlByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(TextAsset)) as TextAsset;
        }
        else
        {
            go = Resources.Load<TextAsset>(AssetPathUtil.GetGameXmlPath(name));
        }

        if (go == null)
        {
            Debug.LogWarning("GetXmlByName " + name);
            return null;
        }
        var xml = new XmlDocument();
        // The TextAsset text is parsed with XmlDocument.LoadXml, which throws on malformed XML;
        // each call builds a new document.
        xml.LoadXml(go.text);
        return xml;
    }

    /// <summary>
    /// 通过名字获取AudioClip
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public AudioClip GetAudioClipByName(string name)
    {
        AudioClip ac = null;

        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetAudioClipByName " + name);
                return null;
            }
            ac = assetbundle.LoadAsset(name, typeof(AudioClip)) as AudioClip;
        }
        else
        {
            ac = Resources.Load<AudioClip>(AssetPathUtil.GetAudioClipPath(name));
        }
        if (ac == null)
        {
            Debug.LogWarning("GetAudioClipByName " + name);
            return null;
        }
        // The loaded clip is returned directly, without Instantiate, unlike the prefab getters.
        return ac;
    }

    /// <summary>
    /// 通过名字获取特效
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public GameObject GetFxByName(string name)
    {
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetFxByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            go = Resources.Load<GameObject>(AssetPathUtil.GetFxPath(name));
        }
        if (go == null)
        {
            Debug.LogWarning("GetFxByName " + name);
            return null;
        }
        // Effect prefabs are instanced like the others; GameResPool calls this only when it has no
        // pooled copy for the name.
        return GameObject.Instantiate(go);
    }

    /// <summary>
    /// 通过名字获取着色器
    /// </summary>
    /// <param name="name">名字</param>
    /// <returns></returns>
    public Shader GetShaderByName(string name)
    {
        Shader shader = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetShaderByName " + name);
                return null;
            }
            // Shaders load through here from the cached properties above, so a null result here
            // makes them retry on their next read.
            shader = assetbundle.LoadAsset(name, typeof(Shader)) as Shader;
        }
        else
        {
            shader = Resources.Load<Shader>(AssetPathUtil.GetShaderPath(name));
        }
        if (shader == null)
        {
            Debug.LogWarning("GetShaderByName " + name);
            return null;
        }
        return shader;
    }

    /// <summary>
    /// 通过名字获取贴图
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="path">路径</param>
    /// <returns></returns>
    public Texture GetTextureByName(string name, string path)
    {
        Texture texture = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetTextureByName " + name);
                return null;
            }
            // In bundle mode the name alone selects the texture; the path argument is ignored.
            texture = assetbundle.LoadAsset(name, typeof(Texture)) as Texture;
        }
        else
        {
            // In Resources mode path and name are joined with Path.Combine before
            // AssetPathUtil.GetTexturePath maps them.
            texture = Resources.Load<Texture>(AssetPathUtil.GetTexturePath(System.IO.Path.Combine(path, name)));
        }
        if (texture == null)
        {
            Debug.LogWarning("GetTextureByName " + name);
            return null;
        }
        return texture;
    }

    /// <summary>
    /// 通过名字获取预制
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="path">路径</param>
    /// <returns></returns>
    public GameObject GetPrefabByName(string name, string path = null)
    {
        GameObject go = null;
        if (CommonValue.UseAssetBundle)
        {
            AssetBundle assetbundle = null;
            for (int i = 0; i < assetBundles.Count; i++)
            {
                if (assetBundles[i].Contains(name))
                {
                    assetbundle = assetBundles[i];
                }
            }
            if (assetbundle == null)
            {
                Debug.LogError("GetPrefabByName " + name);
                return null;
            }
            go = assetbundle.LoadAsset(name, typeof(GameObject)) as GameObject;
        }
        else
        {
            // A null or empty path loads by name alone; otherwise they are joined with
            // Path.Combine, so path "Env" and name "Tree" become "Env/Tree" where '/' is the
            // separator.
            if (string.IsNullOrEmpty(path))
            {
                go = Resources.Load<GameObject>(AssetPathUtil.GetPrefabPath(name));
            }
            else
            {
                go = Resources.Load<GameObject>(AssetPathUtil.GetPrefabPath(System.IO.Path.Combine(path, name)));
            }
        }
        if (go == null)
        {
            Debug.LogWarning("GetPrefabByName " + name);
            return null;
        }
        return GameObject.Instantiate(go);
    }
    #endregion
}
