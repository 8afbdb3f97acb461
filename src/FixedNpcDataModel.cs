/*
 * Stores a fixed NPC's map cell type and grid position, which are set together through InitData
 * after the empty constructor, plus a DeadTime that other code assigns.
 */
using UnityEngine;

public class FixedNpcDataModel
{
	public FixedNpcDataModel() {

	}

    public int CellX
    {
		get;
		private set;
    }
    public int CellZ
    {
		get;
		private set;
    }
    public MapCellData.MapCellType m_CellType
    {
		get;
        private set;
    }
    /// <summary>
    /// 死亡时间
    /// </summary>
    public float DeadTime
    {
        get;
        set;
    }

    public void InitData(MapCellData.MapCellType cellType, int cellX, int cellZ) {
		m_CellType = cellType;
		CellX = cellX;
		CellZ = cellZ;
    }
}
