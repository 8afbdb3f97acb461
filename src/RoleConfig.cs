/*
 * Parses playable role rows from an XML node into a static Id-keyed table. Each row holds bomb
 * limits, move speed, model and icon names, a scale and a skill number. Get returns one role or
 * the whole table; Parse must run first and replaces the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
public class RoleConfig
{
    public int Id;
    public string Name;
    public int DefaultBombNum;
    public int MaxBombNum;
    public int DefaultBombRange;
    public int MaxBombRange;
    /// <summary>
    /// Stored as the XML value divided by 100.
    /// </summary>
    public float DefaultMoveSpeed;
    public string Char;
    public string Icon;
    public float Scale;
    public int Skill;

    #region 数据解析类
	private static Dictionary<int, RoleConfig> Dictionary;
    public static readonly string urlKey = "RoleConfig";

    static public void Parse(XmlNode node)
    {
        RoleConfig.Dictionary = new Dictionary<int, RoleConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    RoleConfig config = new RoleConfig();
					config.Id = int.Parse(element.GetAttribute("Id")) ;
					config.Name = element.GetAttribute("Name") ;
					config.DefaultBombNum = int.Parse(element.GetAttribute("DefaultBombNum")) ;
					config.MaxBombNum = int.Parse(element.GetAttribute("MaxBombNum")) ;
					config.DefaultBombRange = int.Parse(element.GetAttribute("DefaultBombRange")) ;
					config.MaxBombRange = int.Parse(element.GetAttribute("MaxBombRange")) ;
					// Example: a DefaultMoveSpeed of "350" becomes 3.5f; the invariant culture
					// keeps "." as the decimal separator in every locale.
					config.DefaultMoveSpeed = float.Parse(element.GetAttribute("DefaultMoveSpeed"), CultureInfo.InvariantCulture) / 100f;
					config.Char = element.GetAttribute("Char") ;
					config.Icon = element.GetAttribute("Icon");
					config.Scale = float.Parse(element.GetAttribute("Scale"), CultureInfo.InvariantCulture);
                    config.Skill = int.Parse(element.GetAttribute("Skill"));

					// Add throws on a repeated Id.
					RoleConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }

	static public RoleConfig Get(int id)
	{
		// Returns null before Parse or for an unknown id.
		if(RoleConfig.Dictionary != null && RoleConfig.Dictionary.ContainsKey(id))
		{
			return RoleConfig.Dictionary[id];
		}
		return null;
	}
	
	static public Dictionary<int, RoleConfig> Get()
	{
		return RoleConfig.Dictionary;
	}
    #endregion
}
