/*
 * Loads goods rows from an XML node into a static table keyed by goods_id. It then answers
 * lookups, gives a sorted list, and checks each item's active time window and whether the item is
 * the one currently in use. Parse must run before Get, GetList or IsUsing's lookups, and it builds
 * a fresh table on each call. GetList copies that table into a list once and sorts it by type,
 * then by Sort. Each row's condition attribute is scanned for {a,b} pairs, which become
 * GoodsConditionVo entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

public class GoodsConfig
{
    public int Id;
    public string Name;
    /// <summary>
    /// Chooses which LocalDataMgr id IsUsing compares against, and is the first sort key in
    /// Comparison.
    /// </summary>
    public int type;
    public int value;
    public bool IsShow;
    public string Icon;
    public int Sort;
    public int ExpireTime;
    public int ActiveStartTime;
    public int ActiveEndTime;
    public int GetType;
    public int CostType;
    public int CostNum;
    public string Desc;
    public List<GoodsConditionVo> conditionList;

    /// <summary>
    /// status and endTime are not read from XML; Parse leaves them at 0 and Reset puts them back to
    /// 0.
    /// </summary>
    public int status;
    public int endTime;

    #region 数据解析类
    private static Dictionary<int, GoodsConfig> Dictionary;
    /// <summary>
    /// Sorted copy built lazily by GetList; Parse does not clear it, so it keeps whatever
    /// Dictionary held when it was first built.
    /// </summary>
    private static List<GoodsConfig> dataList;
    public static readonly string urlKey = "GoodsConfig";
    #endregion

    public GoodsConfig()
    {
    }

    public void Reset()
    {
        this.status = 0;
        this.endTime = 0;
    }

    static public void Parse(XmlNode node)
    {
        // A new table replaces the old one on each call; if a row throws, the rows read before it
        // stay in the new table.
        GoodsConfig.Dictionary = new Dictionary<int, GoodsConfig>();

        if (node != null)
        {
            // Matches a literal brace pair holding two digit runs: condition "{1,5}{2,10}" yields
            // Key 1/Value 5 and Key 2/Value 10, and text without such a pair leaves conditionList
            // empty.
            Regex regex = new Regex(@"{(\d+),(\d+)}", RegexOptions.IgnoreCase);

            XmlNodeList nodeList = node.SelectNodes("*");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement element in nodeList)
                {
                    GoodsConfig config = new GoodsConfig();
                    // Numeric attributes go through int.Parse, so a missing attribute
                    // (GetAttribute gives an empty string) or non-numeric text throws
                    // FormatException and stops the parse.
                    config.Id = int.Parse(element.GetAttribute("goods_id"));
                    config.Name = element.GetAttribute("name");
                    config.type = int.Parse(element.GetAttribute("type"));
                    config.value = int.Parse(element.GetAttribute("value"));
                    // Only the value 1 counts as shown; 0, 2 or any other integer gives false.
                    config.IsShow = int.Parse(element.GetAttribute("is_show")) == 1;
                    config.Icon = element.GetAttribute("icon");
                    config.Sort = int.Parse(element.GetAttribute("sort"));
                    config.ExpireTime = int.Parse(element.GetAttribute("expire_time"));
                    config.ActiveStartTime = int.Parse(element.GetAttribute("start_time"));
                    config.ActiveEndTime = int.Parse(element.GetAttribute("end_time"));
                    config.GetType = int.Parse(element.GetAttribute("get_type"));
                    config.CostType = int.Parse(element.GetAttribute("cost_type"));
                    config.CostNum = int.Parse(element.GetAttribute("cost_num"));
                    config.Desc = element.GetAttribute("desc");
                    config.conditionList = new List<GoodsConditionVo>();
                    string conditionStr = element.GetAttribute("condition");
                    if (regex.IsMatch(conditionStr))
                    {
                        MatchCollection collection = regex.Matches(conditionStr);
                        foreach (Match match in collection)
                        {
                            GoodsConditionVo vo = new GoodsConditionVo();
                            vo.Key = int.Parse(match.Groups[1].Value);
                            vo.Value = int.Parse(match.Groups[2].Value);
                            config.conditionList.Add(vo);
                        }
                    }

                    // Add throws on a repeated goods_id, so ids must be unique.
                    GoodsConfig.Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public bool IsActived()
    {
        // The window applies only when both bounds are positive; otherwise the item counts as
        // always active. Bounds are inclusive: with start 100 and end 200, a timestamp of 200
        // still returns true.
        if (this.ActiveStartTime > 0 && this.ActiveEndTime > 0)
        {
            int now = MathUtil.GetTimeStamp();
            return now >= this.ActiveStartTime && now <= this.ActiveEndTime;
        }
        return true;
    }

    public bool IsUsing()
    {
        // Types 2, 3 and 4 pick the bomb, role effect and bomb effect ids; every other type, 1
        // included, falls back to the role id.
        int id = LocalDataMgr.RoleID;
        if (type == 2)
        {
            id = LocalDataMgr.BombId;
        }
        else if (type == 3)
        {
            id = LocalDataMgr.RoleEffectId;
        }
        else if (type == 4)
        {
            id = LocalDataMgr.BombEffectId;
        }
        return id == this.Id;
    }

    static public GoodsConfig Get(int id)
    {
        GoodsConfig config;
        // Returns null both before Parse has run and for an unknown id.
        if (GoodsConfig.Dictionary != null && GoodsConfig.Dictionary.TryGetValue(id, out config))
        {
            return config;
        }
        return null;
    }

    static public Dictionary<int, GoodsConfig> Get()
    {
        // Hands out the live table, or null before Parse.
        return GoodsConfig.Dictionary;
    }

    static public List<GoodsConfig> GetList()
    {
        // Requires Parse to have run, because the loop reads Dictionary.Values without a null
        // check.
        if (GoodsConfig.dataList == null)
        {
            GoodsConfig.dataList = new List<GoodsConfig>();
            foreach (GoodsConfig config in GoodsConfig.Dictionary.Values)
            {
                GoodsConfig.dataList.Add(config);
            }
            GoodsConfig.dataList.Sort(Comparison);
        }
        return GoodsConfig.dataList;
    }

    static int Comparison(GoodsConfig a, GoodsConfig b)
    {
        // Orders by type ascending, then Sort ascending: (type 1, Sort 9) comes before (type 2,
        // Sort 1). Equal pairs return 0, and List.Sort is unstable, so their relative order is not
        // fixed.
        if (a.type > b.type)
        {
            return 1;
        }
        else if (a.type < b.type)
        {
            return -1;
        }
        else if (a.Sort > b.Sort)
        {
            return 1;
        }
        else if (a.Sort < b.Sort)
        {
            return -1;
        }
        return 0;
    }
}
