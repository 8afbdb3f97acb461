/// <summary>
/// 个人中心团队信息数量
/// </summary>
public class PcDetailTeamListItem : UIBaseItem
{
	protected UILabel label;

    public PcDetailTeamListItem(){
    }

	public PcDetailTeamListItem(UnityEngine.GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();

		// The label sits on the item's own game object, not on a child.
		label = gameObject.GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		label = null;
	}

	public override void SetData(object data)
	{
		base.SetData(data);
		
		// Null shows "0"; anything else shows its ToString, so ints and strings both work.
		label.text = data == null ? "0" : data.ToString();
	}
}
