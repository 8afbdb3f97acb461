// Part of the stand-in for the game's account/social server: battle skins, reports and the stats built from them.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class BattleApi
    {
        Server server;
        Store store;

        public BattleApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("single/skin_effect", SkinEffect);
            server.Route("single/get_today_best", GetTodayBest);
            server.Route("single/free_combat", FreeCombat);
            server.Route("social/game_technique_report", TechniqueReport);
            server.Route("social/game_star", GameStar);
            server.Route("social/get_game_log_list", GameLogList);
            server.Route("social/game_base_info_report", BaseInfoReport);
            server.Route("social/game_advanced_info_report", AdvancedInfoReport);
            server.Route("social/game_free_fight_report", FreeFightReport);
        }

        /// <summary>The equipped shop goods, else the client's defaults (role 301, bomb 701, effects 0 / 101).</summary>
        JsonData SkinEffect(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            a.BattleStarted = store.Now;
            int role = store.EquippedOf(a, 1);
            int bomb = store.EquippedOf(a, 2);
            int bombFx = store.EquippedOf(a, 4);
            JsonData d = Reply.Ok();
            d["user_skin"] = role != 0 ? role : 301;
            d["bomb_skin"] = bomb != 0 ? bomb : 701;
            d["user_effect"] = store.EquippedOf(a, 3);
            d["bomb_effect"] = bombFx != 0 ? bombFx : 101;
            return d;
        }

        /// <summary>Today's best reported score over all players, with the battle name it was played under.</summary>
        JsonData GetTodayBest(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me != null)
            {
                me.BattleStarted = store.Now;
            }
            Account who;
            Battle best = TodayBest(out who);
            JsonData d = Reply.Ok();
            d["uid"] = best != null ? who.Uid : string.Empty;
            d["username"] = best != null ? BattleName(who, best) : string.Empty;
            d["score"] = best != null ? best.Score : 0;
            return d;
        }

        Battle TodayBest(out Account who)
        {
            who = null;
            Battle best = null;
            DateTime today = store.Now.Date;
            foreach (Account a in store.Accounts.Values)
            {
                foreach (Battle b in a.Battles)
                {
                    if (b.Time.Date == today && (best == null || b.Score > best.Score))
                    {
                        best = b;
                        who = a;
                    }
                }
            }
            return best;
        }

        static string BattleName(Account a, Battle b)
        {
            return string.IsNullOrEmpty(b.Nickname) ? a.Username : b.Nickname;
        }

        /// <summary>
        /// Keeps the report. Stars: +1 when the rank is within the tier's WinRank, -1 when it is at or
        /// past LostRank (LevelConfig; LostRank 0 never loses; 3 and 7 without a LevelConfig), never
        /// below 0. Bean: 10, 8, 6, 4 for
        /// ranks 1-4, then 3. Technique score: the formula EndPanel uses for the AI rows.
        /// </summary>
        JsonData FreeCombat(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Battle b = new Battle();
            if (!req.TryInt("rank", out b.Rank) || b.Rank < 1 || !req.TryInt("score", out b.Score))
            {
                return Reply.Fail(Codes.BadField);
            }
            b.Time = store.Now;
            b.Nickname = req.Str("nickname");
            b.BoxNum = req.Int("box_num", 0);
            b.PropNum = req.Int("prop_num", 0);
            b.KillNum = req.Int("kill_num", 0);
            b.KillFirstNum = req.Int("kill_first_num", 0);
            b.MultiKillMax = req.Int("multi_kill_max", 0);
            b.MultiKillFirstNum = req.Int("multi_kill_first_num", 0);
            b.DieNum = req.Int("die_num", 0);
            b.IsDieMin = req.Int("is_die_min", 0);
            b.HelpNum = req.Int("help_num", 0);

            int winRank = 3;
            int lostRank = 7;
            LevelRow level = server.Data.LevelOf(a.Star);
            if (level != null)
            {
                winRank = level.WinRank;
                lostRank = level.LostRank > 0 ? level.LostRank : int.MaxValue;
            }
            int delta = b.Rank <= winRank ? 1 : (b.Rank >= lostRank ? -1 : 0);
            b.OldStar = a.Star;
            b.NewStar = Math.Max(0, a.Star + delta);
            b.Bean = Math.Max(3, 12 - 2 * b.Rank);
            b.Technique = Technique(b);
            Account holder;
            Battle best = TodayBest(out holder);
            b.TookTodayBest = b.Score > 0 && (best == null || b.Score > best.Score);

            a.Battles.Add(b);
            a.Star = b.NewStar;
            a.StarMax = Math.Max(a.StarMax, a.Star);
            a.Bean += b.Bean;

            JsonData d = Reply.Ok();
            d["star"] = a.Star;
            d["bean"] = b.Bean;
            d["technique_score"] = b.Technique;
            return d;
        }

        static float Attack(Battle b)
        {
            return Clamp(b.KillNum * 1.5f, 0, 10);
        }

        static float Grow(Battle b)
        {
            return Clamp(b.Score / 200f, 0, 10);
        }

        static float Live(Battle b)
        {
            return Clamp(b.KillNum - 1.5f * b.DieNum, 0, 5);
        }

        static float Assist(Battle b)
        {
            return Clamp(b.PropNum / 40f, 0, 5);
        }

        static int Technique(Battle b)
        {
            return (int)(Attack(b) + Grow(b) + Live(b) + Assist(b));
        }

        static float Clamp(float v, float min, float max)
        {
            return v < min ? min : (v > max ? max : v);
        }

        /// <summary>Averages over the player's battles, one decimal: the four bars and the score.</summary>
        JsonData TechniqueReport(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            List<Battle> list = a.Battles;
            JsonData d = Reply.Ok();
            d["fid"] = a.Uid;
            d["technique_score"] = list.Count == 0 ? 0 : (int)Math.Round(list.Average(b => b.Technique));
            d["attack"] = Avg(list, Attack);
            d["grow"] = Avg(list, Grow);
            d["live"] = Avg(list, Live);
            d["assist"] = Avg(list, Assist);
            return d;
        }

        static double Avg(List<Battle> list, Func<Battle, float> part)
        {
            return list.Count == 0 ? 0 : Math.Round(list.Average(b => (double)part(b)), 1);
        }

        JsonData GameStar(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            JsonData d = Reply.Ok();
            d["uid"] = a.Uid;
            d["star"] = a.Star;
            return d;
        }

        /// <summary>The player's last 20 battles, newest first.</summary>
        JsonData GameLogList(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            JsonData list = Reply.Array();
            foreach (Battle b in Enumerable.Reverse(a.Battles).Take(20))
            {
                JsonData row = new JsonData();
                row["fid"] = a.Uid;
                row["head"] = a.Head;
                row["head_image"] = a.HeadImage;
                row["username"] = BattleName(a, b);
                row["time"] = Store.UnixTime(b.Time);
                row["type"] = 1;
                row["rank"] = b.Rank;
                row["score"] = b.Score;
                row["kill_num"] = b.KillNum;
                row["die_num"] = b.DieNum;
                row["bean"] = b.Bean;
                list.Add(row);
            }
            JsonData d = Reply.Ok();
            d["list"] = list;
            return d;
        }

        JsonData BaseInfoReport(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            List<Battle> list = a.Battles;
            DateTime today = store.Now.Date;
            JsonData d = Reply.Ok();
            d["play_num"] = list.Count;
            d["mvp_num"] = list.Count(b => b.Rank == 1);
            d["kill_num"] = list.Sum(b => b.KillNum);
            d["help_num"] = list.Sum(b => b.HelpNum);
            d["die_num"] = list.Sum(b => b.DieNum);
            d["round_max_score"] = list.Count == 0 ? 0 : list.Max(b => b.Score);
            d["round_max_multi_kill"] = list.Count == 0 ? 0 : list.Max(b => b.MultiKillMax);
            d["round_max_kill"] = list.Count == 0 ? 0 : list.Max(b => b.KillNum);
            d["today_best_num"] = list.Where(b => b.Time.Date == today).Select(b => b.Score).DefaultIfEmpty(0).Max();
            return d;
        }

        /// <summary>Team counters stay 0 (no team mode); a win is a battle that raised the stars.</summary>
        JsonData AdvancedInfoReport(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            int run = 0;
            int longest = 0;
            int threes = 0;
            foreach (Battle b in a.Battles)
            {
                run = b.NewStar > b.OldStar ? run + 1 : 0;
                longest = Math.Max(longest, run);
                if (run > 0 && run % 3 == 0)
                {
                    threes++;
                }
            }
            JsonData d = Reply.Ok();
            d["bean"] = a.Bean;
            d["star_max"] = a.StarMax;
            d["team_bottom_sum"] = 0;
            d["die_max_sum"] = a.Battles.Count(b => b.DieNum >= 5);
            d["team_lie_win_sum"] = 0;
            d["super_god_sum"] = a.Battles.Count(b => b.Rank == 1 && b.DieNum == 0);
            d["team_score_max_win_sum"] = 0;
            d["three_win_sum"] = threes;
            d["winning_streak_max"] = longest;
            return d;
        }

        JsonData FreeFightReport(Request req)
        {
            Account a = store.FindTarget(req);
            if (a == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            List<Battle> list = a.Battles;
            int wins = list.Count(b => b.NewStar > b.OldStar);
            JsonData d = Reply.Ok();
            d["free_play_sum"] = list.Count;
            d["free_win_ratio"] = list.Count == 0 ? 0 : wins * 100 / list.Count;
            d["free_mvp_sum"] = list.Count(b => b.Rank == 1);
            d["free_today_best_sum"] = list.Count(b => b.TookTodayBest);
            return d;
        }
    }
}
