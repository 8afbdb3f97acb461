/*
 * Base for message list items, reporting a fixed size of 1176 by 102 that subclasses may override.
 */
using UnityEngine;

class PcMessageBaseItem : UIBaseItem
{
	public PcMessageBaseItem(GameObject obj) : base(obj)
	{
	}

	public virtual int width
	{
		get { return 1176; }
	}

	public virtual int height
	{
		get { return 102; }
	}
}
