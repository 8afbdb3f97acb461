// Part of the stand-in for the game's account/social server: the monthly sign-in and its chests.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Days and awards come from SignConfig.xml, chests from SignAccumulativeAwardCofing.xml (the
    /// current month's rows, else the first month in the file, as the client picks them). A past
    /// day costs Store.SignBase + days back x Store.SignMultiple, in the day's cost_type (2 sweet,
    /// else bean): the price SignPanel shows from base and multiple.
    /// </summary>
    public class SignApi
    {
        Server server;
        Store store;

        public SignApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("social/get_sign_info", GetSignInfo);
            server.Route("social/sign_for_month", SignForMonth);
            server.Route("social/get_sign_accumulative_award", GetAccumulativeAward);
        }

        SortedSet<int> Signed(Account a)
        {
            int key = Store.MonthKey(store.Now);
            if (!a.Signed.ContainsKey(key))
            {
                a.Signed[key] = new SortedSet<int>();
            }
            return a.Signed[key];
        }

        SortedSet<int> Chests(Account a)
        {
            int key = Store.MonthKey(store.Now);
            if (!a.Chests.ContainsKey(key))
            {
                a.Chests[key] = new SortedSet<int>();
            }
            return a.Chests[key];
        }

        /// <summary>Signed days in a row ending today (or yesterday while today is not signed yet).</summary>
        int Continued(SortedSet<int> days)
        {
            int day = store.Now.Day;
            if (!days.Contains(day))
            {
                day--;
            }
            int n = 0;
            while (day > 0 && days.Contains(day))
            {
                n++;
                day--;
            }
            return n;
        }

        JsonData GetSignInfo(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            SortedSet<int> days = Signed(a);
            JsonData dayList = Reply.Array();
            foreach (int day in days)
            {
                JsonData row = new JsonData();
                row["day"] = day;
                dayList.Add(row);
            }
            JsonData chestList = Reply.Array();
            foreach (int pos in Chests(a))
            {
                JsonData row = new JsonData();
                row["award_id"] = pos;
                chestList.Add(row);
            }
            JsonData d = Reply.Ok();
            d["sign_num"] = days.Count;
            d["base"] = store.SignBase;
            d["multiple"] = store.SignMultiple;
            d["continue_sign_num"] = Continued(days);
            d["sign_day_list"] = dayList;
            d["award_id_list"] = chestList;
            return d;
        }

        JsonData SignForMonth(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            int day;
            DateTime now = store.Now;
            if (!req.TryInt("day", out day))
            {
                return Reply.Fail(Codes.BadField);
            }
            if (day < 1 || day > now.Day)
            {
                return Reply.Fail(Codes.DayOutOfRange);
            }
            SortedSet<int> days = Signed(a);
            if (days.Contains(day))
            {
                return Reply.Fail(Codes.DaySigned);
            }
            SignDay conf = server.Data.SignMonth(now.Month).FirstOrDefault(s => s.Day == day);
            int cost = 0;
            if (day < now.Day)
            {
                cost = store.SignBase + (now.Day - day) * store.SignMultiple;
                int costType = conf != null && conf.CostType == 2 ? 2 : 1;
                if (costType == 2 ? a.Sweet < cost : a.Bean < cost)
                {
                    return Reply.Fail(costType == 2 ? Codes.NotEnoughSweet : Codes.NotEnoughBean);
                }
                store.Give(a, costType, -cost);
            }
            days.Add(day);
            if (conf != null)
            {
                foreach (Award w in conf.Awards)
                {
                    store.Give(a, w.Type, w.Num);
                }
            }
            JsonData d = Reply.Ok();
            d["sign_num"] = days.Count;
            d["continue_sign_num"] = Continued(days);
            d["day"] = day;
            d["cost"] = cost;
            d["bean"] = a.Bean;
            d["sweet"] = a.Sweet;
            return d;
        }

        /// <summary>award_id is the chest row's id; the reply's list gives the 1-based position in the month's rows.</summary>
        JsonData GetAccumulativeAward(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            int id = req.Int("award_id", 0);
            List<SignChest> chests = server.Data.ChestMonth(store.Now.Month);
            int pos = chests.FindIndex(c => c.Id == id) + 1;
            if (pos == 0)
            {
                return Reply.Fail(Codes.ChestUnknown);
            }
            SignChest chest = chests[pos - 1];
            if (Signed(a).Count < chest.SignDays)
            {
                return Reply.Fail(Codes.ChestLocked);
            }
            if (Chests(a).Contains(pos))
            {
                return Reply.Fail(Codes.ChestClaimed);
            }
            Chests(a).Add(pos);
            foreach (Award w in chest.Awards)
            {
                store.Give(a, w.Type, w.Num);
            }
            JsonData d = Reply.Ok();
            d["award_id"] = id;
            d["bean"] = a.Bean;
            d["sweet"] = a.Sweet;
            return d;
        }
    }
}
