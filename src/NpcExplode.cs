/*
 * NpcExplode adds nothing to UnitBase beyond a pass-through constructor.
 */
using UnityEngine;

public class NpcExplode : UnitBase
{
	public NpcExplode(UnitType type) : base(type)
	{
	}
}
