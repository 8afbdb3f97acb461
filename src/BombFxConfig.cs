/*
 * Reads bomb effect rows from an XML node's child elements into a static Id-keyed table that Get
 * serves once Parse has run. Each row holds an Id, nine resource names, a name and an instruction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BombFxConfig
{
	#region Member
	public int Id;
	public string ResC;
	public string ResD;
	public string ResL;
	public string ResR;
	public string ResU;
	public string ResOD;
	public string ResOL;
	public string ResOR;
	public string ResOU;
	public string Name;
	public string Instruction;

	public static readonly string urlKey = "BombFxConfig";

	static Dictionary<int,BombFxConfig> Dictionary = null;
	#endregion
  

    #region Member Function
    public static void Parse(XmlNode node)
    {
		// The table is recreated on every Parse, so a null node or one without child elements
		// leaves an empty table rather than null.
		Dictionary = new Dictionary<int, BombFxConfig>();
        if (node == null){ return; }
        // SelectNodes("*") yields only child elements, which is why each item can be cast to
        // XmlElement in the loop.
        XmlNodeList nodeList = node.SelectNodes("*");
        if (nodeList == null || nodeList.Count <= 0) { return; }
        // A missing attribute reads as an empty string.
        foreach (XmlElement xe in nodeList)
        {
			BombFxConfig info = new BombFxConfig ();
			info.Id = int.Parse (xe.GetAttribute ("Id"));
			info.ResC = xe.GetAttribute ("ResC");
			info.ResD = xe.GetAttribute ("ResD");
			info.ResL = xe.GetAttribute ("ResL");
			info.ResR = xe.GetAttribute ("ResR");
			info.ResU = xe.GetAttribute ("ResU");
			info.ResOD = xe.GetAttribute ("ResOD");
			info.ResOL = xe.GetAttribute ("ResOL");
			info.ResOR = xe.GetAttribute ("ResOR");
			info.ResOU = xe.GetAttribute ("ResOU");
			info.Name = xe.GetAttribute ("Name");
			info.Instruction = xe.GetAttribute ("Instruction");

			Dictionary.Add(info.Id,info);
        }
    }
			
	// get by id
	public static BombFxConfig Get(int id)
	{
		// Returns null both before any Parse and for an id that is not in the table.
		if(Dictionary != null && Dictionary.ContainsKey(id))
		{
			return Dictionary[id];
		}
		return null;
	}
	// get all
	public static Dictionary<int,BombFxConfig> Get()
	{
		// Returns the live table, which is null until Parse runs, so a caller that changes it
		// changes what every later Get sees.
		return Dictionary;
	}

    #endregion
}
