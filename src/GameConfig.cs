/*
 * Stores string key/value settings from an XML node's child elements in a static table keyed by
 * Key. CommonValue's getters read their values through Get(key).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameConfig
{
	#region Member
	public string Key;
	public string Value;

	public static readonly string urlKey = "GameConfig";

	static Dictionary<string,GameConfig> Dictionary = null;
	#endregion
  

    #region Member Function
    public static void Parse(XmlNode node)
    {
		// Replaced on each Parse; before the first Parse, Get(key) returns null.
		Dictionary = new Dictionary<string, GameConfig>();
        if (node == null){ return; }
        XmlNodeList nodeList = node.SelectNodes("*");
        if (nodeList == null || nodeList.Count <= 0) { return; }
        foreach (XmlElement xe in nodeList)
        {
			GameConfig info = new GameConfig ();
			info.Key = xe.GetAttribute ("Key");
			info.Value = xe.GetAttribute ("Value");

			// Keys are case-sensitive. A repeated Key, or more than one element without a Key
			// (each reads as an empty string), makes Add throw ArgumentException.
			Dictionary.Add(info.Key,info);
        }
    }
			
	// get by key
	public static GameConfig Get(string key)
	{
		if(Dictionary != null && Dictionary.ContainsKey(key))
		{
			return Dictionary[key];
		}
		return null;
	}
	// get all
	public static Dictionary<string,GameConfig> Get()
	{
		return Dictionary;
	}

    #endregion
}
