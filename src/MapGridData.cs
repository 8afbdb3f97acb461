/*
 * Reads a map grid from an XML element. The grid origin and size come from attributes, and each
 * child element becomes a MapCellData appended to the cell list.
 */
using System.Collections.Generic;
using System.Xml;

public class MapGridData
{
    /// <summary>
    /// Not set by ParseXml.
    /// </summary>
    public uint m_mapID;
    public int m_startX;
    public int m_startZ;
    public int m_cols;
    public int m_rows;
    public List<MapCellData> m_gridCellList;

    public MapGridData()
    {
        m_gridCellList = new List<MapCellData>();
    }

    /// <summary>
    /// A missing or non-numeric attribute makes int.Parse throw. Calling this twice appends the
    /// cells a second time.
    /// </summary>
    public void ParseXml(XmlElement element)
    {
        m_startX = int.Parse(element.GetAttribute("startX"));
        m_startZ = int.Parse(element.GetAttribute("startZ"));
        m_cols = int.Parse(element.GetAttribute("cols"));
        m_rows = int.Parse(element.GetAttribute("rows"));

        XmlNodeList mapCellNodeList = element.ChildNodes;
        foreach (XmlNode mapCellNode in mapCellNodeList)
        {
            if (mapCellNode is XmlComment)
            {
                continue;
            }

            // Children other than comments are expected to be elements; any other node becomes
            // null here.
            XmlElement mapCellElement = mapCellNode as XmlElement;
            MapCellData mapCell = new MapCellData();
            mapCell.m_cellX = int.Parse(mapCellElement.GetAttribute("x"));
            mapCell.m_cellZ = int.Parse(mapCellElement.GetAttribute("z"));
            mapCell.m_cellType = CreateCellTypeByID(int.Parse(mapCellElement.GetAttribute("celltype")));
            // Only born=1 marks a born cell; any other number gives false.
            mapCell.m_born = int.Parse(mapCellElement.GetAttribute("born")) == 1 ? true : false;
            m_gridCellList.Add(mapCell);
        }
    }

    private int SortCellIndex(MapCellData a, MapCellData b)
    {
        // Never returns 0: equal indices compare as -1.
        return a.m_cellIndex <= b.m_cellIndex ? -1 : 1;
    }

    private MapCellData.MapCellType CreateCellTypeByID(int type)
    {
        if (type == 0)
        {
            return MapCellData.MapCellType.None;
        }
        else if (type == 1)
        {
            return MapCellData.MapCellType.CanDestroy;
        }
        else if (type == 2)
        {
            return MapCellData.MapCellType.UnDestroy;
        }
        else if (type == 3)
        {
            return MapCellData.MapCellType.Grass;
        }
        else if (type == 4)
        {
            return MapCellData.MapCellType.StealthBlock;
        } 
        else if (type == 5)
        {
            return MapCellData.MapCellType.Water;
        }

        // IDs outside 0 to 5 fall back to None.
        return MapCellData.MapCellType.None;
    }
}
