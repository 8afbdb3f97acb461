// Part of the stand-in for the game's account/social server: start-up, login and account endpoints.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class AccountApi
    {
        Server server;
        Store store;

        public AccountApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("imei_reg_login", ImeiRegLogin);
            server.Route("login/uid", LoginUid);
            server.Route("login/username", LoginUsername);
            server.Route("login/phone", LoginPhone);
            server.Route("reg_auth_code", NewPhoneAuthCode);
            server.Route("update/phone_password", UpdatePhonePassword);
            server.Route("find_password_auth_code", FindPasswordAuthCode);
            server.Route("update/find_password", UpdateFindPassword);
            server.Route("modify_info_auth_code", ModifyInfoAuthCode);
            server.Route("verify_modify_info_auth_code", VerifyModifyInfoAuthCode);
            server.Route("update/username", UpdateUsername);
            server.Route("update/password", UpdatePassword);
            server.Route("change_phone_auth_code", NewPhoneAuthCode);
            server.Route("update/change_phone", UpdateChangePhone);
            server.Route("update/sex", req => SetInt(req, "sex", (a, v) => a.Sex = v, false));
            server.Route("update/age", req => SetInt(req, "age", (a, v) => a.Age = v, false));
            server.Route("social/change_head", req => SetInt(req, "head", (a, v) => a.Head = v, true));
            server.Route("single/get_client_version", GetClientVersion);
            server.Route("single/get_server_list", GetServerList);
            server.Route("invite", Invite);
        }

        /// <summary>The profile every login path answers with (the client reads its own subset).</summary>
        JsonData LoginReply(Account a)
        {
            store.NewSession(a);
            JsonData d = Reply.Ok();
            d["uid"] = a.Uid;
            d["password"] = a.Password;
            d["username"] = a.Username;
            d["sex"] = a.Sex;
            d["age"] = a.Age;
            d["star"] = a.Star;
            d["ppid"] = a.Ppid;
            d["head"] = a.Head;
            d["head_image"] = a.HeadImage;
            d["myurl"] = server.InviteUrl(a);
            d["is_old_user"] = a.IsOldUser;
            d["phone"] = a.Phone;
            d["session"] = a.Session;
            return d;
        }

        JsonData ImeiRegLogin(Request req)
        {
            string imei = req.Str("imei");
            if (imei.Length == 0)
            {
                return Reply.Fail(Codes.BadField);
            }
            return LoginReply(store.GuestFor(imei));
        }

        JsonData LoginUid(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            return CheckedLogin(a, req.Str("password"));
        }

        JsonData LoginUsername(Request req)
        {
            Account a = store.FindByName(req.Str("username"));
            return CheckedLogin(a, req.Str("password"));
        }

        JsonData LoginPhone(Request req)
        {
            Account a = store.FindByPhone(req.Str("phone"));
            return CheckedLogin(a, req.Str("password"));
        }

        JsonData CheckedLogin(Account a, string password)
        {
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (password.Length == 0 || password != a.Password)
            {
                return Reply.Fail(Codes.WrongPassword);
            }
            return LoginReply(a);
        }

        static bool IsPhone(string phone)
        {
            return phone.Length >= 5 && phone.All(char.IsDigit);
        }

        JsonData SendPhoneCode(string phone)
        {
            string code = store.IssueCode("phone:" + phone);
            server.Write("code for " + phone + ": " + code);
            return Reply.Ok();
        }

        /// <summary>A code for a phone no account has yet (registering it, or moving to it).</summary>
        JsonData NewPhoneAuthCode(Request req)
        {
            string phone = req.Str("phone");
            if (!IsPhone(phone))
            {
                return Reply.Fail(Codes.BadPhone);
            }
            if (store.FindByPhone(phone) != null)
            {
                return Reply.Fail(Codes.PhoneTaken);
            }
            return SendPhoneCode(phone);
        }

        JsonData UpdatePhonePassword(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            string phone = req.Str("phone");
            string password = req.Str("password");
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (!IsPhone(phone))
            {
                return Reply.Fail(Codes.BadPhone);
            }
            if (password.Length == 0)
            {
                return Reply.Fail(Codes.BadPassword);
            }
            if (a.Phone.Length > 0)
            {
                return Reply.Fail(Codes.AlreadyRegistered);
            }
            if (store.FindByPhone(phone) != null)
            {
                return Reply.Fail(Codes.PhoneTaken);
            }
            int check = store.CheckCode("phone:" + phone, req.Str("auth_code"));
            if (check != Codes.Ok)
            {
                return Reply.Fail(check);
            }
            a.Phone = phone;
            a.Password = password;
            store.Give(a, store.RegisterAwardType, store.RegisterAwardNum);
            JsonData d = Reply.Ok();
            d["const_type"] = store.RegisterAwardType;
            d["const_value"] = store.RegisterAwardNum;
            return d;
        }

        JsonData FindPasswordAuthCode(Request req)
        {
            string phone = req.Str("phone");
            if (store.FindByPhone(phone) == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            return SendPhoneCode(phone);
        }

        JsonData UpdateFindPassword(Request req)
        {
            string phone = req.Str("phone");
            string password = req.Str("password");
            Account a = store.FindByPhone(phone);
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (password.Length == 0)
            {
                return Reply.Fail(Codes.BadPassword);
            }
            int check = store.CheckCode("phone:" + phone, req.Str("auth_code"));
            if (check != Codes.Ok)
            {
                return Reply.Fail(check);
            }
            a.Password = password;
            return Reply.Ok();
        }

        /// <summary>The client sends only the uid here; the code goes to the account (its bound phone, if any).</summary>
        JsonData ModifyInfoAuthCode(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            string code = store.IssueCode("uid:" + a.Uid);
            server.Write("code for uid " + a.Uid + (a.Phone.Length > 0 ? " (phone " + a.Phone + ")" : string.Empty) + ": " + code);
            return Reply.Ok();
        }

        /// <summary>A right code opens a 10-minute window for update/username and update/password.</summary>
        JsonData VerifyModifyInfoAuthCode(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            int check = store.CheckCode("uid:" + a.Uid, req.Str("auth_code"));
            if (check != Codes.Ok)
            {
                return Reply.Fail(check);
            }
            a.ModifyVerifiedUntil = store.Now.AddMinutes(10);
            return Reply.Ok();
        }

        JsonData UpdateUsername(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            string name = req.Str("username");
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (name.Length == 0 || name.Length > 32)
            {
                return Reply.Fail(Codes.BadName);
            }
            if (a.ModifyVerifiedUntil < store.Now)
            {
                return Reply.Fail(Codes.NotVerified);
            }
            Account other = store.FindByName(name);
            if (other != null && other != a)
            {
                return Reply.Fail(Codes.NameTaken);
            }
            a.Username = name;
            return Reply.Ok();
        }

        JsonData UpdatePassword(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            string p1 = req.Str("password1");
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (p1.Length == 0 || p1 != req.Str("password2"))
            {
                return Reply.Fail(Codes.BadPassword);
            }
            if (a.ModifyVerifiedUntil < store.Now)
            {
                return Reply.Fail(Codes.NotVerified);
            }
            if (req.Str("oldpassword") != a.Password)
            {
                return Reply.Fail(Codes.WrongPassword);
            }
            a.Password = p1;
            return Reply.Ok();
        }

        JsonData UpdateChangePhone(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            string phone = req.Str("phone");
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            Account other = store.FindByPhone(phone);
            if (other != null && other != a)
            {
                return Reply.Fail(Codes.PhoneTaken);
            }
            int check = store.CheckCode("phone:" + phone, req.Str("auth_code"));
            if (check != Codes.Ok)
            {
                return Reply.Fail(check);
            }
            a.Phone = phone;
            return Reply.Ok();
        }

        /// <summary>update/sex, update/age and social/change_head: one whole number on the caller's account, echoed back if asked.</summary>
        JsonData SetInt(Request req, string field, Action<Account, int> set, bool echo)
        {
            Account a = store.FindAccount(req.Str("uid"));
            int value;
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            if (!req.TryInt(field, out value))
            {
                return Reply.Fail(Codes.BadField);
            }
            set(a, value);
            JsonData d = Reply.Ok();
            if (echo)
            {
                d[field] = value;
            }
            return d;
        }

        /// <summary>The client insists on its own version coming back, so it is echoed.</summary>
        JsonData GetClientVersion(Request req)
        {
            JsonData d = Reply.Ok();
            d["version"] = req.Str("version");
            return d;
        }

        JsonData GetServerList(Request req)
        {
            JsonData list = Reply.Array();
            string[] names = { "华东一区", "华南一区", "华北一区" };
            for (int i = 0; i < names.Length; i++)
            {
                JsonData row = new JsonData();
                row["server_id"] = (i + 1).ToString();
                row["server_name"] = names[i];
                list.Add(row);
            }
            JsonData d = Reply.Ok();
            d["list"] = list;
            return d;
        }

        /// <summary>Where an invite link leads: who invited.</summary>
        JsonData Invite(Request req)
        {
            Account a = store.FindAccount(req.Str("from"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData d = Reply.Ok();
            d["uid"] = a.Uid;
            d["username"] = a.Username;
            d["ppid"] = a.Ppid;
            return d;
        }
    }
}
