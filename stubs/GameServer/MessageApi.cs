// Part of the stand-in for the game's account/social server: the message board on a player's page.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The client fixes no reply shape here (MessageBoardPage is missing); rows are
    /// {message_id, uid, username, head, head_image, content, time, like_num, like_status, to_message_id},
    /// newest first, 10 a page.
    /// </summary>
    public class MessageApi
    {
        Store store;
        const int PageSize = 10;

        public MessageApi(Server server)
        {
            store = server.Store;
            server.Route("social/get_message_list", GetMessageList);
            server.Route("social/message_add", MessageAdd);
            server.Route("social/message_del", req => OnMessage(req, MessageDel));
            server.Route("social/message_like", req => OnMessage(req, (me, m) => MessageLike(me, m, true)));
            server.Route("social/message_unlike", req => OnMessage(req, (me, m) => MessageLike(me, m, false)));
            server.Route("social/message_report", req => OnMessage(req, (me, m) => MessageReport(req, me, m, true)));
            server.Route("social/message_report_status", req => OnMessage(req, (me, m) => MessageReport(req, me, m, false)));
        }

        JsonData Row(Account me, Message m)
        {
            Account author = store.FindAccount(m.Author);
            JsonData row = new JsonData();
            row["message_id"] = m.Id;
            row["uid"] = m.Author;
            row["username"] = author != null ? author.Username : string.Empty;
            row["head"] = author != null ? author.Head : 1;
            row["head_image"] = author != null ? author.HeadImage : 0;
            row["content"] = m.Content;
            row["time"] = Store.UnixTime(m.Time);
            row["like_num"] = m.LikedBy.Count;
            row["like_status"] = m.LikedBy.Contains(me.Uid) ? 1 : 0;
            row["to_message_id"] = m.ToMessageId;
            return row;
        }

        JsonData GetMessageList(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Account board = store.FindTarget(req);
            if (board == null)
            {
                return Reply.Fail(Codes.NoTarget);
            }
            List<Message> all = store.Messages.Where(m => m.Board == board.Uid && !m.Deleted).OrderByDescending(m => m.Id).ToList();
            JsonData d = Reply.Page(req, all, PageSize, m => Row(me, m));
            d["fid"] = board.Uid;
            return d;
        }

        /// <summary>to_message_id 0 is a new message; otherwise it answers a message on the same board.</summary>
        JsonData MessageAdd(Request req)
        {
            Account me = store.FindAccount(req.Str("uid"));
            Account board = store.FindAccount(req.Str("fid"));
            if (me == null || board == null)
            {
                return Reply.Fail(me == null ? Codes.NoUser : Codes.NoTarget);
            }
            string content = req.Str("content");
            if (content.Length == 0)
            {
                return Reply.Fail(Codes.BadField);
            }
            if (store.IsBlocked(board.Uid, me.Uid))
            {
                return Reply.Fail(Codes.Blocked);
            }
            int to = req.Int("to_message_id", 0);
            if (to != 0)
            {
                Message target = store.FindMessage(to);
                if (target == null || target.Board != board.Uid)
                {
                    return Reply.Fail(Codes.MessageUnknown);
                }
            }
            Message m = store.AddMessage(board.Uid, me.Uid, content, to);
            JsonData d = Reply.Ok();
            d["message_id"] = m.Id;
            d["message"] = Row(me, m);
            return d;
        }

        /// <summary>The caller's action on one message (message_id); NoUser or MessageUnknown before it.</summary>
        JsonData OnMessage(Request req, Func<Account, Message, JsonData> act)
        {
            Account me = store.FindAccount(req.Str("uid"));
            if (me == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Message m = store.FindMessage(req.Int("message_id", 0));
            if (m == null)
            {
                return Reply.Fail(Codes.MessageUnknown);
            }
            return act(me, m);
        }

        /// <summary>The author or the board's owner may delete.</summary>
        JsonData MessageDel(Account me, Message m)
        {
            if (m.Author != me.Uid && m.Board != me.Uid)
            {
                return Reply.Fail(Codes.NotAllowed);
            }
            m.Deleted = true;
            JsonData d = Reply.Ok();
            d["message_id"] = m.Id;
            return d;
        }

        JsonData MessageLike(Account me, Message m, bool like)
        {
            if (like)
            {
                m.LikedBy.Add(me.Uid);
            }
            else
            {
                m.LikedBy.Remove(me.Uid);
            }
            JsonData d = Reply.Ok();
            d["message_id"] = m.Id;
            d["like_num"] = m.LikedBy.Count;
            d["like_status"] = like ? 1 : 0;
            return d;
        }

        /// <summary>report stores the caller's reason; status is 1 once the caller has reported the message, else 0.</summary>
        JsonData MessageReport(Request req, Account me, Message m, bool report)
        {
            if (report)
            {
                m.Reports[me.Uid] = req.Str("content");
            }
            JsonData d = Reply.Ok();
            d["message_id"] = m.Id;
            d["status"] = m.Reports.ContainsKey(me.Uid) ? 1 : 0;
            return d;
        }
    }
}
