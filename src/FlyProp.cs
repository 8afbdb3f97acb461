/*
 * Moves a prop from its source cell to its target cell, both raised by a fixed offset. InitBase
 * records the two points, the start time and the distance between them. While IsFlying holds,
 * Update lerps the position by elapsed time times speed and clears the flag on arrival.
 */
using UnityEngine;

public class FlyProp : Prop
{
	private Vector3 flyToPosition;

	private float startTime;

	private float journeyLength;

	public float speed = CommonValue.FlyPropSpeed;

	public FlyPropDataModel FlyPropDataModel
	{
		get
		{
			return DataModel as FlyPropDataModel;
		}
	}

	public FlyProp(UnitType type) : base(type)
	{
	}

	protected override void InitBase()
	{
		m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(FlyPropDataModel.FromCellX, FlyPropDataModel.FromCellZ) + new Vector3(0f, CommonValue.FixedNpcOffset, 0f);
		flyToPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(FlyPropDataModel.CellX, FlyPropDataModel.CellZ) + new Vector3(0f, CommonValue.FixedNpcOffset, 0f);
		startTime = Time.time;
		journeyLength = Vector3.Distance(m_bornPosition, flyToPosition);
		// Trips under half a unit are not animated. A zero distance is therefore never used as a
		// divisor in Update.
		if (journeyLength < 0.5f)
		{
			FlyPropDataModel.IsFlying = false;
		}
	}

	public override void Update()
	{
		base.Update();
		if (FlyPropDataModel.IsFlying)
		{
			float num = (Time.time - startTime) * speed;
			// t is the fraction of the trip covered, and Vector3.Lerp clamps it at 1. With speed
			// 10 and length 5, after 0.6 s t is 1.2, which lands exactly on the target.
			float t = num / journeyLength;
			position = Vector3.Lerp(m_bornPosition, flyToPosition, t);
			if (MathUtil.Equal(position, flyToPosition))
			{
				FlyPropDataModel.IsFlying = false;
			}
		}
	}
}
