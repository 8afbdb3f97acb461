/*
 * Loads localized text rows from an XML node into a static table keyed by the Key attribute, with
 * one string per language column. Parse replaces the table on each call, and Get then returns the
 * whole row, from which callers pick a language. Every column is read as a plain string, so a
 * missing column becomes an empty string instead of an error.
 */
using System.Collections.Generic;
using System.Xml;

public class LanguageConfig
{
	public string Key { get; set; }
	public string Chinese	{ get; set; }
	public string TChinese	{ get; set; }
	public string English	{ get; set; }
	public string French	{ get; set; }
	public string German	{ get; set; }
	public string Japanese	{ get; set; }
	public string Korean	{ get; set; }
	public string Italian	{ get; set; }
	public string Russian	{ get; set; }
	public string Arabic	{ get; set; }
	public string Portuguese	{ get; set; }
	public string Thai	{ get; set; }
	public string Turkish	{ get; set; }
	public string Spanish	{ get; set; }
	public string Indonesian	{ get; set; }
	public string Vietnamese	{ get; set; }
    #region 数据解析类
	private static Dictionary<string, LanguageConfig> Dictionary;
    public static readonly string urlKey = "LanguageConfig";

    static public void Parse(XmlNode node)
    {
        LanguageConfig.Dictionary = new Dictionary<string, LanguageConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    LanguageConfig config = new LanguageConfig();
					// A row without a Key attribute gets the empty string as its key.
					config.Key = element.GetAttribute("Key") ;
					config.Chinese = element.GetAttribute("Chinese") ;
					config.TChinese = element.GetAttribute("TChinese") ;
					config.English = element.GetAttribute("English") ;
					config.French = element.GetAttribute("French") ;
					config.German = element.GetAttribute("German") ;
					config.Japanese = element.GetAttribute("Japanese") ;
					config.Korean = element.GetAttribute("Korean") ;
					config.Italian = element.GetAttribute("Italian") ;
					config.Russian = element.GetAttribute("Russian") ;
					config.Arabic = element.GetAttribute("Arabic") ;
					config.Portuguese = element.GetAttribute("Portuguese") ;
					config.Thai = element.GetAttribute("Thai") ;
					config.Turkish = element.GetAttribute("Turkish") ;
					config.Spanish = element.GetAttribute("Spanish") ;
					config.Indonesian = element.GetAttribute("Indonesian") ;
					config.Vietnamese = element.GetAttribute("Vietnamese") ;

					// Unlike the other tables, a repeated Key is skipped rather than thrown on, so
					// the first row with a given key wins and later ones are dropped.
					if(!LanguageConfig.Dictionary.ContainsKey(config.Key))
					{
						LanguageConfig.Dictionary.Add(config.Key, config);
					}
                }
            }
        }
    }

	static public LanguageConfig Get(string id)
	{
		// ContainsKey throws ArgumentNullException for a null id; an unknown id, or a table not
		// yet parsed, gives null.
		if(LanguageConfig.Dictionary != null && LanguageConfig.Dictionary.ContainsKey(id))
		{
			return LanguageConfig.Dictionary[id];
		}
		return null;
	}
	
	static public Dictionary<string, LanguageConfig> Get()
	{
		// Returns the live table, or null before Parse.
		return LanguageConfig.Dictionary;
	}
    #endregion
}
