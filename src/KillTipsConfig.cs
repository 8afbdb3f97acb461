/*
 * Reads kill-tip rows from an XML node into a static table keyed by the Key attribute, which Get
 * looks up by key; Parse must run first and replaces the table on each call.
 */
using System.Collections.Generic;
using System.Xml;

public class KillTipsConfig
{
    public int Key;
    public int StartCount;
    public string Res;
    public string Sound;
    public int Point;

    #region 数据解析类
    private static Dictionary<int, KillTipsConfig> Dictionary;
    public static readonly string urlKey = "KillTipsConfig";

    static public void Parse(XmlNode node)
    {
        KillTipsConfig.Dictionary = new Dictionary<int, KillTipsConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    KillTipsConfig config = new KillTipsConfig();
                    // Attribute names are matched case-sensitively, and a missing numeric
                    // attribute makes int.Parse throw.
                    config.Key = int.Parse(element.GetAttribute("Key"));
                    config.StartCount = int.Parse(element.GetAttribute("StartCount"));
                    config.Res = element.GetAttribute("Res");
                    config.Sound = element.GetAttribute("Sound");
                    config.Point = int.Parse(element.GetAttribute("Point"));
                    
                    // A repeated Key makes Add throw, leaving only the earlier rows in the table.
                    KillTipsConfig.Dictionary.Add(config.Key, config);
                }
            }
        }
    }

    static public KillTipsConfig Get(int id)
    {
        // Returns null before Parse or for an unknown key.
        if (KillTipsConfig.Dictionary != null && KillTipsConfig.Dictionary.ContainsKey(id))
        {
            return KillTipsConfig.Dictionary[id];
        }
        return null;
    }

    static public Dictionary<int, KillTipsConfig> Get()
    {
        return KillTipsConfig.Dictionary;
    }

    #endregion
}
