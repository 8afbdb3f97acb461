/*
 * Loads the "MapConfig" XML once into a dictionary of MapConfig keyed by map ID, then serves
 * lookups by ID and random picks. Init must run first, because GetMap and GetRandomMap read the
 * dictionary Init creates.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 读取地图的xml信息
/// </summary>
public class MapConfigMgr : Singleton<MapConfigMgr>
{
    private Dictionary<uint, MapConfig> dictMapCfg;

    /// <summary>
    /// 从xml配置中读取地图数据
    /// </summary>
    public void Init()
    {
        XmlDocument xmlDoc = GameResMgr.Instance.GetXmlByName("MapConfig");
        if (xmlDoc == null)
            return;
        XmlNode map = xmlDoc.SelectSingleNode("map");
        XmlNodeList sceneList = map.ChildNodes;
        dictMapCfg = new Dictionary<uint, MapConfig>();
        foreach (XmlNode node in sceneList)
        {
            // XML comments are skipped and every other child of <map> is parsed. A repeated map ID
            // makes Dictionary.Add throw.
            if (node is XmlComment)
                continue; // 忽略注释
            MapConfig mapCfg = new MapConfig();
            mapCfg.ParseXml(node as XmlElement);
            dictMapCfg.Add(mapCfg.m_mapID, mapCfg);
        }
    }

    /// <summary>
    /// 根据地图id获取地图对象
    /// </summary>
    /// <param name="mapID">地图id</param>
    public MapConfig GetMap(uint mapID)
    {
        // ID 0 and unknown IDs both return null.
        if (mapID == 0 || !dictMapCfg.ContainsKey(mapID))
            return null;
        return dictMapCfg[mapID];
    }

    /// <summary>
    /// 获取随机出一个地图
    /// </summary>
    public MapConfig GetRandomMap()
    {
        List<uint> mapIDList = new List<uint>();
        mapIDList.AddRange(dictMapCfg.Keys);
        
        // The int overload of Random.Range excludes its maximum, so with 3 maps the index is 0, 1
        // or 2.
        return dictMapCfg[mapIDList[Random.Range(0, mapIDList.Count)]];
    }

 
}
