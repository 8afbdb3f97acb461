/*
 * Loads bomb rows from the child elements of an XML node into a static table keyed by Id, which
 * both Get overloads read. Parse must run before any lookup returns data, and each Parse call
 * replaces the previous table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class BombConfig
{
	#region Member
	public int Id;
	public string Res;
	public string Name;
	public string Instruction;
	public float Scale;

	public static readonly string urlKey = "BombConfig";

	static Dictionary<int,BombConfig> Dictionary = null;
	#endregion
  

    #region Member Function
    public static void Parse(XmlNode node)
    {
		// The table is replaced before the null checks. A null or childless node therefore leaves
		// an empty table, not the old one.
		Dictionary = new Dictionary<int, BombConfig>();
        if (node == null){ return; }
        XmlNodeList nodeList = node.SelectNodes("*");
        if (nodeList == null || nodeList.Count <= 0) { return; }
        foreach (XmlElement xe in nodeList)
        {
			BombConfig info = new BombConfig ();
			// A missing Id reads as an empty string, so int.Parse throws FormatException, and the
			// rows added before it stay in the new table.
			info.Id = int.Parse (xe.GetAttribute ("Id"));
			info.Res = xe.GetAttribute ("Res");
			info.Name = xe.GetAttribute ("Name");
			info.Instruction = xe.GetAttribute ("Instruction");
			// float.Parse uses the invariant culture, so "1.5" reads the same in every locale.
			info.Scale = float.Parse (xe.GetAttribute ("Scale"), CultureInfo.InvariantCulture);

			// A repeated Id makes Add throw ArgumentException.
			Dictionary.Add(info.Id,info);
        }
    }
			
	// get by id
	public static BombConfig Get(int id)
	{
		if(Dictionary != null && Dictionary.ContainsKey(id))
		{
			return Dictionary[id];
		}
		return null;
	}
	// get all
	public static Dictionary<int,BombConfig> Get()
	{
		return Dictionary;
	}

    #endregion
}
