/*
 * Reads role effect rows from an XML node into a static table keyed by Id, giving each effect a
 * resource, a name and instruction text; Get looks one up by id. Parse replaces the table on each
 * call.
 */
using System.Collections.Generic;
using System.Xml;

public class RoleFxConfig
{
    public int Id;
    public string Res;
    public string Name;
    public string Instruction;

    #region 数据解析类
	private static Dictionary<int, RoleFxConfig> Dictionary;
    public static readonly string urlKey = "RoleFxConfig";

    static public void Parse(XmlNode node)
    {
        RoleFxConfig.Dictionary = new Dictionary<int, RoleFxConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    RoleFxConfig config = new RoleFxConfig();
                    // Only Id is numeric; the other attributes become empty strings when missing.
                    config.Id = int.Parse(element.GetAttribute("Id"));
                    config.Res = element.GetAttribute("Res");
                    config.Name = element.GetAttribute("Name");
                    config.Instruction = element.GetAttribute("Instruction");
                    
                    // Ids must be unique, because Add throws on a repeat.
                    RoleFxConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    static public RoleFxConfig Get(int id)
    {
        // Returns null before Parse and for unknown ids.
        if (RoleFxConfig.Dictionary != null && RoleFxConfig.Dictionary.ContainsKey(id))
        {
            return RoleFxConfig.Dictionary[id];
        }
        return null;
    }
	
	static public Dictionary<int, RoleFxConfig> Get()
	{
		return RoleFxConfig.Dictionary;
	}
    #endregion
}
