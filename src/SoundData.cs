/*
 * Maps each SoundType to a list of audio resource names and loads AudioClips by name on first
 * request, caching them in audioClipDic. The single instance is created lazily by Instance, whose
 * private constructor fills resDic through Init. GetRandom picks a name index for a type,
 * GetClip(type, index) turns that index into a name, and GetClip(name) returns the cached clip or
 * loads it through GameResMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundData
{
    /// <summary>
    /// Created on the first read of Instance and kept afterwards; nothing here clears it.
    /// </summary>
    private static SoundData _instance;

    /// 声音资源路径字典
    public Dictionary<SoundType, List<string>> resDic;
    /// 声音资源字典
    public Dictionary<string, AudioClip> audioClipDic;

    private SoundData()
    {
        // resDic lists the names for each SoundType. audioClipDic caches loaded clips keyed by
        // those names, so every type that uses the same name shares one clip.
        resDic = new Dictionary<SoundType, List<string>>();
        audioClipDic = new Dictionary<string, AudioClip>();
        // Init runs after both dictionaries exist, because it adds to resDic.
        Init();
    }
    public static SoundData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Each entry gets a fresh List, so no two types share a list. Dictionary.Add throws
    /// ArgumentException for a key already present, so a second call on the same instance fails at
    /// the first entry with nothing added.
    /// </summary>
    public void Init()
    {
        List<string> list = new List<string>();
        list.Add("BG");
        resDic.Add(SoundType.BattleBG, list);

        list = new List<string>();
        list.Add("deadhongse");
        resDic.Add(SoundType.RedDeath, list);

        list = new List<string>();
        list.Add("deadlanse");
        resDic.Add(SoundType.BlueDeath, list);

        list = new List<string>();
        list.Add("deadfense");
        resDic.Add(SoundType.PinkDeath, list);

        list = new List<string>();
        list.Add("deadhuangse");
        resDic.Add(SoundType.YellowDeath, list);

        list = new List<string>();
        list.Add("deadlvse");
        resDic.Add(SoundType.GreenDeath, list);

        list = new List<string>();
        list.Add("deadzise");
        resDic.Add(SoundType.VioletDeath, list);

        list = new List<string>();
        list.Add("death");
        resDic.Add(SoundType.DefaultDeath, list);


        list = new List<string>();
        list.Add("zhadanbaozha");
        resDic.Add(SoundType.Explode, list);

        list = new List<string>();
        list.Add("fangzhadan");
        resDic.Add(SoundType.Put, list);

        list = new List<string>();
        list.Add("shiqudaoju");
        resDic.Add(SoundType.PickProp, list);

        list = new List<string>();
        list.Add("shiyongdaoju");
        resDic.Add(SoundType.UseProp, list);

        list = new List<string>();
        list.Add("zhongxianjin");
        resDic.Add(SoundType.EatGhostTrap, list);

        list = new List<string>();
        list.Add("beijiansu");
        resDic.Add(SoundType.EatJiaoShui, list);

        list = new List<string>();
        list.Add("feibiao");
        resDic.Add(SoundType.FeiBiao, list);

        list = new List<string>();
        list.Add("diuzhadan");
        resDic.Add(SoundType.ThrowBall, list);

        list = new List<string>();
        list.Add("chuanzhadan");
        resDic.Add(SoundType.Stealth, list);

        list = new List<string>();
        list.Add("yinxingzhadan");
        resDic.Add(SoundType.StealthBall, list);

        list = new List<string>();
        list.Add("tiaoyue");
        resDic.Add(SoundType.Jump, list);

        list = new List<string>();
        list.Add("zhendi");
        resDic.Add(SoundType.Shake, list);
        
        list = new List<string>();
        list.Add("ui_bg");
        resDic.Add(SoundType.UIBG, list);

        list = new List<string>();
        list.Add("button_click");
        resDic.Add(SoundType.ButtonClick, list);
        
        list = new List<string>();
        list.Add("jiangji");
        resDic.Add(SoundType.LevelDown, list);
        
        list = new List<string>();
        list.Add("shengji");
        resDic.Add(SoundType.LevelUp, list);
        
        list = new List<string>();
        list.Add("duanweibubian");
        resDic.Add(SoundType.LevelKeep, list);
        
        list = new List<string>();
        list.Add("3Kill");
        resDic.Add(SoundType.Kill3, list);
        
        list = new List<string>();
        list.Add("4Kill");
        resDic.Add(SoundType.Kill4, list);
        
        list = new List<string>();
        list.Add("5Kill");
        resDic.Add(SoundType.Kill5, list);
        
        list = new List<string>();
        list.Add("6Kill");
        resDic.Add(SoundType.Kill6, list);
        
        list = new List<string>();
        list.Add("7Kill");
        resDic.Add(SoundType.Kill7, list);
        
        list = new List<string>();
        list.Add("8Kill");
        resDic.Add(SoundType.Kill8, list);
        
        list = new List<string>();
        list.Add("9Kill");
        resDic.Add(SoundType.Kill9, list);
        
        list = new List<string>();
        list.Add("10Kill");
        resDic.Add(SoundType.Kill10, list);
		
        list = new List<string>();
        list.Add("FB");
        resDic.Add(SoundType.FirstBlood, list);
		
        list = new List<string>();
        list.Add("ShutDown");
        resDic.Add(SoundType.ShutDown, list);
		
        list = new List<string>();
        list.Add("daojishi");
        resDic.Add(SoundType.CountDown, list);
		
        list = new List<string>();
        list.Add("jifenxiaoshi");
        resDic.Add(SoundType.GoldCollect, list);
		
        list = new List<string>();
        list.Add("chengjiu");
        resDic.Add(SoundType.Achievement, list);
		
        list = new List<string>();
        list.Add("jifen");
        resDic.Add(SoundType.PickupGold, list);
		
        list = new List<string>();
        list.Add("chuopaopao");
        resDic.Add(SoundType.Poke, list);
    }

    /// <summary>
    /// 通过resid获取指定的AudioClip
    /// </summary>
    /// <returns>The clip.</returns>
    /// <param name="soundName">resid</param>
    public AudioClip GetClip(string soundName)
    {
        // Returns the cached clip, or whatever GameResMgr.GetAudioClipByName returns, which may be
        // null.
        AudioClip clip = new AudioClip();
        if(audioClipDic.ContainsKey(soundName))
        {
            //从缓存中查找acudioclip
            clip = audioClipDic[soundName];
        }
        else
        {
            clip = GameResMgr.Instance.GetAudioClipByName(soundName);
            // Only clips that are found get cached, so a name with no clip is looked up and logged
            // again on every call.
            if(clip != null)
            {
                audioClipDic.Add(soundName, clip);
            }
            else
            {
                Debug.Log("找不到音频：" + soundName);
            }
        }
        return clip;
    }

    /// <summary>
    /// Falls back to a new AudioClip when the type has no entry or resID is past the end of its
    /// list. Only the upper bound is checked, so resID must not be negative. For example, a
    /// one-name list accepts only resID 0.
    /// </summary>
    public AudioClip GetClip(SoundType type, int resID)
    {
        return resDic.ContainsKey(type) && resID < resDic[type].Count ? GetClip(resDic[type][resID]) : new AudioClip();
    }

    public AudioClip GetRandom(SoundType type)
    {
        // Unlike GetClip(type, resID), an unknown type yields null here. Random.Range with int
        // arguments excludes the upper bound, so the index is in [0, Count). With one name per
        // type, as Init sets up, Range(0, 1) is always 0.
        return resDic.ContainsKey(type) && resDic.ContainsKey(type) ? GetClip(type, Random.Range(0, resDic[type].Count)) : null;
    }
}
