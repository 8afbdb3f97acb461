// Part of the stand-in for the game's account/social server: profiles, likes, follows, blacklist and notices.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class SocialApi
    {
        Server server;
        Store store;

        public SocialApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("social/get_homepage_info_by_uid", HomepageByUid);
            server.Route("social/get_homepage_info_by_username", HomepageByUsername);
            server.Route("social/change_intro", ChangeIntro);
            server.Route("social/get_like_list_for_all", req => LikeList(req, false));
            server.Route("social/get_like_list_for_week", req => LikeList(req, true));
            server.Route("social/like_day_free_times", LikeDayFreeTimes);
            server.Route("social/like_add", LikeAdd);
            server.Route("social/follow_add", FollowAdd);
            server.Route("social/follow_del", FollowDel);
            server.Route("social/follow_change_remark", FollowChangeRemark);
            server.Route("social/get_all_follow_remark", GetAllFollowRemark);
            server.Route("social/follow_fans_enemy_num", FollowFansEnemyNum);
            server.Route("social/get_follow_list", GetFollowList);
            server.Route("social/get_fans_list", GetFansList);
            server.Route("social/get_enemy_list", GetEnemyList);
            server.Route("social/blacklist_add", BlacklistAdd);
            server.Route("social/blacklist_del", BlacklistDel);
            server.Route("social/get_blacklist", GetBlacklist);
            server.Route("social/get_subscribe_status", req => Subscribe(req, 0));
            server.Route("social/add_subscribe", req => Subscribe(req, 1));
            server.Route("social/del_subscribe", req => Subscribe(req, -1));
            server.Route("social/get_notify_list", GetNotifyList);
            server.Route("social/read_notify_list", ReadNotifyList);
        }

        #region profile
        JsonData Homepage(Account me, Account a)
        {
            JsonData d = Reply.Ok();
            d["fid"] = a.Uid;
            d["username"] = a.Username;
            d["head"] = a.Head;
            d["head_image"] = a.HeadImage;
            d["ppid"] = a.Ppid;
            d["sex"] = a.Sex;
            d["age"] = a.Age;
            d["star"] = a.Star;
            d["intro"] = a.Intro;
            d["intro_voice"] = 0;
            d["intro_voice_play_num"] = 0;
            d["intro_voice_version"] = 0;
            d["follow_num"] = store.FollowCount(a.Uid);
            d["fans_num"] = store.FansCount(a.Uid);
            d["like_num"] = store.LikeCount(a.Uid);
            d["relation"] = me != null ? store.Relation(me.Uid, a.Uid) : 0;
            return d;
        }

        JsonData HomepageByUid(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindTarget(req);
            return a == null ? Reply.Fail(Codes.NoTarget) : Homepage(me, a);
        }

        /// <summary>An exact name; a number that is no name is tried as a PaoPao number (the search box offers both).</summary>
        JsonData HomepageByUsername(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            string name = req.Str("fusername");
            Account a = store.FindByName(name);
            int ppid;
            if (a == null && int.TryParse(name, out ppid))
            {
                a = store.FindByPpid(ppid);
            }
            return a == null ? Reply.Fail(Codes.NoTarget) : Homepage(me, a);
        }

        JsonData ChangeIntro(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            a.Intro = req.Str("intro");
            return Reply.Ok();
        }
        #endregion

        #region likes
        /// <summary>Who liked fid (all time or this week), one row per liker with their count, 20 a page.</summary>
        JsonData LikeList(Request req, bool week)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            int page = Math.Max(1, req.Int("page", 1));
            DateTime since = week ? Store.WeekStart(store.Now) : DateTime.MinValue;
            List<Like> likes = store.Likes.Where(l => l.To == a.Uid && l.Time >= since).ToList();
            var rows = likes.GroupBy(l => l.From)
                .Select(g => new { Uid = g.Key, Num = g.Count(), Last = g.Max(l => l.Time) })
                .OrderByDescending(r => r.Num).ThenByDescending(r => r.Last)
                .Skip((page - 1) * 20).Take(20).ToList();
            JsonData list = Reply.Array();
            foreach (var r in rows)
            {
                Account liker = store.FindAccount(r.Uid);
                if (liker == null)
                {
                    continue;
                }
                JsonData row = new JsonData();
                row["uid"] = liker.Uid;
                row["head"] = liker.Head;
                row["head_image"] = liker.HeadImage;
                row["username"] = liker.Username;
                row["like_num"] = r.Num;
                list.Add(row);
            }
            JsonData d = Reply.Ok();
            d["like_num"] = likes.Count;
            d["page"] = page;
            d["user_num"] = list.Count;
            d["likes"] = list;
            return d;
        }

        int FreeLikesLeft(Account me)
        {
            DateTime today = store.Now.Date;
            int used = store.Likes.Count(l => l.From == me.Uid && !l.Paid && l.Time.Date == today);
            return Math.Max(0, store.FreeLikesPerDay - used);
        }

        JsonData LikeDayFreeTimes(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData d = Reply.Ok();
            d["free_num"] = FreeLikesLeft(me);
            return d;
        }

        /// <summary>type 1 spends one of the day's free likes, type 2 costs PaidLikeBean bean.</summary>
        JsonData LikeAdd(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindAccount(req.Str("fid"));
            int type = req.Int("type", 1);
            JsonData d;
            if (me == null || a == null)
            {
                d = Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
            }
            else if (me == a)
            {
                d = Reply.Fail(Codes.SelfTarget);
            }
            else if (type == 1 && FreeLikesLeft(me) <= 0)
            {
                d = Reply.Fail(Codes.NoFreeLike);
            }
            else if (type != 1 && me.Bean < store.PaidLikeBean)
            {
                d = Reply.Fail(Codes.NotEnoughBean);
            }
            else
            {
                if (type != 1)
                {
                    me.Bean -= store.PaidLikeBean;
                }
                store.Likes.Add(new Like() { From = me.Uid, To = a.Uid, Time = store.Now, Paid = type != 1 });
                d = Reply.Ok();
                d["like_num"] = store.LikeCount(a.Uid);
            }
            d["free_num"] = me != null ? FreeLikesLeft(me) : 0;
            return d;
        }
        #endregion

        #region follows
        JsonData FollowAdd(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindAccount(req.Str("fid"));
            JsonData d;
            if (me == null || a == null)
            {
                d = Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
            }
            else if (me == a)
            {
                d = Reply.Fail(Codes.SelfFollow);
            }
            else if (store.IsBlocked(a.Uid, me.Uid) || store.IsBlocked(me.Uid, a.Uid))
            {
                d = Reply.Fail(Codes.Blocked);
            }
            else
            {
                if (!store.IsFollowing(me.Uid, a.Uid))
                {
                    store.Follows.Add(new Follow() { From = me.Uid, To = a.Uid, Time = store.Now });
                }
                d = Reply.Ok();
            }
            d["relation"] = me != null && a != null ? store.Relation(me.Uid, a.Uid) : 0;
            return d;
        }

        JsonData FollowDel(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindAccount(req.Str("fid"));
            if (me == null || a == null)
            {
                JsonData fail = Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
                fail["relation"] = 0;
                return fail;
            }
            store.Follows.RemoveAll(f => f.From == me.Uid && f.To == a.Uid);
            JsonData d = Reply.Ok();
            d["relation"] = store.Relation(me.Uid, a.Uid);
            return d;
        }

        JsonData FollowChangeRemark(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Follow f = store.GetFollow(me.Uid, req.Str("fid"));
            if (f == null)
            {
                return Reply.Fail(Codes.NotFollowing);
            }
            f.Remark = req.Str("remark");
            JsonData d = Reply.Ok();
            d["fid"] = f.To;
            d["remark"] = f.Remark;
            return d;
        }

        /// <summary>keys/values form: keys ["uid","remark"], one row per followed player with a remark.</summary>
        JsonData GetAllFollowRemark(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData keys = Reply.Array();
            keys.Add("uid");
            keys.Add("remark");
            JsonData values = Reply.Array();
            foreach (Follow f in store.Follows.Where(f => f.From == me.Uid && f.Remark.Length > 0))
            {
                JsonData row = Reply.Array();
                row.Add(f.To);
                row.Add(f.Remark);
                values.Add(row);
            }
            JsonData d = Reply.Ok();
            d["keys"] = keys;
            d["values"] = values;
            return d;
        }

        JsonData FollowFansEnemyNum(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            JsonData d = Reply.Ok();
            d["follow_num"] = store.FollowCount(a.Uid);
            d["fans_num"] = store.FansCount(a.Uid);
            d["enemy_num"] = store.Enemies.Count(e => e.Victim == a.Uid && store.FindAccount(e.Killer) != null);
            d["blacklist_num"] = store.Blocks.Count(b => b.Owner == a.Uid);
            return d;
        }

        /// <summary>Orders by a sort code: name, star (level) or status; anything else keeps the given order.</summary>
        IEnumerable<Account> Sorted(IEnumerable<Account> list, string sort, string[] nameCodes, string[] starCodes, string[] statusCodes)
        {
            if (nameCodes.Contains(sort))
            {
                return list.OrderBy(a => a.Username, StringComparer.Ordinal);
            }
            if (starCodes.Contains(sort))
            {
                return list.OrderByDescending(a => a.Star).ThenBy(a => a.Username, StringComparer.Ordinal);
            }
            if (statusCodes.Contains(sort))
            {
                return list.OrderBy(a => StatusOrder(store.Status(a))).ThenBy(a => a.Username, StringComparer.Ordinal);
            }
            return list;
        }

        static int StatusOrder(int status)
        {
            return status == 1 ? 0 : (status == 0 ? 2 : 1);
        }

        JsonData UserRow(Account me, Account a)
        {
            JsonData row = new JsonData();
            row["fid"] = a.Uid;
            row["head"] = a.Head;
            row["head_image"] = a.HeadImage;
            row["sex"] = a.Sex;
            row["username"] = a.Username;
            row["relation"] = store.Relation(me.Uid, a.Uid);
            row["star"] = a.Star;
            return row;
        }

        /// <summary>sort_type 1 name, 2 level, 3 state (or the old overload's "time"/"star"/"status"); is_both 1 keeps mutual follows only.</summary>
        JsonData GetFollowList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            bool both = req.Bool("is_both");
            IEnumerable<Account> list = store.Follows.Where(f => f.From == me.Uid)
                .OrderByDescending(f => f.Time)
                .Select(f => store.FindAccount(f.To))
                .Where(a => a != null && (!both || store.IsFollowing(a.Uid, me.Uid)));
            list = Sorted(list, req.Str("sort_type"), new[] { "1", "name" }, new[] { "2", "star" }, new[] { "3", "status" });
            return Reply.Page(req, list.ToList(), store.PageSize, a =>
            {
                JsonData row = UserRow(me, a);
                row["status"] = store.Status(a);
                return row;
            });
        }

        /// <summary>sort_type 1 name, 2 level, 5 state; relation is the caller's toward the fan (0 or 3).</summary>
        JsonData GetFansList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            IEnumerable<Account> list = store.Follows.Where(f => f.To == me.Uid)
                .OrderByDescending(f => f.Time)
                .Select(f => store.FindAccount(f.From))
                .Where(a => a != null);
            list = Sorted(list, req.Str("sort_type"), new[] { "1" }, new[] { "2" }, new[] { "5" });
            return Reply.Page(req, list.ToList(), store.PageSize, a =>
            {
                JsonData row = UserRow(me, a);
                row["follow_num"] = store.FollowCount(a.Uid);
                row["fans_num"] = store.FansCount(a.Uid);
                return row;
            });
        }

        /// <summary>Players who trapped the caller (Store.Enemies; the battle report names no killer, so it stays empty).</summary>
        JsonData GetEnemyList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Dictionary<string, int> kills = store.Enemies.Where(e => e.Victim == me.Uid && store.FindAccount(e.Killer) != null)
                .GroupBy(e => e.Killer).ToDictionary(g => g.Key, g => g.Sum(e => e.KillNum));
            IEnumerable<Account> list = kills.OrderByDescending(kv => kv.Value).Select(kv => store.FindAccount(kv.Key));
            list = Sorted(list, req.Str("sort_type"), new[] { "1" }, new[] { "4" }, new[] { "3" });
            return Reply.Page(req, list.ToList(), store.PageSize, a =>
            {
                JsonData row = UserRow(me, a);
                row["kill_num"] = kills[a.Uid];
                row["status"] = store.Status(a);
                return row;
            });
        }
        #endregion

        #region blacklist and subscriptions
        /// <summary>Blocking also ends the follows both ways.</summary>
        JsonData BlacklistAdd(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindAccount(req.Str("fid"));
            if (me == null || a == null)
            {
                return Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
            }
            if (me == a)
            {
                return Reply.Fail(Codes.SelfTarget);
            }
            if (!store.IsBlocked(me.Uid, a.Uid))
            {
                store.Blocks.Add(new Block() { Owner = me.Uid, Target = a.Uid, Time = store.Now });
            }
            store.Follows.RemoveAll(f => (f.From == me.Uid && f.To == a.Uid) || (f.From == a.Uid && f.To == me.Uid));
            return Reply.Ok();
        }

        JsonData BlacklistDel(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            string fid = req.Str("fid");
            store.Blocks.RemoveAll(b => b.Owner == me.Uid && b.Target == fid);
            return Reply.Ok();
        }

        JsonData GetBlacklist(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            List<Block> list = store.Blocks.Where(b => b.Owner == me.Uid && store.FindAccount(b.Target) != null)
                .OrderByDescending(b => b.Time).ToList();
            return Reply.Page(req, list, store.PageSize, b =>
            {
                Account a = store.FindAccount(b.Target);
                JsonData row = new JsonData();
                row["uid"] = a.Uid;
                row["head"] = a.Head;
                row["head_image"] = a.HeadImage;
                row["sex"] = a.Sex;
                row["username"] = a.Username;
                row["time"] = Store.UnixTime(b.Time);
                return row;
            });
        }

        /// <summary>change 1 subscribes, -1 unsubscribes, 0 only asks; status 1 subscribed, 0 not.</summary>
        JsonData Subscribe(Request req, int change)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account a = store.FindAccount(req.Str("fid"));
            if (me == null || a == null)
            {
                return Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
            }
            if (change > 0)
            {
                if (me == a)
                {
                    return Reply.Fail(Codes.SelfTarget);
                }
                me.Subscriptions.Add(a.Uid);
            }
            else if (change < 0)
            {
                me.Subscriptions.Remove(a.Uid);
            }
            JsonData d = Reply.Ok();
            d["status"] = me.Subscriptions.Contains(a.Uid) ? 1 : 0;
            return d;
        }
        #endregion

        #region notices
        /// <summary>id 3: new fans since the fans tab was last read; id 6: today is not signed yet. Only ids with num > 0.</summary>
        JsonData GetNotifyList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData list = Reply.Array();
            int fans = store.Follows.Count(f => f.To == me.Uid && f.Time > me.FansReadAt);
            if (fans > 0)
            {
                list.Add(Notice(3, fans));
            }
            SortedSet<int> signed;
            DateTime now = store.Now;
            if (!me.Signed.TryGetValue(Store.MonthKey(now), out signed) || !signed.Contains(now.Day))
            {
                list.Add(Notice(6, 1));
            }
            JsonData d = Reply.Ok();
            d["list"] = list;
            return d;
        }

        static JsonData Notice(int id, int num)
        {
            JsonData row = new JsonData();
            row["id"] = id;
            row["num"] = num;
            return row;
        }

        JsonData ReadNotifyList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            foreach (string id in req.Str("ids").Split(','))
            {
                if (id.Trim() == "3")
                {
                    me.FansReadAt = store.Now;
                }
            }
            return Reply.Ok();
        }
        #endregion
    }
}
