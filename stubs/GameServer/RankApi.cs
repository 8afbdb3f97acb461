// Part of the stand-in for the game's account/social server: the leaderboards, in the keys/values form the rank pages read.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Each list answers keys (exactly the names the page's KeyNames enum holds) and values (one row
    /// per player, in key order), at most 50 rows. value is the period's count, sum the all-time one;
    /// a player shows once the list's number is above 0 (the star list shows everyone).
    /// </summary>
    public class RankApi
    {
        Store store;
        const int MaxRows = 50;
        static readonly string[] baseKeys = { "rank", "uid", "username", "sex", "head", "head_image", "head_image_version" };

        public RankApi(Server server)
        {
            store = server.Store;
            server.Route("social/get_star_top", StarTop);
            server.Route("social/get_kill_day_top", req => Top(req, a => Kills(a, Day()), a => Kills(a, DateTime.MinValue), false));
            server.Route("social/get_kill_week_top", req => Top(req, a => Kills(a, Week()), a => Kills(a, DateTime.MinValue), false));
            server.Route("social/get_kill_sum_top", req => Top(req, a => Kills(a, DateTime.MinValue), a => Kills(a, DateTime.MinValue), true));
            server.Route("social/get_fans_sum_top", req => Top(req, a => Fans(a, Week()), a => Fans(a, DateTime.MinValue), true));
            server.Route("social/get_like_week_top", req => Top(req, a => LikesOf(a, Week()), a => LikesOf(a, DateTime.MinValue), false));
            server.Route("social/get_mvp_sum_top", req => Top(req, a => Mvps(a, Week()), a => Mvps(a, DateTime.MinValue), true));
        }

        DateTime Day()
        {
            return store.Now.Date;
        }

        DateTime Week()
        {
            return Store.WeekStart(store.Now);
        }

        int Kills(Account a, DateTime since)
        {
            return a.Battles.Where(b => b.Time >= since).Sum(b => b.KillNum);
        }

        int Mvps(Account a, DateTime since)
        {
            return a.Battles.Count(b => b.Time >= since && b.Rank == 1);
        }

        int Fans(Account a, DateTime since)
        {
            return store.Follows.Count(f => f.To == a.Uid && f.Time >= since);
        }

        int LikesOf(Account a, DateTime since)
        {
            return store.Likes.Count(l => l.To == a.Uid && l.Time >= since);
        }

        static JsonData Keys(params string[] extra)
        {
            JsonData keys = Reply.Array();
            foreach (string k in baseKeys.Concat(extra))
            {
                keys.Add(k);
            }
            return keys;
        }

        static JsonData BaseRow(int rank, Account a)
        {
            JsonData row = Reply.Array();
            row.Add(rank);
            row.Add(a.Uid);
            row.Add(a.Username);
            row.Add(a.Sex);
            row.Add(a.Head);
            row.Add(a.HeadImage);
            row.Add(0);
            return row;
        }

        JsonData StarTop(Request req)
        {
            JsonData values = Reply.Array();
            int rank = 0;
            foreach (Account a in store.Accounts.Values.OrderByDescending(a => a.Star).ThenBy(a => a.Created).Take(MaxRows))
            {
                JsonData row = BaseRow(++rank, a);
                row.Add(a.Star);
                values.Add(row);
            }
            JsonData d = Reply.Ok();
            d["keys"] = Keys("star");
            d["values"] = values;
            return d;
        }

        /// <summary>Ordered by sum when bySum, else by value (ties by the other one).</summary>
        JsonData Top(Request req, Func<Account, int> value, Func<Account, int> sum, bool bySum)
        {
            var rows = store.Accounts.Values.Select(a => new { Account = a, Value = value(a), Sum = sum(a) })
                .Where(r => (bySum ? r.Sum : r.Value) > 0)
                .OrderByDescending(r => bySum ? r.Sum : r.Value).ThenByDescending(r => bySum ? r.Value : r.Sum)
                .ThenBy(r => r.Account.Created)
                .Take(MaxRows);
            JsonData values = Reply.Array();
            int rank = 0;
            foreach (var r in rows)
            {
                JsonData row = BaseRow(++rank, r.Account);
                row.Add(r.Value);
                row.Add(r.Sum);
                values.Add(row);
            }
            JsonData d = Reply.Ok();
            d["keys"] = Keys("value", "sum");
            d["values"] = values;
            return d;
        }
    }
}
