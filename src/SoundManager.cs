/*
 * Builds a fixed set of child AudioSources, two looping background channels and several one-shot
 * effect channels, and routes play requests to them by SoundType. Background playback obeys
 * LocalDataMgr.BgSoundOn and follows each BgSoundChange event; effects obey GameSoundOn and take
 * their clips from SoundData. Each channel holds one clip at a time, so a new request on a channel
 * stops whatever it was playing.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself.
    /// </summary>
    public static SoundManager instance { get; private set; }


    private AudioSource asBattleBackGround;//战斗背景音源
    private AudioSource asUIBackGround;//UI背景
    private AudioSource asDeath;//死亡音
    private AudioSource asExplode;//爆炸音
    private AudioSource asKill;//击杀音
    private AudioSource asLevel;//等级提升音
    private AudioSource asEffectDefault;

    private AudioSource gold;
    private AudioSource buttonClick;
    private AudioSource poke;

    private void Awake()
    {
        // A duplicate destroys its whole GameObject and returns before Init and before registering
        // the listener.
        if (instance != null) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        Init();
        Singleton<EventManager>.Instance.AddEventListener("BgSoundChange", BgSoundChangeEventHandler);
    }

    /// <summary>
    /// Unregisters the handler added in Awake.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("BgSoundChange", BgSoundChangeEventHandler);
    }

    /// <summary>
    /// Creates SoundParent under this object, with one child GameObject per channel; setAllVol
    /// repeats these base volumes as multipliers.
    /// </summary>
    void Init()
    {
        GameObject soundParent = new GameObject("SoundParent");
        soundParent.transform.parent = this.transform;

        //Background
        GameObject battleBgSource = new GameObject("SourceBattleBackGround");
        battleBgSource.transform.parent = soundParent.transform;
        this.asBattleBackGround = battleBgSource.AddComponent<AudioSource>();
        // Background channels loop; they start only through PlayBack, since no clip is assigned
        // here.
        this.asBattleBackGround.loop = true;
        this.asBattleBackGround.volume = 0.2f;

        //UIBackGround
        GameObject UIBgSource = new GameObject("SourceUIBackGround");
        UIBgSource.transform.parent = soundParent.transform;
        this.asUIBackGround = UIBgSource.AddComponent<AudioSource>();
        this.asUIBackGround.loop = true;
        this.asUIBackGround.volume = 0.1f;

        //Bomb
        GameObject explodeSource = new GameObject("ExplodeSource");
        explodeSource.transform.parent = soundParent.transform;
        this.asExplode = explodeSource.AddComponent<AudioSource>();
        // Effect channels play once and stay silent until a clip is assigned and played.
        this.asExplode.loop = false;
        this.asExplode.playOnAwake = false;
        this.asExplode.volume = 0.5f;

        //Death
        GameObject deathSource = new GameObject("DeadthSource");
        deathSource.transform.parent = soundParent.transform;
        this.asDeath = deathSource.AddComponent<AudioSource>();
		this.asDeath.loop = false;
        this.asDeath.playOnAwake = false;
        this.asDeath.volume = 0.3f;

        //Killed
        GameObject killedSource = new GameObject("KillSource");
        killedSource.transform.parent = soundParent.transform;
        this.asKill = killedSource.AddComponent<AudioSource>();
        this.asKill.playOnAwake = false;
        this.asKill.loop = false;
        this.asKill.volume = 0.3f;

        GameObject levelSource = new GameObject("LevelSource");
        levelSource.transform.parent = soundParent.transform;
        this.asLevel = levelSource.AddComponent<AudioSource>();
        this.asLevel.playOnAwake = false;
        this.asLevel.loop = false;
        this.asLevel.volume = 0.3f;

        GameObject goldSource = new GameObject("Gold");
        goldSource.transform.parent = soundParent.transform;
        this.gold = goldSource.AddComponent<AudioSource>();
        this.gold.playOnAwake = false;
        this.gold.loop = false;
        this.gold.volume = 0.3f;

        GameObject clickSource = new GameObject("ButtonClick");
        clickSource.transform.parent = soundParent.transform;
        this.buttonClick = clickSource.AddComponent<AudioSource>();
        this.buttonClick.playOnAwake = false;
        this.buttonClick.loop = false;
        this.buttonClick.volume = 0.3f;

        GameObject pokeSource = new GameObject("Poke");
        pokeSource.transform.parent = soundParent.transform;
        this.poke = pokeSource.AddComponent<AudioSource>();
        this.poke.playOnAwake = false;
        this.poke.loop = false;
        this.poke.volume = 0.3f;

        GameObject effectDefaultSource = new GameObject("EffectDefaultSource");
        effectDefaultSource.transform.parent = soundParent.transform;
        this.asEffectDefault = effectDefaultSource.AddComponent<AudioSource>();
        this.asEffectDefault.playOnAwake = false;
        this.asEffectDefault.loop = false;
        this.asEffectDefault.volume = 0.3f;
    }

    /// <summary>
    /// Reacts only for the UI background; the battle background is left as it is.
    /// </summary>
    private void BgSoundChangeEventHandler(object sender, System.EventArgs e)
    {
        if (LocalDataMgr.BgSoundOn == 1)
        {
            PlayBack(SoundType.UIBG);
        }
        else
        {
            StopBack(SoundType.UIBG);
        }
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBack(SoundType type)
    {
        // Does nothing while BgSoundOn is off and ignores every type except BattleBG and UIBG;
        // each call picks a new random clip and restarts the channel.
        if (LocalDataMgr.BgSoundOn == 1)
        {
            if (type == SoundType.BattleBG)
            {
                playMusicSound(this.asBattleBackGround, SoundData.Instance.GetRandom(type));
            }
            else if (type == SoundType.UIBG)
            {
                playMusicSound(this.asUIBackGround, SoundData.Instance.GetRandom(type));
            }
        }
    }
    /// <summary>
    /// 停止播放背景音乐
    /// </summary>
    /// <param name="type"></param>
    public void StopBack(SoundType type)
    {
        // Stops the channel whether or not the setting is on.
        if (type == SoundType.BattleBG)
        {
            stopMusicSound(this.asBattleBackGround);
        }
        else if (type == SoundType.UIBG)
        {
            stopMusicSound(this.asUIBackGround);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    private void playMusicSound(AudioSource source, AudioClip clip, bool force = false)
    {
        // Stops first, so the new clip replaces the current one instead of overlapping it.
        if (source.isPlaying)
        {
            source.Stop();
        }
        if (clip != null)
        {
            source.clip = clip;
            source.Play();
        }
        else
        {
            // With a null clip the source is cleared, so a later Play cannot replay the old clip.
            source.clip = null;
        }
    }
    /// <summary>
    /// 停止播放音乐
    /// </summary>
    private void stopMusicSound(AudioSource source)
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }

    public void PlayEffectSound(SoundType type) {
        // All effect sounds are skipped while GameSoundOn is off.
        if (LocalDataMgr.GameSoundOn == 1)
        {
            AudioSource effectAudioSource = GetEffectAudioSource(type);
            if (effectAudioSource == null)
            {
                return;
            }

            playMusicSound(effectAudioSource, SoundData.Instance.GetRandom(type));
        }
    }

    /// <summary>
    /// Plays a clip chosen by name on the kill channel, cutting off any kill sound already playing.
    /// </summary>
    public void PlayKillEffectSound(string soundName)
    {
        if (LocalDataMgr.GameSoundOn == 1)
        {
            playMusicSound(asKill, SoundData.Instance.GetClip(soundName));
        }
    }


    /// <summary>
    /// Any type not listed, PickProp among them, falls through to asEffectDefault.
    /// </summary>
    private AudioSource GetEffectAudioSource(SoundType type) {
        if (type == SoundType.RedDeath) {
            return asDeath;
        }
        else if (type == SoundType.Explode)
        {
            return  asExplode;
        }else if (type == SoundType.LevelDown || type == SoundType.LevelUp) {
            return asLevel;
        }
        else if (type == SoundType.GoldCollect || type == SoundType.PickupGold) {
            return gold;
        }
        else if (type == SoundType.ButtonClick) {
            return buttonClick;
        }else if (type == SoundType.Kill3 || type == SoundType.Kill4 || type == SoundType.Kill5 || type == SoundType.Kill6
            || type == SoundType.Kill7 || type == SoundType.Kill8 || type == SoundType.Kill9 || type == SoundType.Kill10|| type == SoundType.FirstBlood || type == SoundType.ShutDown) {
            return asKill;
        }
        else if (type == SoundType.Poke)
        {
            return poke;
        }
        return asEffectDefault;
    }


    /// <summary>
    /// Scales five channels by vol against their Init base levels, so vol 0.5 gives 0.1 for the
    /// battle background and 0.25 for explosions; the kill, level, gold, button and poke channels
    /// keep their volumes.
    /// </summary>
    public void setAllVol(float vol)
    {
        Debug.Log("setAllVol:" + vol);
        this.asBattleBackGround.volume = vol * 0.2f;
        this.asUIBackGround.volume = vol * 0.1f;
        this.asExplode.volume = vol * 0.5f;
        this.asDeath.volume = vol * 0.3f;
        this.asEffectDefault.volume = vol * 0.3f;
    }
}
