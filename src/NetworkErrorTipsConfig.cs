/*
 * Maps network error codes to description text: Parse fills a static table from an XML node, and
 * Get returns the entry for a code or null.
 */
using System.Collections.Generic;
using System.Xml;
public class NetworkErrorTipsConfig
{
    public int Id;
    public string Des;

    #region 数据解析类
	private static Dictionary<int, NetworkErrorTipsConfig> Dictionary;
    public static readonly string urlKey = "NetworkErrorTipsConfig";

    static public void Parse(XmlNode node)
    {
        NetworkErrorTipsConfig.Dictionary = new Dictionary<int, NetworkErrorTipsConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    NetworkErrorTipsConfig config = new NetworkErrorTipsConfig();
                    // The key comes from the Code attribute, not an Id attribute, and it must
                    // parse as an int.
                    config.Id = int.Parse(element.GetAttribute("Code"));
                    config.Des = element.GetAttribute("Des");
                    
                    // Codes must be unique, because Add throws on a repeat.
                    NetworkErrorTipsConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    static public NetworkErrorTipsConfig Get(int id)
    {
        // Returns null before Parse and for codes absent from the table, so callers need their own
        // fallback text.
        if (NetworkErrorTipsConfig.Dictionary != null && NetworkErrorTipsConfig.Dictionary.ContainsKey(id))
        {
            return NetworkErrorTipsConfig.Dictionary[id];
        }
        return null;
    }
	
	static public Dictionary<int, NetworkErrorTipsConfig> Get()
	{
		// Returns the live table, or null before Parse.
		return NetworkErrorTipsConfig.Dictionary;
	}
    #endregion
}
