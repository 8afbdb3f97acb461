/*
 * Loads prop rows from an XML node into a static Id-keyed table, each row holding display text,
 * resource names, a lifetime and an effect. Get returns one prop by id or the whole table, and
 * Parse replaces the table on each call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class PropConfig
{
    public int Id;
    public string Name;
    public string Instruction;
    public string Icon;
    public string Res;
    public string PickUpRes;
    public float AliveTime;
    public string Effect;
    public int EffectType;

    #region 数据解析类
	private static Dictionary<int, PropConfig> Dictionary;
    public static readonly string urlKey = "PropConfig";

    static public void Parse(XmlNode node)
    {
        PropConfig.Dictionary = new Dictionary<int, PropConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    PropConfig config = new PropConfig();
					// Id must be an integer and unique; a repeat makes the Add at the end of the
					// loop throw.
					config.Id = int.Parse(element.GetAttribute("Id")) ;
					config.Name = element.GetAttribute("Name") ;
					config.Instruction = element.GetAttribute("Instruction") ;
					config.Icon = element.GetAttribute("Icon") ;
					config.Res = element.GetAttribute("Res") ;
					config.PickUpRes = element.GetAttribute("PickUpRes") ;
					// Parsed with the invariant culture so values such as "1.5" read the same
					// in every locale.
					config.AliveTime = float.Parse(element.GetAttribute("AliveTime"), CultureInfo.InvariantCulture) ;
					// Effect stays a raw string while EffectType is parsed as an int, so a missing
					// EffectType throws.
					config.Effect = element.GetAttribute("Effect");
                    config.EffectType = int.Parse(element.GetAttribute("EffectType"));
                    
					PropConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }

	static public PropConfig Get(int id)
	{
		// Returns null before Parse or for an unknown id.
		if(PropConfig.Dictionary != null && PropConfig.Dictionary.ContainsKey(id))
		{
			return PropConfig.Dictionary[id];
		}
		return null;
	}
	
	static public Dictionary<int, PropConfig> Get()
	{
		// Returns the live table, or null before Parse.
		return PropConfig.Dictionary;
	}
    #endregion
}
