// Part of the stand-in for the game's account/social server: the share link, phone contacts and invite rewards.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A contact counts as registered when an account has that phone bound. Claiming the reward for
    /// a registered contact gives Store.InviteAwardSweet sweet, once per contact; those sweets are
    /// what get_share_sweet counts.
    /// </summary>
    public class InviteApi
    {
        Server server;
        Store store;

        public InviteApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("social/get_share_sweet", GetShareSweet);
            server.Route("social/get_pim_all_list", req => ContactList(req, PlayerRow));
            server.Route("social/get_pim_invite_list", req => ContactList(req, InviteRow));
            server.Route("social/get_phone_invite_award", GetPhoneInviteAward);
        }

        JsonData GetShareSweet(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            DateTime today = store.Now.Date;
            JsonData d = Reply.Ok();
            d["url"] = server.InviteUrl(a);
            d["sweet_num_day"] = a.InviteClaims.Values.Count(t => t.Date == today) * store.InviteAwardSweet;
            d["sweet_num_all"] = a.InviteClaims.Count * store.InviteAwardSweet;
            return d;
        }

        /// <summary>One row per phone in phone_list (rowOf gives the row, null to leave the phone out), as list.</summary>
        JsonData ContactList(Request req, Func<Account, string, JsonData> rowOf)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData list = Reply.Array();
            foreach (string phone in req.Str("phone_list").Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).Distinct())
            {
                JsonData row = rowOf(me, phone);
                if (row != null)
                {
                    list.Add(row);
                }
            }
            JsonData d = Reply.Ok();
            d["list"] = list;
            return d;
        }

        /// <summary>The contacts that are players: {phone, uid, username, sex, head, head_image}.</summary>
        JsonData PlayerRow(Account me, string phone)
        {
            Account a = store.FindByPhone(phone);
            if (a == null)
            {
                return null;
            }
            JsonData row = new JsonData();
            row["phone"] = phone;
            row["uid"] = a.Uid;
            row["username"] = a.Username;
            row["sex"] = a.Sex;
            row["head"] = a.Head;
            row["head_image"] = a.HeadImage;
            return row;
        }

        /// <summary>status 0 registered and claimable, 1 claimed, 2 not registered yet.</summary>
        JsonData InviteRow(Account me, string phone)
        {
            Account a = store.FindByPhone(phone);
            JsonData row = new JsonData();
            row["phone"] = phone;
            row["status"] = me.InviteClaims.ContainsKey(phone) ? 1 : (a != null && a != me ? 0 : 2);
            row["uid"] = a != null ? a.Uid : string.Empty;
            row["username"] = a != null ? a.Username : string.Empty;
            return row;
        }

        /// <summary>Refusals use the client's own codes: 20054 claimed, 20055 not registered (or the name does not match), 20056 own phone.</summary>
        JsonData GetPhoneInviteAward(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            string phone = req.Str("phone");
            string name = req.Str("username");
            Account a = store.FindByPhone(phone);
            if (a == null || (name.Length > 0 && name != a.Username))
            {
                return Reply.Fail(Codes.InviteNotRegistered);
            }
            if (a == me)
            {
                return Reply.Fail(Codes.InviteSelf);
            }
            if (me.InviteClaims.ContainsKey(phone))
            {
                return Reply.Fail(Codes.InviteClaimed);
            }
            me.InviteClaims[phone] = store.Now;
            me.Sweet += store.InviteAwardSweet;
            JsonData d = Reply.Ok();
            d["sweet"] = me.Sweet;
            d["award"] = store.InviteAwardSweet;
            return d;
        }
    }
}
