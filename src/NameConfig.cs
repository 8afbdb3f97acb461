/*
 * Reads name rows from an XML node into a static table keyed by the Type string, and Get returns a
 * row by that string; Parse must run first and replaces the table.
 */
using System;
using System.Collections.Generic;
using System.Xml;
public class NameConfig
{
    public string Type;
    public string NameKey1;
    public string NameKey2;

    #region 数据解析类
	private static Dictionary<string, NameConfig> Dictionary;
    public static readonly string urlKey = "NameConfig";

    static public void Parse(XmlNode node)
    {
        NameConfig.Dictionary = new Dictionary<string, NameConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    NameConfig config = new NameConfig();
					// All three attributes are strings, so a missing one becomes empty text
					// without throwing.
					config.Type = element.GetAttribute("Type") ;
					config.NameKey1 = element.GetAttribute("NameKey1") ;
					config.NameKey2 = element.GetAttribute("NameKey2") ;
                    
					// A repeated Type makes Add throw, and rows without a Type attribute all share
					// the empty key.
					NameConfig.Dictionary.Add(config.Type, config);
                }
            }
        }
    }

	static public NameConfig Get(string id)
	{
		// A null id throws from ContainsKey; an unknown id or a missing table gives null.
		if(NameConfig.Dictionary != null && NameConfig.Dictionary.ContainsKey(id))
		{
			return NameConfig.Dictionary[id];
		}
		return null;
	}
	
	static public Dictionary<string, NameConfig> Get()
	{
		return NameConfig.Dictionary;
	}
    #endregion
}
