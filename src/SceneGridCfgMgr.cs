/*
 * Loads a map's grid layout from the XML asset named after its map ID and caches the parsed
 * MapGridData per ID. GetSceneGridDataByMapID returns the cached copy, or parses the XML on first
 * request. When the XML is missing, it logs a warning and returns null without caching, so the
 * load is tried again on the next call.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 读取场景地图文件的数据
/// </summary>
public class SceneGridCfgMgr : Singleton<SceneGridCfgMgr>
{
    private Dictionary<uint, MapGridData> _gridDataDict;

    public  MapGridData GetSceneGridDataByMapID(uint mapID)
    {
        if (_gridDataDict == null)
        {
            _gridDataDict = new Dictionary<uint, MapGridData>();
        }
        if (_gridDataDict.ContainsKey(mapID))
        {
            return _gridDataDict[mapID];
        }
        return CreateMapGridData(mapID);
    }

    /// <summary>
    /// 创建地图单元
    /// </summary>
    /// <param name="mapID">地图id</param>
    private MapGridData CreateMapGridData(uint mapID)
    {
        XmlDocument xmlDoc = GameResMgr.Instance.GetXmlByName(mapID.ToString());
        if (xmlDoc == null)
        {
            Debug.LogWarning("[SceneGridCfgMgr.CreateMapGridData() => 地图id：" + mapID + "xml配置找不到...]");
            return null;
        }

        // Parses the <terrain> root element; the result is cached before it is returned, so later
        // calls reuse the same object.
        XmlNode xmlNode = xmlDoc.SelectSingleNode("terrain");
        MapGridData mapGridData = new MapGridData();
        mapGridData.m_mapID = mapID;
        mapGridData.ParseXml(xmlNode as XmlElement);
        _gridDataDict.Add(mapID, mapGridData);
        return mapGridData;
    }
}
