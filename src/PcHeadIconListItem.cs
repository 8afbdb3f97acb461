/*
 * A head icon cell that fires the "selected_head_icon" event with its current data when clicked;
 * selectedIcon is only looked up here, never toggled.
 */
using UnityEngine;

public class PcHeadIconListItem : UIBaseItem
{
	public GameObject selectedIcon;
	private string uid;

    public PcHeadIconListItem()
    {
    }

	public PcHeadIconListItem(GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		selectedIcon = GetChild("selectedIcon");
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		selectedIcon = null;
	}
	
	/// <summary>
	/// Click handling exists only while the item is active.
	/// </summary>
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

	private void OnItemClick(GameObject go)
	{
		Singleton<EventManager>.Instance.FireEvent("selected_head_icon", data, null);
	}
}
