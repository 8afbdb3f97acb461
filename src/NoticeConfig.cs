/*
 * Collects notice entries from an XML node into a static list in document order. Get returns that
 * list, so unlike the keyed tables there is no lookup, and repeated entries are all kept.
 */
using System.Collections.Generic;
using System.Xml;

public class NoticeConfig
{
    public int type;
    public string title;
    public string btnLabel;
    public bool isShow;
    public string url;
    public string onClick;
    public int width;
    public int height;
    public int offsetX;
    public int offsetY;

    #region 数据解析类
	/// <summary>
	/// Holds a List despite its name, and is replaced on every Parse.
	/// </summary>
	private static List<NoticeConfig> Dictionary;
    public static readonly string urlKey = "NoticeConfig";

    static public void Parse(XmlNode node)
    {
        NoticeConfig.Dictionary = new List<NoticeConfig>();

        if (node != null)
        {
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    NoticeConfig config = new NoticeConfig();
                    // Every numeric attribute must be present and integral, or int.Parse throws
                    // and the list keeps only the earlier entries.
                    config.type = int.Parse(element.GetAttribute("type")) ;
                    config.title = element.GetAttribute("title");
                    config.btnLabel = element.GetAttribute("btnLabel");
                    config.url = element.GetAttribute("url");
                    config.onClick = element.GetAttribute("onClick");
                    // Only the value 1 means shown.
                    config.isShow = int.Parse(element.GetAttribute("isShow")) == 1;
                    config.width = int.Parse(element.GetAttribute("width"));
                    config.height = int.Parse(element.GetAttribute("height"));
                    config.offsetX = int.Parse(element.GetAttribute("offsetX"));
                    config.offsetY = int.Parse(element.GetAttribute("offsetY"));

                    NoticeConfig.Dictionary.Add(config);
                }
            }
        }
    }
	
	static public List<NoticeConfig> Get()
	{
        // Returns the live list, so a change made by one caller is seen by every later caller;
        // null before Parse.
        return NoticeConfig.Dictionary;
    }
    #endregion
}
