using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GameServer;
using Xunit;

/// <summary>
/// Start-up through login to the lobby: the automatic login, the start-up notices, the old-user
/// notice, the lobby's nickname and region, and quitting with Escape.
/// </summary>
public class LoginTests
{
    const string Phone = "13912345678";

    static XElement Config(string name)
    {
        // Reads the game's own config files four folders above the test binary, so the checks
        // follow their content.
        return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "../../../../Resources/config", name + ".xml")).Root;
    }

    static Account OnlyAccount(GameRun run)
    {
        lock (run.Server.Store.Sync)
        {
            // Single fails unless there is exactly one account, which a first start on an empty
            // server must create.
            return run.Server.Store.Accounts.Values.Single();
        }
    }

    /// <summary>
    /// An account bound to a phone elsewhere, and the commands that log in to it through the
    /// settings' "switch user", which stores its uid and password on the device.
    /// </summary>
    static string[] PhoneAccountLogin(GameRun run, out Account account)
    {
        lock (run.Server.Store.Sync)
        {
            account = run.Server.Store.GuestFor("another-device");
            account.Phone = Phone;
            // The server keeps the MD5 of the password. The login is typed in plain.
            account.Password = Store.Md5("secret123");
            account.Star = 11;
        }
        return new[] { "wait 2", "click SetBtn", "click UserNamePopup", "click 切换用户", "wait 0.2",
            "type AccountIpt " + Phone, "type PasswordIpt secret123", "click NewLoginPanel/OKBtn", "wait 1" };
    }

    [Fact]
    public void FirstStartMakesAGuestAndALaterStartLogsInWithTheStoredPassword()
    {
        using (GameRun run = new GameRun())
        {
            string first = run.Play("wait 2", "show", "click listBtn", "show");
            Account guest = OnlyAccount(run);
            Assert.NotEqual(string.Empty, guest.DeviceId);
            string lobby = GameRun.After(first, "show");
            Assert.Contains("LoginPanel/UserInfo/account label=\"" + guest.Username + "\"", lobby);
            Assert.Contains("duanwei/icon sprite=d-duanwei1", lobby);
            Assert.Contains("listBtn/Region label=\"华东一区\"", lobby);
            string popup = GameRun.After(first, "show", 2);
            Assert.Contains("Drop-down List/华南一区", popup);
            Assert.Contains("Drop-down List/华北一区", popup);
            Assert.Contains("POST /imei_reg_login -> result 1", run.ServerLog.ToString());
            Assert.Contains("POST /single/get_client_version -> result 1", run.ServerLog.ToString());

            Account phoneAccount;
            // The arguments are built before Play runs, so the phone account exists when the game
            // starts.
            run.Play(PhoneAccountLogin(run, out phoneAccount));
            string again = run.Play("wait 2", "show");
            // The restart logs in with the uid and password stored by switch user.
            Assert.Contains("POST /login/uid -> result 1", run.ServerLog.ToString());
            lobby = GameRun.After(again, "show");
            Assert.Contains("LoginPanel/UserInfo/account label=\"" + phoneAccount.Username + "\"", lobby);
            // 11 stars: past three levels of 3, the fourth level (5 stars) with 2 lit.
            Assert.Contains("duanwei/icon sprite=d-duanwei4", lobby);
            // Name and star row for 11 stars, a level that has five stars.
            Assert.Contains("levelLbl label=\"高级泡泡\"", lobby);
            Assert.Contains("starGrid/Star2 [on]", lobby);
            Assert.Contains("starGrid/Star5 [off]", lobby);
            Assert.DoesNotContain("Star6", lobby);
            Assert.DoesNotContain("[exception]", first + again);
        }
    }

    [Fact]
    public void ARefusedStoredPasswordClearsTheLoginAndTheRetryUsesTheDevice()
    {
        using (GameRun run = new GameRun())
        {
            Account phoneAccount;
            run.Play(PhoneAccountLogin(run, out phoneAccount));
            lock (run.Server.Store.Sync)
            {
                // Changing the password makes the stored one wrong at the next start.
                phoneAccount.Password = Store.Md5("changed elsewhere");
            }
            // The longer wait leaves room for the refused login and the retry.
            string lobby = GameRun.After(run.Play("wait 3.5", "show"), "show");
            string log = run.ServerLog.ToString();
            int refused = log.IndexOf("POST /login/uid -> result " + Codes.WrongPassword, StringComparison.Ordinal);
            Assert.True(refused >= 0, log);
            // Searching only after the refusal shows the device login came after it.
            Assert.Contains("POST /imei_reg_login -> result 1", log.Substring(refused));
            Account guest;
            lock (run.Server.Store.Sync)
            {
                // Single also shows the retry used the device's existing guest instead of making a
                // second.
                guest = run.Server.Store.Accounts.Values.Single(a => a.Phone.Length == 0);
            }
            Assert.Contains("LoginPanel/UserInfo/account label=\"" + guest.Username + "\"", lobby);
        }
    }

    [Fact]
    public void TheStartUpNoticesFollowOneAnotherThenTheNotifyListIsAsked()
    {
        using (GameRun run = new GameRun())
        {
            XElement[] notices = Config("NoticeConfig").Elements("Item").ToArray();
            string output = run.Play(new[] { "wait 2" }
                .Concat(notices.SelectMany(n => new[] { "show", "click OKBtn", "wait 0.5" }))
                .Concat(new[] { "wait 0.5", "show" }).ToArray());
            for (int i = 0; i < notices.Length; i++)
            {
                string shown = GameRun.After(output, "show", i + 1);
                Assert.Contains("NoticePanel/titleLb label=\"" + (string)notices[i].Attribute("title") + "\"", shown);
                Assert.Contains("NoticePanel/OKBtn/Label label=\"" + (string)notices[i].Attribute("btnLabel") + "\"", shown);
                foreach (XElement other in notices)
                {
                    // The space after the url keeps one url that is a prefix of another from
                    // matching.
                    bool showsIt = shown.Contains("NoticePanel/" + (string)other.Attribute("url") + " ");
                    Assert.Equal(other == notices[i], showsIt);
                }
            }
            Assert.DoesNotContain("NoticePanel", GameRun.After(output, "show", notices.Length + 1));
            Assert.Contains("POST /social/get_notify_list -> result 1", run.ServerLog.ToString());
            Assert.DoesNotContain("[exception]", output);
        }
    }

    [Fact]
    public void AnOldUserSeesTheOldUserNoticeBeforeTheNoticesAtMostThreeTimes()
    {
        using (GameRun run = new GameRun())
        {
            // Before IsOldUser is set, the start shows no old-user dialog.
            Assert.DoesNotContain("BigDialogPopPanel", GameRun.After(run.Play("wait 2", "show"), "show"));
            Account account = OnlyAccount(run);
            lock (run.Server.Store.Sync)
            {
                account.IsOldUser = 1;
            }
            string toUser = Config("TechniqueScoreHelpConfig").Element("toUser").Value;

            string output = run.Play("wait 2", "show", "click yesBtn", "wait 0.3", "show");
            string dialog = GameRun.After(output, "show");
            // The config text is shown wrapped in colour tags.
            Assert.Contains("BigDialogPopPanel/frame/contentLb label=\"[439B9E]" + toUser + "[-]\"", dialog);
            Assert.DoesNotContain("NoticePanel", dialog);
            string after = GameRun.After(output, "show", 2);
            Assert.DoesNotContain("BigDialogPopPanel", after);
            Assert.Contains("NoticePanel/titleLb", after);

            // Second and third showings. The fourth start goes straight to the notices.
            Assert.Contains("BigDialogPopPanel", GameRun.After(run.Play("wait 2", "show"), "show"));
            Assert.Contains("BigDialogPopPanel", GameRun.After(run.Play("wait 2", "show"), "show"));
            string fourth = GameRun.After(run.Play("wait 2", "show"), "show");
            Assert.DoesNotContain("BigDialogPopPanel", fourth);
            Assert.Contains("NoticePanel/titleLb", fourth);
        }
    }

    [Fact]
    public void TheNicknameIsKeptEmptyOneWarnsRandomPicksFromTheConfigAndTheRegionShows()
    {
        using (GameRun run = new GameRun())
        {
            string first = run.Play("wait 2", "type accountIpt 小明", "type accountIpt", "show",
                "click listBtn", "click 华北一区", "show");
            // Clearing the name only warns. The typed 小明 is kept across the restart.
            Assert.Contains("不允许空名字！", GameRun.After(first, "show"));
            Assert.Contains("listBtn/Region label=\"华北一区\"", GameRun.After(first, "show", 2));

            string second = run.Play("wait 2", "show", "click randomBtn", "show");
            string lobby = GameRun.After(second, "show");
            Assert.Contains("LoginPanel/accountIpt input=\"小明\"", lobby);
            Assert.Contains("listBtn/Region label=\"华北一区\"", lobby);

            string shown = GameRun.After(second, "show", 2);
            int at = shown.IndexOf("accountIpt input=\"", StringComparison.Ordinal) + "accountIpt input=\"".Length;
            string name = shown.Substring(at, shown.IndexOf('"', at) - at);
            XElement[] words = Config("LanguageConfig").Elements("Item").ToArray();
            Func<string, string[]> part = prefix => words.Where(w => ((string)w.Attribute("Key")).StartsWith(prefix))
                .Select(w => (string)w.Attribute("Chinese")).ToArray();
            // A random name is a name_a_ word alone, or one followed by a name_b_ word.
            Assert.Contains(part("name_a_"), a => name.StartsWith(a) && (name == a || part("name_b_").Contains(name.Substring(a.Length))));
        }
    }

    [Fact]
    public void EscapeOnceWarnsAndTwiceWithinThreeSecondsEndsTheProgram()
    {
        using (GameRun run = new GameRun())
        {
            // The presses fall mid-way through the game's second 3-second counting window.
            string output = run.Play("wait 4.4", "key Escape", "wait 0.3", "show", "key Escape", "wait 1", "show");
            string warned = GameRun.After(output, "show");
            Assert.Contains("再按一次退出游戏！", warned);
            Assert.Contains("UI Root/LoginPanel", warned);
            // Nothing after the second Escape was echoed, so the program ended before the next
            // show.
            Assert.DoesNotContain("> show", output.Substring(output.LastIndexOf("> key Escape", StringComparison.Ordinal)));
            // It ended through Escape, not through a quit command.
            Assert.DoesNotContain("> quit", output);
        }
    }
}
