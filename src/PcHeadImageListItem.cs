/*
 * One slot of the custom head image list. Null data shows the add icon, and a click opens the
 * upload panel. JSON data shows the image with its review tip, and a click fires
 * "selected_head_image" with that data. The same slot can switch between these modes on each
 * SetData.
 */
using LitJson;
using UnityEngine;

public class PcHeadImageListItem : UIBaseItem
{
	public GameObject selectedIcon;

    private HeadIconBox headIconBox;
    private GameObject addIcon;
    private GameObject imageBox;
	private EasyToggle easyToggle;

	private string uid;

    public PcHeadImageListItem()
    {
    }

	public PcHeadImageListItem(GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();

		addIcon = GetChild("addIcon");
		imageBox = GetChild("imageBox");

		selectedIcon = GetChild(imageBox, "selectedIcon");
        UITexture tex = GetChild(imageBox, "headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(null, tex);
        
		// The toggle starts empty; tips added in order make index 0 unpassedTip and index 1
		// passedTip.
		easyToggle = new EasyToggle(new GameObject[0]);
		easyToggle.Add(GetChild(imageBox, "unpassedTip"));
		easyToggle.Add(GetChild(imageBox, "passedTip"));
	}

	protected override void OnDispose()
	{
		base.OnDispose();

		headIconBox.Dispose();
		easyToggle.Dispose();

		selectedIcon = null;
		addIcon = null;
		imageBox = null;
		headIconBox = null;
		easyToggle = null;
	}

	protected override void OnActive(bool value)
	{
		if (value)
		{
			UIEventListener.Get(gameObject).onClick = OnItemClick;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = null;
		}
	}

	public override void SetData(object data)
	{
		base.SetData(data);

		bool isData = data != null;
		addIcon.SetActive(!isData);
		imageBox.SetActive(isData);

        if (isData)
		{
			JsonData json = data as JsonData;
            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            headIconBox.SetHeadId(uid, head, headImage);

            // 图片审核状态，0:未审核 1:未通过 2: 已过审
            int status = int.Parse(json["status"].ToString());
            // The status value becomes the toggle's selectedIndex as is, indexing the tips in the
            // order they were added.
            easyToggle.selectedIndex = status;
		}
	}

	private void OnItemClick(GameObject go)
	{
		// The branch follows the data stored by SetData, so the empty slot and the filled slots
		// share this handler.
		if (data == null)
		{
            // 弹出自定义头像上传界面
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UploadPicturePopPanel, null);
		}
		else
		{
			
			Singleton<EventManager>.Instance.FireEvent("selected_head_image", data, null);
		}
	}
}
