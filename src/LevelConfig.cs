/*
 * Parses level rows from an XML node into a static table keyed by Id, read back by Get; each Parse
 * call builds a new table and drops the previous one.
 */
using System.Collections.Generic;
using System.Xml;

public class LevelConfig
{
    public int Id;
    public string Name;
    public string Icon;
    /// <summary>
    /// Unsigned, so a negative Stars value makes uint.Parse throw OverflowException.
    /// </summary>
    public uint Stars;
    public string Desc1;
    public string Desc2;
    public int WinRank;
    public int LostRank;


    #region 数据解析类
    private static Dictionary<int, LevelConfig> Dictionary;
    public static readonly string urlKey = "LevelConfig";

    static public void Parse(XmlNode node)
    {
        LevelConfig.Dictionary = new Dictionary<int, LevelConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    LevelConfig config = new LevelConfig();
                    config.Id = int.Parse(element.GetAttribute("Id"));
                    config.Name = element.GetAttribute("Name");
                    config.Icon = element.GetAttribute("Icon");
                    config.Stars = uint.Parse(element.GetAttribute("Stars"));
                    config.WinRank = int.Parse(element.GetAttribute("WinRank"));
                    config.LostRank = int.Parse(element.GetAttribute("LostRank"));
                    // The two descriptions come from the lowercase attributes desc1 and desc2,
                    // unlike the capitalized names above, and the attribute lookup is
                    // case-sensitive.
                    config.Desc1 = element.GetAttribute("desc1");
                    config.Desc2 = element.GetAttribute("desc2");
                    
                    // Ids must be unique, because Add throws on a repeat.
                    LevelConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }
    
    static public LevelConfig Get(int id)
    {
        LevelConfig config = null;
        // TryGetValue checks and fetches in one lookup; null is returned before Parse or for an
        // unknown id.
        if (LevelConfig.Dictionary != null && LevelConfig.Dictionary.TryGetValue(id, out config))
        {
            return config;
        }
        return null;
    }
    
    static public Dictionary<int, LevelConfig> Get()
    {
        return LevelConfig.Dictionary;
    }
    #endregion
}
