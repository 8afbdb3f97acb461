/*
 * Npc behaves as FixedNpc, adding only a pass-through constructor.
 */
using UnityEngine;

public class Npc : FixedNpc
{
	public Npc(UnitType type) : base(type)
	{
	}
}
