// Part of the stand-in for the game's account/social server: reply codes and JSON helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The "result" values. 1 is success; every refusal has its own number. The numbers follow
    /// Resources/config/NetworkErrorTipsConfig.xml, whose text the client toasts for a refusal;
    /// 20054..20056 are the ones the client itself names (AddressBookRewardListItem). The codes
    /// marked "not in the tips file" show the client's generic "数据有误！".
    /// </summary>
    public static class Codes
    {
        public const int UnknownEndpoint = 0;       // 请求失败，请稍后再试
        public const int Ok = 1;
        public const int InternalError = 10000;     // not in the tips file
        public const int NoUser = 20001;            // 账号不存在 (the caller's uid, or no account for a phone)
        public const int WrongPassword = 20002;     // 密码错误
        public const int AlreadyRegistered = 20003; // 账号已存在 (the account already has a phone)
        public const int BadPassword = 20004;       // 账号或密码格式不正确
        public const int BadCode = 20006;           // 验证码错误
        public const int CodeExpired = 20007;       // 验证码已过期
        public const int PhoneTaken = 20008;        // 该手机号已被绑定
        public const int BadPhone = 20009;          // 手机号格式不正确
        public const int NameTaken = 20010;         // 昵称已被使用
        public const int BadName = 20011;           // 昵称含有不允许的文字
        public const int NotVerified = 20012;       // not in the tips file: no verified code before a name/password change
        public const int BadField = 20013;          // not in the tips file: a field is missing or malformed
        public const int NotEnoughBean = 20020;     // 金豆不足
        public const int NotEnoughSweet = 20021;    // 泡泡糖不足
        public const int GoodsUnknown = 20022;      // 商品不存在
        public const int GoodsOwned = 20023;        // 已经拥有该商品
        public const int GoodsNotOwned = 20024;     // 尚未拥有该商品
        public const int GoodsNotOnSale = 20025;    // 商品已过期 (outside its sale window)
        public const int StarTooLow = 20026;        // not in the tips file: the goods' star condition
        public const int DaySigned = 20030;         // 今天已经签到过了 (that day is signed)
        public const int DayOutOfRange = 20031;     // 签到日期不正确
        public const int ChestLocked = 20032;       // 累计签到天数不足
        public const int ChestClaimed = 20033;      // 奖励已经领取过了
        public const int ChestUnknown = 20034;      // not in the tips file
        public const int NoTarget = 20040;          // 用户不存在 (the fid / name asked about)
        public const int SelfFollow = 20042;        // 不能关注自己
        public const int NotFollowing = 20043;      // not in the tips file: a remark needs a follow
        public const int Blocked = 20044;           // not in the tips file: a blacklist stands between the two
        public const int NoFreeLike = 20045;        // not in the tips file: no free like left today
        public const int SelfTarget = 20046;        // not in the tips file: liking, blocking or subscribing oneself
        public const int MessageUnknown = 20050;    // not in the tips file
        public const int NotAllowed = 20051;        // not in the tips file: deleting another's message on another's board
        public const int InviteClaimed = 20054;     // 奖励已经被领取过了
        public const int InviteNotRegistered = 20055; // 你的朋友未注册账号
        public const int InviteSelf = 20056;        // 自己不能领取自己注册奖励
    }

    public static class Reply
    {
        public static JsonData Ok()
        {
            JsonData d = new JsonData();
            d["result"] = Codes.Ok;
            return d;
        }

        public static JsonData Fail(int code)
        {
            JsonData d = new JsonData();
            d["result"] = code;
            return d;
        }

        public static JsonData Array()
        {
            JsonData a = new JsonData();
            a.SetJsonType(JsonType.Array);
            return a;
        }

        /// <summary>The asked page of rows (pageSize a page) with page (as asked), total (rows in all pages) and list.</summary>
        public static JsonData Page<T>(Request req, List<T> rows, int pageSize, Func<T, JsonData> toJson)
        {
            int page = Math.Max(1, req.Int("page", 1));
            JsonData list = Array();
            foreach (T row in rows.Skip((page - 1) * pageSize).Take(pageSize))
            {
                list.Add(toJson(row));
            }
            JsonData d = Ok();
            d["page"] = page;
            d["total"] = rows.Count;
            d["list"] = list;
            return d;
        }

        public static int ResultOf(JsonData d)
        {
            if (d != null && d.IsObject && d.Keys.Contains("result") && d["result"].IsInt)
            {
                return (int)d["result"];
            }
            return -1;
        }
    }
}
