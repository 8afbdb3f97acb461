/*
 * Loads skill rows from an XML node into a static Id-keyed table. Timing values are read as
 * floats, and each row's child elements become an ordered list of EffectConfig name and parameter
 * pairs. Get returns one skill or the whole table; Parse must run first and replaces the table on
 * each call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class SkillConfig
{
    public int Id;
    public string SkillName;
    public string SkillIcon;
    public string Descrption;
    public int SkillCDTime;
    public float SkillActTime;
    public string SkillPreview;
    public float SkillEffectPreTime;
    public int SkillCastCount;
    public int EndMove;
    public float ActMinTime;
    /// <summary>
    /// Created with each instance, so every skill owns its own effect list and Parse only appends
    /// to it.
    /// </summary>
    public List<EffectConfig> EffectConfigs = new List<EffectConfig>();

    #region 数据解析类
    private static Dictionary<int, SkillConfig> Dictionary;
    public static readonly string urlKey = "SkillConfig";

    static public void Parse(XmlNode node)
    {
        SkillConfig.Dictionary = new Dictionary<int, SkillConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    SkillConfig config = new SkillConfig();
                    config.Id = int.Parse(element.GetAttribute("Id")) ;
                    config.SkillName = element.GetAttribute("SkillName") ;
                    config.SkillIcon = element.GetAttribute("SkillIcon") ;
                    config.Descrption = element.GetAttribute("Descrption") ;
                    config.SkillCDTime = int.Parse(element.GetAttribute("SkillCDTime")) ;
                    // The invariant culture makes "0.5" parse the same in every locale.
                    config.SkillActTime = float.Parse(element.GetAttribute("SkillActTime"), CultureInfo.InvariantCulture) ;
                    config.SkillPreview = element.GetAttribute("SkillPreview") ;
                    config.SkillEffectPreTime = float.Parse(element.GetAttribute("SkillEffectPreTime"), CultureInfo.InvariantCulture) ;
                    config.SkillCastCount = int.Parse(element.GetAttribute("SkillCastCount")) ;
                    config.EndMove = int.Parse(element.GetAttribute("EndMove")) ;
                    config.ActMinTime = float.Parse(element.GetAttribute("ActMinTime"), CultureInfo.InvariantCulture) ;

                    // SelectNodes("*") returns only element children, so comments and text inside
                    // a skill row are ignored, and effects keep document order.
                    foreach (XmlElement effectElement in element.SelectNodes("*"))
                    {
                        EffectConfig effectConfig = new EffectConfig();
                        // Both effect attributes are kept as raw strings; missing ones become
                        // empty strings.
                        effectConfig.EffectName = effectElement.GetAttribute("EffectName");
                        effectConfig.EffectParams = effectElement.GetAttribute("EffectParams");
                        config.EffectConfigs.Add(effectConfig);
                    }

                    
                    // Add throws on a repeated Id.
                    SkillConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }
    
    static public SkillConfig Get(int id)
    {
        // Returns null before Parse or for an unknown id.
        if (SkillConfig.Dictionary != null && SkillConfig.Dictionary.ContainsKey(id))
        {
            return SkillConfig.Dictionary[id];
        }
        return null;
    }
	
	static public Dictionary<int, SkillConfig> Get()
	{
        return SkillConfig.Dictionary;
	}
    #endregion
}

/// <summary>
/// Plain holder for one effect's name and its unparsed parameter text.
/// </summary>
public class EffectConfig
{
    public string EffectName;
    public string EffectParams;
}
