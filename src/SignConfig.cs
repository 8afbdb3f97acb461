/*
 * Defines the award entry type shared by the sign-in tables and loads daily sign-in rows from an
 * XML node, grouped by month. Each row's award text becomes SinginAwardVo entries. Get returns the
 * rows for a month or, when that month is absent, those of the default month taken from the first
 * parsed row. A static selectedId marks one day as chosen, and IsSelected checks it for each row.
 */
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

public class SinginAwardVo
{
    /// <summary>
    /// Filled from the first number in a {type,number} award pair.
    /// </summary>
    public int type;
    public int number;

    /** 提示文本 */
    public string tipText;

    public SinginAwardVo()
    {
    }

    /// <summary>
    /// Maps "bean" to 1 and "sweet" to 2; any other text, null included, gives 0.
    /// </summary>
    public static int ConvertType(string name)
    {
        if (name == "bean")
        {
            return 1;
        }
        else if (name == "sweet")
        {
            return 2;
        }
        return 0;
    }
}

public class SignConfig
{
    public int Id;
    public int Month;
    public int CostType;
    public int CostNum;
    public List<SinginAwardVo> awardList;
    /// <summary>
    /// status, isToday and needNum are not read from XML; Parse leaves them at their defaults.
    /// </summary>
    public int status;
    public bool isToday;
    public int needNum;

    public bool IsSelected()
    {
        // Compares against the one static selectedId, so rows with the same Id in different months
        // all match at once.
        return Id == selectedId;
    }

    public static int selectedId;

    #region 数据解析类
    private static Dictionary<int, List<SignConfig>> Dictionary;
    /// <summary>
    /// Separate from the field of the same name in SignAccumulativeAwardCofing; it is set only
    /// while it is 0 and is not cleared by Parse.
    /// </summary>
    private static int defaultMonth;

    public static readonly string urlKey = "SignConfig";

    public static void Parse(XmlNode node)
    {
        SignConfig.Dictionary = new Dictionary<int, List<SignConfig>>();

        if (node != null)
        {
            Regex regex = new Regex(@"{(\d+),(\d+)}", RegexOptions.IgnoreCase);
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    SignConfig config = new SignConfig();
                    // The day attribute becomes Id, so the same Id can appear in several months'
                    // lists, and nothing checks for repeats within one month.
                    config.Id = int.Parse(element.GetAttribute("day"));
                    config.Month = int.Parse(element.GetAttribute("month"));
                    config.CostType = int.Parse(element.GetAttribute("cost_type"));
                    config.CostNum = int.Parse(element.GetAttribute("cost_num"));
                    
                    if (defaultMonth == 0)
                    {
                        defaultMonth = config.Month;
                    }

                    config.awardList = new List<SinginAwardVo>();
                    string awardStr = element.GetAttribute("award");
                    // Example: "{1,30}" gives one award of type 1 and number 30; text with no
                    // brace pair leaves the list empty.
                    if (regex.IsMatch(awardStr))
                    {
                        MatchCollection collection = regex.Matches(awardStr);
                        foreach (Match match in collection)
                        {
                            SinginAwardVo vo = new SinginAwardVo();
                            vo.type = int.Parse(match.Groups[1].Value);
                            vo.number = int.Parse(match.Groups[2].Value);
                            config.awardList.Add(vo);
                        }
                    }

                    if (SignConfig.Dictionary.ContainsKey(config.Month))
                    {
                        SignConfig.Dictionary[config.Month].Add(config);
                    }
                    else
                    {
                        List<SignConfig> list = new List<SignConfig>();
                        list.Add(config);
                        SignConfig.Dictionary.Add(config.Month, list);
                    }
                }
            }
        }
    }
    /**
     * 获取一个月的签到信息
     */
    public static List<SignConfig> Get(int month)
    {
        // Null here only before Parse; after it, an unknown month falls back to the default
        // month's list, and null comes back only when that month is missing too.
        if (SignConfig.Dictionary == null)
        {
            return null;
        }

        if (SignConfig.Dictionary.ContainsKey(month))
        {
            return SignConfig.Dictionary[month];
        }

        if (SignConfig.Dictionary.ContainsKey(SignConfig.defaultMonth))
        {
            return SignConfig.Dictionary[SignConfig.defaultMonth];
        }
        return null;
    }
    #endregion
}
