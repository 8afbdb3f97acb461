// Part of the stand-in for the game's account/social server: the in-memory store of accounts and social data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public class Account
    {
        public string Uid;
        public string DeviceId = string.Empty;
        public string Password = string.Empty;  // as the client sends it (MD5 hex)
        public string Username;
        public string Phone = string.Empty;
        public string Session = string.Empty;
        public string Intro = string.Empty;
        public int Ppid;
        public int Sex = 1;
        public int Age = 18;
        public int Star = 1;
        public int StarMax = 1;
        public int Head = 1;
        public int HeadImage;
        public int IsOldUser;
        public int Bean;
        public int Sweet;
        public DateTime Created;
        public DateTime LastSeen;
        public DateTime BattleStarted = DateTime.MinValue;
        public DateTime ModifyVerifiedUntil = DateTime.MinValue;
        public DateTime FansReadAt = DateTime.MinValue;
        /// <summary>Owned goods: goods id → end time (client timestamp, 0 = permanent).</summary>
        public Dictionary<int, int> Goods = new Dictionary<int, int>();
        /// <summary>Equipped goods: goods type → goods id.</summary>
        public Dictionary<int, int> Equipped = new Dictionary<int, int>();
        public List<Battle> Battles = new List<Battle>();
        /// <summary>Signed days per month key (year * 100 + month).</summary>
        public Dictionary<int, SortedSet<int>> Signed = new Dictionary<int, SortedSet<int>>();
        /// <summary>Claimed cumulative chests per month key, as 1-based positions in the month's list.</summary>
        public Dictionary<int, SortedSet<int>> Chests = new Dictionary<int, SortedSet<int>>();
        /// <summary>Invite rewards claimed: invited phone → time.</summary>
        public Dictionary<string, DateTime> InviteClaims = new Dictionary<string, DateTime>();
        public HashSet<string> Subscriptions = new HashSet<string>();
    }

    public class Battle
    {
        public DateTime Time;
        public string Nickname;
        public int Rank;
        public int Score;
        public int BoxNum;
        public int PropNum;
        public int KillNum;
        public int KillFirstNum;
        public int MultiKillMax;
        public int MultiKillFirstNum;
        public int DieNum;
        public int IsDieMin;
        public int HelpNum;
        public int OldStar;
        public int NewStar;
        public int Bean;
        public int Technique;
        public bool TookTodayBest;
    }

    public class Follow
    {
        public string From;
        public string To;
        public DateTime Time;
        public string Remark = string.Empty;
    }

    public class Block
    {
        public string Owner;
        public string Target;
        public DateTime Time;
    }

    public class Like
    {
        public string From;
        public string To;
        public DateTime Time;
        public bool Paid;
    }

    public class Enemy
    {
        public string Victim;
        public string Killer;
        public int KillNum;
    }

    public class Message
    {
        public int Id;
        public string Board;    // uid of the page owner
        public string Author;
        public string Content;
        public DateTime Time;
        public int ToMessageId;
        public bool Deleted;
        public HashSet<string> LikedBy = new HashSet<string>();
        public Dictionary<string, string> Reports = new Dictionary<string, string>();
    }

    public class IssuedCode
    {
        public string Code;
        public DateTime Time;
    }

    /// <summary>
    /// Everything the server knows. Handlers run one at a time under Sync; a test that reads while
    /// the game is running should lock Sync too.
    /// </summary>
    public class Store
    {
        public readonly object Sync = new object();
        public Func<DateTime> Clock = () => DateTime.Now;

        // Rules a test may change.
        public int NewAccountBean = 100;
        public int NewAccountSweet = 0;
        public int RegisterAwardType = 2;
        public int RegisterAwardNum = 10;
        public int FreeLikesPerDay = 3;
        public int PaidLikeBean = 5;
        public int InviteAwardSweet = 10;
        public int SignBase = 10;
        public int SignMultiple = 2;
        public int PageSize = 6;

        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public List<Follow> Follows = new List<Follow>();
        public List<Block> Blocks = new List<Block>();
        public List<Like> Likes = new List<Like>();
        public List<Enemy> Enemies = new List<Enemy>();
        public List<Message> Messages = new List<Message>();
        /// <summary>Issued codes by "phone:NUMBER" or "uid:UID".</summary>
        public Dictionary<string, IssuedCode> IssuedCodes = new Dictionary<string, IssuedCode>();
        Dictionary<string, string> deviceAccounts = new Dictionary<string, string>();
        int nextUid = 10001;
        int nextMessageId = 1;
        Random random = new Random();

        public DateTime Now
        {
            get { return Clock(); }
        }

        #region accounts
        public Account FindAccount(string uid)
        {
            Account a;
            return uid != null && Accounts.TryGetValue(uid, out a) ? a : null;
        }

        /// <summary>The player a request asks about: fid when sent, else the caller (uid).</summary>
        public Account FindTarget(Request req)
        {
            string fid = req.Str("fid");
            return FindAccount(fid.Length > 0 ? fid : req.Str("uid"));
        }

        public Account FindByPhone(string phone)
        {
            return string.IsNullOrEmpty(phone) ? null : Accounts.Values.FirstOrDefault(a => a.Phone == phone);
        }

        public Account FindByName(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Accounts.Values.FirstOrDefault(a => a.Username == name);
        }

        public Account FindByPpid(int ppid)
        {
            return Accounts.Values.FirstOrDefault(a => a.Ppid == ppid);
        }

        /// <summary>The device's guest account; a device whose guest was bound to a phone gets a new guest.</summary>
        public Account GuestFor(string deviceId)
        {
            string uid;
            if (deviceAccounts.TryGetValue(deviceId, out uid))
            {
                Account old = FindAccount(uid);
                if (old != null && old.Phone.Length == 0)
                {
                    return old;
                }
            }
            Account a = new Account();
            int n = nextUid++;
            a.Uid = n.ToString();
            a.Ppid = 100000 + n;
            a.Username = "玩家" + a.Ppid;
            a.DeviceId = deviceId;
            a.Password = Md5(RandomHex(8));
            a.Bean = NewAccountBean;
            a.Sweet = NewAccountSweet;
            a.Created = Now;
            a.LastSeen = Now;
            Accounts[a.Uid] = a;
            deviceAccounts[deviceId] = a.Uid;
            return a;
        }

        public string NewSession(Account a)
        {
            a.Session = RandomHex(16);
            return a.Session;
        }

        /// <summary>True when the account holds the goods and it has not expired.</summary>
        public bool Owns(Account a, int goodsId)
        {
            int end;
            return a.Goods.TryGetValue(goodsId, out end) && (end == 0 || end > UnixTime(Now));
        }

        /// <summary>The goods id equipped for a goods type, 0 when none (or it expired).</summary>
        public int EquippedOf(Account a, int type)
        {
            int id;
            return a.Equipped.TryGetValue(type, out id) && Owns(a, id) ? id : 0;
        }

        public void Give(Account a, int type, int num)
        {
            if (type == 1)
            {
                a.Bean += num;
            }
            else if (type == 2)
            {
                a.Sweet += num;
            }
        }
        #endregion

        #region verification codes
        public string IssueCode(string key)
        {
            IssuedCode c = new IssuedCode() { Code = random.Next(0, 1000000).ToString("D6"), Time = Now };
            IssuedCodes[key] = c;
            return c.Code;
        }

        /// <summary>
        /// Checks a code against the last one issued for the key: Codes.Ok (and the code is used up),
        /// Codes.CodeExpired (right code, older than 30 minutes) or Codes.BadCode.
        /// </summary>
        public int CheckCode(string key, string code)
        {
            IssuedCode c;
            if (string.IsNullOrEmpty(code) || !IssuedCodes.TryGetValue(key, out c) || c.Code != code)
            {
                return GameServer.Codes.BadCode;
            }
            IssuedCodes.Remove(key);
            return (Now - c.Time).TotalMinutes < 30 ? GameServer.Codes.Ok : GameServer.Codes.CodeExpired;
        }

        /// <summary>The code last issued for a phone number or a uid (null when none is pending).</summary>
        public string LastCode(string phoneOrUid)
        {
            IssuedCode c;
            if (IssuedCodes.TryGetValue("phone:" + phoneOrUid, out c) || IssuedCodes.TryGetValue("uid:" + phoneOrUid, out c))
            {
                return c.Code;
            }
            return null;
        }
        #endregion

        #region relations
        public Follow GetFollow(string from, string to)
        {
            return Follows.FirstOrDefault(f => f.From == from && f.To == to);
        }

        public bool IsFollowing(string from, string to)
        {
            return GetFollow(from, to) != null;
        }

        public bool IsBlocked(string owner, string target)
        {
            return Blocks.Any(b => b.Owner == owner && b.Target == target);
        }

        /// <summary>0 none, 1 self (the client disables the button), 2 following, 3 mutual.</summary>
        public int Relation(string me, string other)
        {
            if (me == other)
            {
                return 1;
            }
            if (!IsFollowing(me, other))
            {
                return 0;
            }
            return IsFollowing(other, me) ? 3 : 2;
        }

        public int FollowCount(string uid)
        {
            return Follows.Count(f => f.From == uid);
        }

        public int FansCount(string uid)
        {
            return Follows.Count(f => f.To == uid);
        }

        public int LikeCount(string uid)
        {
            return Likes.Count(l => l.To == uid);
        }

        /// <summary>9 in a solo match (started in the last 10 minutes, not reported yet), 1 online (a request in
        /// the last 5 minutes), 0 offline.</summary>
        public int Status(Account a)
        {
            DateTime now = Now;
            if ((now - a.BattleStarted).TotalMinutes < 10 && !a.Battles.Any(b => b.Time >= a.BattleStarted))
            {
                return 9;
            }
            return (now - a.LastSeen).TotalMinutes < 5 ? 1 : 0;
        }
        #endregion

        #region messages
        public Message AddMessage(string board, string author, string content, int toId)
        {
            Message m = new Message() { Id = nextMessageId++, Board = board, Author = author, Content = content, Time = Now, ToMessageId = toId };
            Messages.Add(m);
            return m;
        }

        public Message FindMessage(int id)
        {
            return Messages.FirstOrDefault(m => m.Id == id && !m.Deleted);
        }
        #endregion

        #region time
        public static int UnixTime(DateTime t)
        {
            return (int)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public static DateTime WeekStart(DateTime t)
        {
            int back = ((int)t.DayOfWeek + 6) % 7;
            return t.Date.AddDays(-back);
        }

        public static int MonthKey(DateTime t)
        {
            return t.Year * 100 + t.Month;
        }
        #endregion

        public static string Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        string RandomHex(int bytes)
        {
            byte[] b = new byte[bytes];
            random.NextBytes(b);
            return Convert.ToHexString(b).ToLowerInvariant();
        }
    }
}
