/*
 * NpcWarning adds nothing to UnitBase beyond a pass-through constructor.
 */
using UnityEngine;

public class NpcWarning : UnitBase
{
	public NpcWarning(UnitType type) : base(type)
	{
	}
}
