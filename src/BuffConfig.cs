/*
 * Parses buff definitions from an XML node's child elements into a static table keyed by Id.
 * Get(id) looks up one entry and Get() returns the whole table; both give null until Parse has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class BuffConfig
{
	#region Member
	public int Id;
	public string BuffName;
	public string BuffEffect;
	public string BuffEndEffect;
	public string Buffendeffect;
	public int ClientStatus;
	public float BuffTime;
	public int BuffAction;
	public int BuffType;
	public int Good;

	public static readonly string urlKey = "BuffConfig";

	static Dictionary<int,BuffConfig> Dictionary = null;
	#endregion
  

    #region Member Function
    public static void Parse(XmlNode node)
    {
		Dictionary = new Dictionary<int, BuffConfig>();
        if (node == null){ return; }
        XmlNodeList nodeList = node.SelectNodes("*");
        if (nodeList == null || nodeList.Count <= 0) { return; }
        foreach (XmlElement xe in nodeList)
        {
			BuffConfig info = new BuffConfig ();
			// Id, ClientStatus, BuffAction, BuffType and Good all go through int.Parse. An absent
			// attribute reads as an empty string and throws FormatException.
			info.Id = int.Parse (xe.GetAttribute ("Id"));
			info.BuffName = xe.GetAttribute ("BuffName");
			info.BuffEffect = xe.GetAttribute ("BuffEffect");
			info.BuffEndEffect = xe.GetAttribute ("BuffEndEffect");
			info.Buffendeffect = xe.GetAttribute ("Buffendeffect");
			info.ClientStatus = int.Parse (xe.GetAttribute ("ClientStatus"));
			// Parsed with the invariant culture, so a value such as 2.5 reads the same on every
			// device locale.
			info.BuffTime = float.Parse (xe.GetAttribute ("BuffTime"), CultureInfo.InvariantCulture);
			info.BuffAction = int.Parse (xe.GetAttribute ("BuffAction"));
			info.BuffType = int.Parse (xe.GetAttribute ("BuffType"));
			info.Good = int.Parse (xe.GetAttribute ("Good"));

			// A duplicate Id throws ArgumentException from Add and stops the load at that row.
			Dictionary.Add(info.Id,info);
        }
    }
			
	// get by id
	public static BuffConfig Get(int id)
	{
		if(Dictionary != null && Dictionary.ContainsKey(id))
		{
			return Dictionary[id];
		}
		return null;
	}
	// get all
	public static Dictionary<int,BuffConfig> Get()
	{
		return Dictionary;
	}

    #endregion
}
