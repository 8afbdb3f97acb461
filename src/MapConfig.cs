/*
 * Holds one map's settings, filled per instance from an XML element by ParseXml rather than kept
 * in a static table.
 */
using System.Xml;
public class MapConfig
{
    public MapConfig() { }

    /// <summary>
    /// Setters are private, so only ParseXml writes these values.
    /// </summary>
    public uint m_mapID { get; private set; }		//地图ID
    public uint m_mapType { get; private set; }		//地图类型
    public string Scene { get; private set; }
    public string SceneProps { get; private set; }
    public string MiniMap { get; private set; }
    public string CanDestroy { get; private set; }
    public string UnDestroy { get; private set; }
    public string Grass { get; private set; }

    public void ParseXml(XmlElement ele)
    {
        // A null element leaves every property at its default: 0 for the two ids and null for the
        // strings.
        if (ele == null)
            return;

        // mapid and type must be non-negative integers, or uint.Parse throws.
        m_mapID = uint.Parse(ele.GetAttribute("mapid"));
        m_mapType = uint.Parse(ele.GetAttribute("type"));
        Scene = ele.GetAttribute("Scene");
        SceneProps = ele.GetAttribute("SceneProps");
        MiniMap = ele.GetAttribute("MiniMap");
        CanDestroy = ele.GetAttribute("CanDestroy");
        UnDestroy = ele.GetAttribute("UnDestroy");
        Grass = ele.GetAttribute("Grass");
    }
}
