/*
 * Plain data for one map cell as parsed from map XML: position, born-point flag, cell type and
 * flow direction.
 */
using UnityEngine;

public class MapCellData
{
    public int m_cellX;                         // 格子x轴坐标
    public int m_cellZ;                         // 格子z轴坐标 

    public bool m_born;                         // 是否出生点

    public MapCellType m_cellType;              // 格子类型

    public int m_cellObj;                       // 在格子中显示的物体
    public int m_cellIndex;                     // 离目标的位置index

    public int m_nFlow;                         // 格子流向类型
    public Vector3 m_vec3FlowDir;               // 格子流向方向

    /// <summary>
    /// The numeric values 0 to 5 match the celltype IDs that MapGridData converts.
    /// </summary>
    public enum MapCellType
    {
        None = 0,                               // 什么都没有
        CanDestroy,                             // 可破坏
        UnDestroy,                              // 不可破坏
        Grass,                                  // 草
        StealthBlock,                           // 隐身块
        Water,                                  // 水
    }
}
