/*
 * Builds units by type. CreateUnit picks the concrete class for the UnitType and falls back to
 * plain UnitBase for values not listed. It then passes the data to InitData, registers the unit
 * with SceneUtils and returns it cast to TC.
 */
using UnityEngine;

public class UnitFactory : Singleton<UnitFactory>
{
    public TC CreateUnit<TC, TD>(UnitType unitType, TD data) where TC : UnitBase
    {
        UnitBase unit;
        switch (unitType)
        {
            case UnitType.Npc:
                unit = new Npc(unitType);
                break;
            case UnitType.FixedNpc:
                unit = new FixedNpc(unitType);
                break;
            case UnitType.Bomb:
                unit = new Bomb(unitType);
                break;
            case UnitType.Prop:
                unit = new Prop(unitType);
                break;
            case UnitType.Player:
                unit = new Player(unitType);
                break;
            case UnitType.Hero:
                unit = new Hero(unitType);
                break;
            case UnitType.Explode:
                unit = new Explode(unitType);
                break;
            case UnitType.NpcExplode:
                unit = new NpcExplode(unitType);
                break;
            case UnitType.NpcWarning:
                unit = new NpcWarning(unitType);
                break;
            case UnitType.FlyProp:
                unit = new FlyProp(unitType);
                break;
            default:
                unit = new UnitBase(unitType);
                break;
        }
        unit.InitData<TD>(data);

        Singleton<SceneUtils>.Instance.AddUnit(unit);
        // The cast goes through object and throws InvalidCastException when TC does not match the
        // class chosen for unitType, by which point the unit has already been registered.
        return (TC)(object)unit;
    }
}
