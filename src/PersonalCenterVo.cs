/*
 * Plain data holders for the personal center: PcBaseVo rows, contacts parsed from text plus JSON,
 * photo entries that build URLs from a shared root, and a per-uid UserInfoVo cache. GetData fills
 * the static map on demand. The first GetData also sends a single remark list request, whose reply
 * writes remarks into the map and then runs and clears the queued callbacks. An entry counts as
 * fresh for timeout seconds after its last accepted ParseJson.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 基础显示kv数据
/// type 0
///      1->ppid
///      2->level(特殊处理)
/// </summary>
public class PcBaseVo
{
	public string name;
	public string value;
    public int type;

	public PcBaseVo(string name, string value, int type = 0)
	{
		this.name = name;
		this.value = value;
		this.type = type;
	}
}

public class PcPhoneAddressVo
{
    public string name;
    public string phoneNumber;

    public string uid;
    public string username;
    public int sex;
    public int status;
    public int headIcon;
    public int headImage;

    public bool isInvited;

	public bool isValid = true;

    public PcPhoneAddressVo()
    {

    }

    /// <summary>
    /// Reads the first two comma-separated fields as name and phone with dashes and spaces removed;
    /// "A,138-0000 1111" gives name A and phone 13800001111. Missing fields become null, and null
    /// or empty text leaves both unchanged.
    /// </summary>
    public void ParseText(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            string[] array = text.Split(',');
            int index = 0;
            name = array.Length > index ? array[index] : null;
            ++index;
            phoneNumber = array.Length > index ? array[index] : null;

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                phoneNumber = phoneNumber.Replace("-", string.Empty);
                phoneNumber = phoneNumber.Replace(" ", string.Empty);
            }
        }
    }

    public void ParseJson(JsonData json)
    {
        uid = json["uid"].ToString();
        username = json["username"].ToString();
        sex = int.Parse(json["sex"].ToString());
        headIcon = int.Parse(json["head"].ToString());
        headImage = int.Parse(json["head_image"].ToString());
    }
}

public class PhotoInfoVo
{
    /// <summary>
    /// Shared by all instances; while it is null, the URLs begin with "/".
    /// </summary>
    public static string root;

    public bool isMyself;

    public int index;

    public string uid;

    public string userName;

    public int pictureId;

    public int pictureIndex;

    public int status;
    
    public int version;
    
    public int likeNum;
    
    public int lookNum;

    public int likeStatus;

    public int reportStatus = -1;

    

    public PhotoInfoVo()
    {

    }

    public void ParseJson(JsonData json)
    {
		pictureId = int.Parse(json["picture_id"].ToString());	//图片id
        pictureIndex = int.Parse(json["index"].ToString());	//步骤索引
        status = int.Parse(json["status"].ToString());
        version = int.Parse(json["version"].ToString());
        likeNum = int.Parse(json["like_num"].ToString());
        lookNum = int.Parse(json["look_num"].ToString());
        likeStatus = int.Parse(json["like_status"].ToString());
    }

    public string GetUrl()
    {
        // With root "r", uid "7", pictureId 3 and version 2, this gives "r/7_3.jpg?v=2".
        return string.Format("{0}/{1}_{2}.jpg?v={3}", root, uid, pictureId, version);
    }

    public string GetSmallUrl()
    {
        return string.Format("{0}/{1}_{2}.jpg?v={3}", root, uid, pictureId, version);
    }
}

public class UserInfoVo
{
    private static Dictionary<string, UserInfoVo> map = new Dictionary<string, UserInfoVo>();
    private static bool remarkIsLoaded = false;
    private static List<EventDelegate.Callback> remarkChangedList = new List<EventDelegate.Callback>();

    public string uid;
    public string userName;
    public int sex;
    public int age;
    public int headIcon;
    public int headImage;
    public int star;
    public int headVer;
    public int likeNum;
    public int followNum;
    public int fansNum;
    public int ppid;
    public string intro;
    public int voiceTime;
    public int voicePlayTimes;
    public int voiceVer;
    public string remark;
    public int relation;
    public int subscribeStatus;
    
    /// <summary>
    /// Seconds a parsed entry stays valid. lastTime starts at -360, so a new entry is stale at
    /// once: time minus -360 is at least 360, which exceeds 300.
    /// </summary>
    public float timeout = 300;
    private float lastTime = -360;

    public UserInfoVo()
	{

	}

    public void ParseJson(JsonData json)
    {
		string fid = json["fid"].ToString();
        // A reply for another fid is ignored entirely, including the freshness time.
        if (fid == uid)
        {
            lastTime = UnityEngine.Time.time;
			userName = json["username"].ToString();
			headIcon = int.Parse(json["head"].ToString());
			headImage = int.Parse(json["head_image"].ToString());
			ppid = int.Parse(json["ppid"].ToString());
			sex = int.Parse(json["sex"].ToString());
			age = int.Parse(json["age"].ToString());
			star = int.Parse(json["star"].ToString());
            intro = json["intro"].ToString();
            voiceTime = int.Parse(json["intro_voice"].ToString());
            voicePlayTimes = int.Parse(json["intro_voice_play_num"].ToString());
            followNum = int.Parse(json["follow_num"].ToString());
            fansNum = int.Parse(json["fans_num"].ToString());
            likeNum = int.Parse(json["like_num"].ToString());
            voiceVer = int.Parse(json["intro_voice_version"].ToString());
            relation = int.Parse(json["relation"].ToString());
        }
    }

    /// <summary>
    /// If the entry was parsed at 100 s, it stays valid until just before 400 s.
    /// </summary>
    public bool IsValid()
    {
        return (UnityEngine.Time.time - lastTime) < timeout;
    }

    public static UserInfoVo GetData(string uid)
    {
        // Each uid maps to one shared instance, so every caller reads and edits the same object.
        if (map.ContainsKey(uid))
        {
            return map[uid];
        }
        UserInfoVo vo = new UserInfoVo();
        vo.uid = uid;
		map.Add(uid, vo);
        // Every cache miss calls LoadRemark, but its flag lets only the first call send a request.
        LoadRemark();
        return vo;
    }

    private static void LoadRemark()
    {
        if (!remarkIsLoaded)
        {
            remarkIsLoaded = true;
            NetworkUpdater.Instance.HttpReqGetRemarkList(OnRemarkResult);
        }
    }

    public static void AddRemarkCallBack(EventDelegate.Callback callBack)
    {
        // remarkIsLoaded turns true when the request is sent, not when the reply arrives, so
        // callbacks added after the first GetData are not queued.
        if (!remarkIsLoaded && callBack != null)
        {
            remarkChangedList.Add(callBack);
        }
    }

    private static void OnRemarkResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            JsonData list = json["keys"];
            JsonData values = json["values"];
            //"uid","remark"
            int[] indexArr = new int[2];
            // Column positions of "uid" and "remark" are looked up in keys so each row of values
            // can be read by index; a missing key leaves index 0.
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].ToString() == "uid")
                {
                    indexArr[0] = i;
                }
                else if (list[i].ToString() == "remark")
                {
                    indexArr[1] = i;
                }
            }
            for (int i = 0; i < values.Count; ++i)
            {
                JsonData subJson = values[i];
                string uid = subJson[indexArr[0]].ToString();
                // Creates entries for remarked uids not yet cached; the flag is already set, so no
                // further request goes out.
                UserInfoVo vo = GetData(uid);
                vo.remark = subJson[indexArr[1]].ToString();
            }

            // The queue runs and is cleared only when result is 1.
            for (int i = 0; i < remarkChangedList.Count; ++i)
            {
                remarkChangedList[i]();
            }
            remarkChangedList.Clear();
        }
    }
}
