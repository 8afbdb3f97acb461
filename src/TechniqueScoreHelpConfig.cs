/*
 * Reads one help text, with title, content and toUser, from an XML node into the static Instance.
 */
using UnityEngine;
using System.Xml;
public class TechniqueScoreHelpConfig
{

    public static TechniqueScoreHelpConfig Instance;
    public string title;
    public string content;
    public string toUser;

    #region 数据解析类
    public static readonly string urlKey = "TechniqueScoreHelpConfig";

    static public void Parse(XmlNode node)
    {
        // A null node leaves Instance unchanged, which stays null if Parse has never succeeded.
        if (node != null)
        {
            Instance = new TechniqueScoreHelpConfig();
            // Each child element must exist: SelectSingleNode returns null otherwise, and reading
            // InnerText then throws.
            Instance.title = node.SelectSingleNode("title").InnerText;
            Instance.content = node.SelectSingleNode("content").InnerText;
            Instance.toUser = node.SelectSingleNode("toUser").InnerText;
        }
    }
    #endregion
}
