/*
 * Groups cumulative sign-in award rows by month. Parse reads each XML row, turns its award text
 * into SinginAwardVo entries and appends the row to the list for its month. Get returns a month's
 * list and falls back to the list of a default month, taken from the first parsed row, when the
 * requested month is absent. Rows keep document order inside each month's list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

public class SignAccumulativeAwardCofing
{
    public int Id;
    public int Month;
    public int SignDays;
    public List<SinginAwardVo> awardList;
    public string Name;
    public string Desc;

    /// <summary>
    /// Not read from XML; Parse leaves it at 0.
    /// </summary>
    public int status;

    #region 数据解析类
    private static Dictionary<int, List<SignAccumulativeAwardCofing>> Dictionary;
    /// <summary>
    /// Static and never reset. Parse sets it only while it is 0, so after a second Parse it still
    /// holds the month from the first run, unless that month was 0.
    /// </summary>
    private static int defaultMonth;

    public static readonly string urlKey = "SignAccumulativeAwardCofing";

    public static void Parse(XmlNode node)
    {
        SignAccumulativeAwardCofing.Dictionary = new Dictionary<int, List<SignAccumulativeAwardCofing>>();

        if (node != null)
        {
            // Each {type,number} pair becomes one award: "{1,100}{2,5}" yields type 1 with number
            // 100 and type 2 with number 5.
            Regex regex = new Regex(@"{(\d+),(\d+)}", RegexOptions.IgnoreCase);
            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    SignAccumulativeAwardCofing config = new SignAccumulativeAwardCofing();
                    config.Id = int.Parse(element.GetAttribute("award_id"));
                    config.Month = int.Parse(element.GetAttribute("month"));
                    config.SignDays = int.Parse(element.GetAttribute("sign_num"));
                    config.Name = element.GetAttribute("name");
                    config.Desc = element.GetAttribute("desc");

                    // Takes the first row's month: rows for months 5, 5 and 6 give defaultMonth 5.
                    // A row with month 0 leaves it free for the next row to set.
                    if (defaultMonth == 0)
                    {
                        defaultMonth = config.Month;
                    }

                    config.awardList = new List<SinginAwardVo>();
                    string awardStr = element.GetAttribute("award");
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

                    // Rows with the same month share one list, so repeated award_id values are
                    // kept, not rejected.
                    if (SignAccumulativeAwardCofing.Dictionary.ContainsKey(config.Month))
                    {
                        SignAccumulativeAwardCofing.Dictionary[config.Month].Add(config);
                    }
                    else
                    {
                        List<SignAccumulativeAwardCofing> list = new List<SignAccumulativeAwardCofing>();
                        list.Add(config);
                        SignAccumulativeAwardCofing.Dictionary.Add(config.Month, list);
                    }
                }
            }
        }
    }

    public static List<SignAccumulativeAwardCofing> Get(int month)
    {
        if (SignAccumulativeAwardCofing.Dictionary == null)
        {
            return null;
        }

        // Example: with months 5 and 6 parsed and defaultMonth 5, Get(7) returns month 5's list.
        // The returned list is the stored one, so changes to it persist.
        if (SignAccumulativeAwardCofing.Dictionary.ContainsKey(month))
        {
            return SignAccumulativeAwardCofing.Dictionary[month];
        }

        if (SignAccumulativeAwardCofing.Dictionary.ContainsKey(SignAccumulativeAwardCofing.defaultMonth))
        {
            return SignAccumulativeAwardCofing.Dictionary[SignAccumulativeAwardCofing.defaultMonth];
        }
        return null;
    }
    #endregion
}
