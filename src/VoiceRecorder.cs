/*
 * Records from the default microphone into a muted AudioSource clip at 11025 Hz, replays it, and
 * converts it to 16-bit PCM bytes. The component enables itself while recording or playing so
 * Update calls onStep every frame, and it disables itself when stopped or when onStep is null. The
 * AudioSource is added on first use.
 */
using UnityEngine;

// be attached to a game object to record audio
public class VoiceRecorder : MonoBehaviour
{
    private AudioSource _audio;
    public EventDelegate.Callback onStep;
    private AudioSource audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = gameObject.AddComponent<AudioSource>();
            }
            return _audio;
        }
    }

    public float audioTime
    {
        get
        {
            Debug.Log(">>>>>>>>>>>>" + Microphone.GetPosition(null));
            // Both operands are ints, so the result is whole seconds; position 24000 gives
            // 24000/11025 = 2.
            return Microphone.GetPosition(null) / sFrequency;
        }
    }

    private int deviceCount;
    private string sLog = string.Empty;
    private int sFrequency = 11025;

    void Start()
    {
        string[] devices = Microphone.devices;
        deviceCount = devices.Length;

        if (deviceCount == 0)
        {
            // The message only goes into the sLog buffer.
            Log("no microphone found");
        }

    }

    void Update()
    {
        if (onStep == null)
        {
            // With no callback there is nothing to run each frame, so the component turns itself
            // off.
            this.enabled = false;
        }
        else
        {
            onStep();
        }
    }

    private void Log(string log)
    {
        sLog += log;
        sLog += "\r\n";
    }

    #region 录音
    public bool StartRecord(int recordTime)
    {
        audio.Stop();
        if (recordTime <= 0) return false;
        audio.loop = false;
        // The source stays muted while recording and is unmuted in PlayAudio.
        audio.mute = true;
        audio.clip = Microphone.Start(null, false, recordTime, sFrequency);
        if (audio.clip == null || !Microphone.IsRecording(null)) return false;
        // Spins until the microphone reports a position above 0 or stops recording; the next line
        // returns false if no sample arrived.
        while (Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0)) { } // 确保录音已开始
        if (!(Microphone.GetPosition(null) > 0)) return false;
        audio.Play(); // 暂放该部分在StartRecord方法中，目的是为了确保没有检查到录音开始，就结束录音，可以直接去除，监听其AudioSource已无语音流输入即可
        this.enabled = true;
        return true;
    }

    public bool IsRecording()
    {
        return Microphone.IsRecording(null);
    }

    public void StopRecord()
    {
        this.enabled = false;
        if (!this.IsRecording()) return;
        Microphone.End(null);
        audio.Stop();
    }

    public void PrintRecord()
    {
        if (IsRecording()) return;
        byte[] clipData = GetClipData();
        if (clipData == null) return;

        string log = "total length:" + clipData.Length + " time:" + audio.time;
        Log(log);
    }
    #endregion

    #region 播放和回调
    public bool PlayAudio()
    {
        if (IsRecording()) return false;
        if (audio.clip == null) return false;
        audio.mute = false;
        audio.loop = false;
        audio.Play();
        this.enabled = true;
        return true;
    }

    public void StopAudio()
    {
        this.enabled = false;
        audio.Stop();
    }
    #endregion

    #region 数据转换
    public byte[] GetClipData()
    {
        if (audio.clip == null)
        {
            Debug.Log("GetClipData audio.clip is null");
            return null;
        }

        // clip.samples floats are read, and each becomes two bytes in BitConverter order, so 22050
        // samples give 44100 bytes.
        float[] samples = new float[audio.clip.samples];

        audio.clip.GetData(samples, 0);   //这一行是获取的浮点数存储的音频数据值  
        byte[] outData = new byte[samples.Length * 2];
        int rescaleFactor = 32767; //to convert float to Int16  
        for (int i = 0; i < samples.Length; i++)
        {
            // Scales the float by 32767 and truncates; 0.5 becomes 16383.
            short temshort = (short)(samples[i] * rescaleFactor);
            byte[] temdata = System.BitConverter.GetBytes(temshort);
            outData[i * 2] = temdata[0];
            outData[i * 2 + 1] = temdata[1];
        }
        if (outData == null || outData.Length <= 0)
        {
            Debug.Log("GetClipData intData is null");
            return null;
        }
        return outData;
    }

    #endregion
}
