// Part of the stand-in for the game's account/social server: the game's config tables it prices with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace GameServer
{
    public class Award
    {
        public int Type;    // 1 bean, 2 sweet (SinginAwardVo)
        public int Num;
    }

    public class GoodsItem
    {
        public int Id;
        public string Name;
        public int Type;    // 1 role, 2 bomb, 3 role effect, 4 bomb effect
        public int ExpireDays;
        public int StartTime;
        public int EndTime;
        public int CostType;    // 2 sweet, else bean
        public int CostNum;
        public int NeedStar;    // condition {1,N}
    }

    public class SignDay
    {
        public int Day;
        public int Month;
        public int CostType;
        public List<Award> Awards = new List<Award>();
    }

    public class SignChest
    {
        public int Id;
        public int Month;
        public int SignDays;
        public List<Award> Awards = new List<Award>();
    }

    public class LevelRow
    {
        public int Id;
        public int Stars;
        public int WinRank;
        public int LostRank;
    }

    /// <summary>
    /// Reads GoodsConfig.xml, SignConfig.xml, SignAccumulativeAwardCofing.xml and LevelConfig.xml by
    /// the attribute names the game's parsers use. A file is read again when it changes, so the
    /// tables may be written while the server runs; a missing file gives an empty table.
    /// </summary>
    public class GameData
    {
        public string Dir;
        public Dictionary<int, GoodsItem> Goods = new Dictionary<int, GoodsItem>();
        public Dictionary<int, List<SignDay>> SignMonths = new Dictionary<int, List<SignDay>>();
        public Dictionary<int, List<SignChest>> ChestMonths = new Dictionary<int, List<SignChest>>();
        public List<LevelRow> Levels = new List<LevelRow>();
        int firstSignMonth;
        int firstChestMonth;
        Dictionary<string, DateTime> stamps = new Dictionary<string, DateTime>();
        static readonly Regex pairRegex = new Regex(@"{(\d+),(\d+)}");

        public GameData(string dir)
        {
            Dir = dir;
            Refresh();
        }

        /// <summary>The given folder, else the nearest Resources/config above the program or the current folder.</summary>
        public static string FindConfigDir(string given)
        {
            if (!string.IsNullOrEmpty(given))
            {
                return Path.GetFullPath(given);
            }
            foreach (string start in new string[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                DirectoryInfo d = new DirectoryInfo(start);
                while (d != null)
                {
                    if (File.Exists(Path.Combine(d.FullName, "GameServer.csproj")))
                    {
                        return Path.GetFullPath(Path.Combine(d.FullName, "..", "..", "Resources", "config"));
                    }
                    string candidate = Path.Combine(d.FullName, "Resources", "config");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                    d = d.Parent;
                }
            }
            return Path.Combine(Environment.CurrentDirectory, "Resources", "config");
        }

        public void Refresh()
        {
            XmlElement root;
            if (Changed("GoodsConfig", out root))
            {
                Goods = new Dictionary<int, GoodsItem>();
                foreach (XmlElement e in Rows(root))
                {
                    GoodsItem g = new GoodsItem();
                    g.Id = Int(e, "goods_id");
                    g.Name = e.GetAttribute("name");
                    g.Type = Int(e, "type");
                    g.ExpireDays = Int(e, "expire_time");
                    g.StartTime = Int(e, "start_time");
                    g.EndTime = Int(e, "end_time");
                    g.CostType = Int(e, "cost_type");
                    g.CostNum = Int(e, "cost_num");
                    foreach (Award a in Pairs(e.GetAttribute("condition")))
                    {
                        if (a.Type == 1)
                        {
                            g.NeedStar = a.Num;
                        }
                    }
                    Goods[g.Id] = g;
                }
            }
            if (Changed("SignConfig", out root))
            {
                SignMonths = ByMonth(root, e => new SignDay()
                {
                    Day = Int(e, "day"),
                    Month = Int(e, "month"),
                    CostType = Int(e, "cost_type"),
                    Awards = Pairs(e.GetAttribute("award"))
                }, s => s.Month, out firstSignMonth);
            }
            if (Changed("SignAccumulativeAwardCofing", out root))
            {
                ChestMonths = ByMonth(root, e => new SignChest()
                {
                    Id = Int(e, "award_id"),
                    Month = Int(e, "month"),
                    SignDays = Int(e, "sign_num"),
                    Awards = Pairs(e.GetAttribute("award"))
                }, c => c.Month, out firstChestMonth);
            }
            if (Changed("LevelConfig", out root))
            {
                Levels = new List<LevelRow>();
                foreach (XmlElement e in Rows(root))
                {
                    LevelRow l = new LevelRow();
                    l.Id = Int(e, "Id");
                    l.Stars = Int(e, "Stars");
                    l.WinRank = Int(e, "WinRank");
                    l.LostRank = Int(e, "LostRank");
                    Levels.Add(l);
                }
            }
        }

        /// <summary>The month's sign-in days, falling back to the first month in the file as the client does.</summary>
        public List<SignDay> SignMonth(int month)
        {
            return MonthOrFirst(SignMonths, month, firstSignMonth);
        }

        public List<SignChest> ChestMonth(int month)
        {
            return MonthOrFirst(ChestMonths, month, firstChestMonth);
        }

        static List<T> MonthOrFirst<T>(Dictionary<int, List<T>> months, int month, int first)
        {
            if (months.ContainsKey(month))
            {
                return months[month];
            }
            return months.ContainsKey(first) ? months[first] : new List<T>();
        }

        /// <summary>The rows grouped by month, in file order; first is the first row's month (0 for none).</summary>
        static Dictionary<int, List<T>> ByMonth<T>(XmlElement root, Func<XmlElement, T> read, Func<T, int> monthOf, out int first)
        {
            Dictionary<int, List<T>> months = new Dictionary<int, List<T>>();
            first = 0;
            foreach (XmlElement e in Rows(root))
            {
                T row = read(e);
                int month = monthOf(row);
                if (first == 0)
                {
                    first = month;
                }
                if (!months.ContainsKey(month))
                {
                    months[month] = new List<T>();
                }
                months[month].Add(row);
            }
            return months;
        }

        /// <summary>The tier row a star total falls in, as MathUtil.GetLevel walks it; null without a LevelConfig.</summary>
        public LevelRow LevelOf(int totalStar)
        {
            LevelRow cur = null;
            int star = totalStar;
            foreach (LevelRow l in Levels)
            {
                cur = l;
                if (star > l.Stars)
                {
                    star -= l.Stars;
                }
                else
                {
                    break;
                }
            }
            return cur;
        }

        bool Changed(string name, out XmlElement root)
        {
            root = null;
            string path = Path.Combine(Dir ?? string.Empty, name + ".xml");
            DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            DateTime old;
            if (stamps.TryGetValue(name, out old) && old == stamp)
            {
                return false;
            }
            stamps[name] = stamp;
            if (stamp == DateTime.MinValue)
            {
                return true;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                root = doc.DocumentElement;
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer: cannot read " + path + ": " + e.Message);
            }
            return true;
        }

        static IEnumerable<XmlElement> Rows(XmlElement root)
        {
            if (root == null)
            {
                yield break;
            }
            foreach (XmlNode n in root.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e != null)
                {
                    yield return e;
                }
            }
        }

        static int Int(XmlElement e, string attr)
        {
            int v;
            return int.TryParse(e.GetAttribute(attr), out v) ? v : 0;
        }

        static List<Award> Pairs(string text)
        {
            List<Award> list = new List<Award>();
            foreach (Match m in pairRegex.Matches(text ?? string.Empty))
            {
                list.Add(new Award() { Type = int.Parse(m.Groups[1].Value), Num = int.Parse(m.Groups[2].Value) });
            }
            return list;
        }
    }
}
