/*
 * Records a short voice clip with a VoiceRecorder component on the panel's object and lets the
 * player play it back. The status field drives a small state machine (0 idle, 1 recording, 2
 * recorded, 3 playing): UpdateStatus sets buttons and labels for each state, and the click
 * handlers move between them. While shown, the recorder calls OnStep, which updates the time label
 * and progress bar from startTime and stops recording at maxRecordTime or playback at recordTime.
 * Submitting only shows a not-available message.
 */
using UnityEngine;
using LitJson;

// 录音上传
public class RecordVoicePopPanel : Mediator
{
    private GameObject blockBtn;
    private UIButton playBtn;
    private UIButton recordBtn;
    private UIButton submitBtn;
    private UISlider progressBar;
    private UILabel timeLb;
    private UILabel playBtnLb;
    private UILabel recordBtnLb;
    private VoiceRecorder recorder;
    private int status;//0未录音 1.正在录音 2.录音播放完毕 3.正在播放
    private float recordTime;
    private float startTime;
    /// <summary>
    /// Recording limit in seconds, passed to StartRecord and used as the progress bar's full
    /// length.
    /// </summary>
    private int maxRecordTime = 10;

    public RecordVoicePopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");
        playBtn = GetChild("frame/playBtn").GetComponent<UIButton>();
        recordBtn = GetChild("frame/recordBtn").GetComponent<UIButton>();
        submitBtn = GetChild("frame/submitBtn").GetComponent<UIButton>();
        playBtnLb = GetChild("frame/playBtn/Label").GetComponent<UILabel>();
        recordBtnLb = GetChild("frame/recordBtn/Label").GetComponent<UILabel>();
        progressBar = GetChild("frame/progressBar").GetComponent<UISlider>();
        timeLb = GetChild("frame/timeLb").GetComponent<UILabel>();
        // Reuses a VoiceRecorder already on the object, otherwise adds one.
        recorder = gameObject.GetComponent<VoiceRecorder>();
        if (recorder == null)
        {
            recorder = gameObject.AddComponent<VoiceRecorder>();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(playBtn.gameObject, true).onClick = OnPlayBtnClick;
        UIEventListener.Get(recordBtn.gameObject, true).onClick = OnRecordBtnClick;
        UIEventListener.Get(submitBtn.gameObject, true).onClick = OnSubmitBtnClick;
        // OnStep is attached on every show and detached on hide, and the panel always reopens in
        // the idle state.
        recorder.onStep = OnStep;
        UpdateStatus(0);
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(playBtn.gameObject, true).onClick = null;
        UIEventListener.Get(recordBtn.gameObject, true).onClick = null;
        UIEventListener.Get(submitBtn.gameObject, true).onClick = null;
        recorder.onStep = null;
        recorder.StopRecord();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        blockBtn = null;
        playBtn = null;
        recordBtn = null;
        submitBtn = null;
        progressBar = null;
        timeLb = null;
        recorder = null;
    }

    private void UpdateStatus(int value)
    {
        status = value;

        if (status == 0)
        {
            submitBtn.isEnabled = false;
            playBtn.isEnabled = false;
            recordBtn.isEnabled = true;
            recordBtn.normalSprite = "g-luyinkaishi";
            playBtnLb.text = string.Empty;
            recordBtnLb.text = "开始录音";
            progressBar.value = 0;
            // Idle: only recording can start, and the display is reset to 00:00:00.
            timeLb.text = FormatTime(0);
        }
        else if (status == 1)
        {

            submitBtn.isEnabled = false;
            playBtn.isEnabled = false;
            recordBtn.isEnabled = true;
            recordBtn.normalSprite = "g-luyintingchi";
            playBtnLb.text = string.Empty;
            recordBtnLb.text = "点击结束";
        }
        else if (status == 2)
        {
            submitBtn.isEnabled = true;
            playBtn.isEnabled = true;
            recordBtn.isEnabled = true;
            recordBtn.normalSprite = "g-luyinkaishi";
            playBtnLb.text = "点击播放";
            recordBtnLb.text = "重新录音";
            progressBar.value = 0;
            // Recorded: play, submit and re-record are enabled and the label shows the final
            // recordTime.
            timeLb.text = FormatTime(recordTime);
        }
        else if (status == 3)
        {
            submitBtn.isEnabled = true;
            playBtn.isEnabled = false;
            // Playing: the record button is disabled until StopPlaying returns to state 2.
            recordBtn.isEnabled = false;
            playBtnLb.text = "正在播放";
            recordBtnLb.text = string.Empty;
        }
    }

    string FormatTime(float time)
    {
        // The whole part and the first two fractional digits are printed: 3.456 gives 00:03:45 and
        // 10 gives 00:10:00.
        int minute = Mathf.FloorToInt(time);
        int ms = Mathf.FloorToInt((time - minute) * 100);

        return string.Format("00:{0:D2}:{1:D2}", minute, ms);
    }

    private void OnStep()
    {
        // Elapsed time since the last start of recording or playback; startTime is set in
        // OnRecordBtnClick and OnPlayBtnClick.
        float showTime = Time.time - startTime;

        if (status == 1)
        {
            // At the 10-second limit the bar is filled, and OnRecordBtnClick(null) takes its
            // status 1 branch, storing recordTime and moving to state 2.
            if (showTime >= maxRecordTime)
            {
                progressBar.value = 1;
                timeLb.text = FormatTime(maxRecordTime);
                OnRecordBtnClick(null);
            }
            else
            {
                timeLb.text = FormatTime(showTime);
                // For example, 4 seconds in gives a bar value of 0.4 and the label 00:04:00.
                progressBar.value = showTime / maxRecordTime;
            }
        }
        else if (status == 3)
        {
            // Playback counts as finished once the elapsed time reaches the recorded length.
            if (showTime >= recordTime)
            {
                progressBar.value = 1;
                timeLb.text = FormatTime(recordTime);
                StopPlaying();
            }
            else
            {
                timeLb.text = FormatTime(showTime);
                progressBar.value = showTime / recordTime;
            }
        }
    }

    private void StopPlaying()
    {
        // Only acts during playback; calls in other states are ignored.
        if (status == 3)
        {
            UpdateStatus(2);
            recorder.StopAudio();
        }
    }

    private void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    //播放录音
    private void OnPlayBtnClick(GameObject go)
    {
        if (status == 2)
        {
            // If PlayAudio returns false, a message is shown and the panel switches to state 1
            // without resetting startTime.
            if (recorder.PlayAudio())
            {
                UpdateStatus(3);
                startTime = Time.time;
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在录音中", PopType.Common);
                UpdateStatus(1);
            }
        }
    }

    //开始或停止录音
    private void OnRecordBtnClick(GameObject go)
    {
        // Starting again from state 2 begins a new recording; recordTime keeps the old length
        // until this one is stopped.
        if (status == 0 || status == 2)//未开始或已完成
        {
            UpdateStatus(1);
            startTime = Time.time;
            recorder.StartRecord(maxRecordTime);
        }
        else if (status == 1)//正在录音
        {
            // The measured length becomes recordTime, which later bounds playback in OnStep.
            recordTime = Time.time - startTime;
            UpdateStatus(2);
            recorder.StopRecord();
        }
    }

    //上传服务器
    private void OnSubmitBtnClick(GameObject go)
    {
        NotReady(null);
    }

    private void OnHttpResult(JsonData json)
    {
        // Submit stays enabled only once a clip exists, in states 2 and 3.
        submitBtn.isEnabled = status >= 2;
        
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("声音上传成功!", PopType.Common);
            CloseUI();
        }
    }
}
