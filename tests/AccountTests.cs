using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using GameServer;
using Xunit;

/// <summary>
/// The account and settings jobs, from the lobby's SetBtn: UserPanel and the panels it opens.
/// </summary>
public class AccountTests
{
    /// <summary>
    /// Every Play starts the game afresh, so each command list begins with this: wait for the
    /// lobby, then open UserPanel with SetBtn.
    /// </summary>
    static readonly string[] Open = { "wait 3", "click SetBtn", "wait 0.3" };

    /// <summary>An account bound to a phone elsewhere, for the phone login.</summary>
    static Account Bound(GameRun run, string phone, string password, string name)
    {
        // Account fields are changed under the store's Sync lock, the same lock these tests take
        // whenever they touch accounts while the server is running.
        lock (run.Server.Store.Sync)
        {
            // The guest is made for another device id, so the test device's own guest stays
            // separate and the phone login has an account to switch to.
            Account a = run.Server.Store.GuestFor("another-device-" + phone);
            a.Phone = phone;
            // The store keeps the MD5 of the password, so the tests compare a.Password with
            // Store.Md5 of the plain text.
            a.Password = Store.Md5(password);
            a.Username = name;
            return a;
        }
    }

    /// <summary>
    /// This starts from an open UserPanel. The wait leaves time for the server's reply before the
    /// next command.
    /// </summary>
    static string[] PhoneLogin(string phone, string password)
    {
        return new[] { "click UserNamePopup", "click 切换用户", "type AccountIpt " + phone, "type PasswordIpt " + password, "click NewLoginPanel/OKBtn", "wait 0.5" };
    }

    /// <summary>The code the server sent for a phone or uid (what the text message brings).</summary>
    static string Code(GameRun run, string phoneOrUid)
    {
        // The code is sent only after the game asks for it, so this polls every 50 ms, 100 times,
        // about five seconds in all, before it gives up.
        for (int i = 0; i < 100; i++)
        {
            string code = run.Server.LastCode(phoneOrUid);
            if (code != null)
            {
                return code;
            }
            Thread.Sleep(50);
        }
        // The server log goes into the failure message to show which requests arrived.
        throw new Exception("no code was sent for " + phoneOrUid + "\n" + run.ServerLog);
    }

    /// <summary>A six-digit code other than CODE.</summary>
    static string Other(string code)
    {
        // Adding one modulo a million and padding to six digits always gives a different code of
        // the same length: "999999" gives "000000" and "012345" gives "012346".
        return ((int.Parse(code) + 1) % 1000000).ToString("D6");
    }

    /// <summary>Later commands given once, when the game has done the first ones.</summary>
    static Func<string, string[]> Once(Func<string[]> later)
    {
        // The flag is captured by the lambda, so the later commands are given on the first call
        // only.
        bool given = false;
        return sofar =>
        {
            if (given)
            {
                return null;
            }
            // later runs only now, after the first commands have run. This lets it read a code the
            // server sent because of them.
            given = true;
            // Every call after this one returns null, which ends the list of commands.
            return later();
        };
    }

    /// <summary>The text the game's NetworkErrorTipsConfig gives for a refusal.</summary>
    static string Tip(int code)
    {
        // The path climbs four directories from the build output to the game's Resources. First
        // throws if no entry has this Code.
        string file = Path.Combine(AppContext.BaseDirectory, "../../../../Resources/config/NetworkErrorTipsConfig.xml");
        return XDocument.Load(file).Root.Elements().First(e => (string)e.Attribute("Code") == code.ToString()).Attribute("Des").Value;
    }

    static string Last(string output)
    {
        // Splitting on the echoed "> show" gives one more piece than there are shows. With three
        // shows Length-1 is 3, and that picks the last one, since the show index counts from 1.
        return GameRun.After(output, "show", output.Split("\n> show\n").Length - 1);
    }

    [Fact]
    public void RegisterBindsPhoneAndPasswordToTheGuestAndShowsTheAward()
    {
        using (GameRun run = new GameRun())
        {
            // The commands in the array run first. The Once function gives the code entry only
            // after getCodeBtn and yesBtn have asked the server for a code.
            string output = run.Play(
                Once(() => new[] { "type codeIpt " + Code(run, "13800000001"), "type passwordIpt secret123", "click CommitBtn", "wait 0.5", "show" }),
                [.. Open, "click agreementBtn", "click RegisterBtn", "click agreementBtn", "click RegisterBtn",
                 "type phoneNumIpt 13800000001", "click getCodeBtn", "click yesBtn"]);
            // The first agreementBtn click clears the agreement, so the first RegisterBtn click is
            // refused. The second agreementBtn click sets it again.
            Assert.Contains("not clickable: RegisterBtn", GameRun.After(output, "click RegisterBtn"));
            string shown = Last(output);
            Assert.Contains("SignGotAwardPopPanel/frame/Grid/item/Label label=\"10个泡泡糖\"", shown);
            Assert.Contains("注册成功", shown);
            Assert.Contains("UserSetting/Register/userNamelbl", shown);
            Account a = run.Server.Store.FindByPhone("13800000001");
            Assert.Equal(Store.Md5("secret123"), a.Password);
            Assert.Equal(10, a.Sweet);

            // The next start logs in with the stored uid and password.
            Assert.Contains("UserSetting/Register/userNamelbl label=\"" + a.Username + "\"", run.Play([.. Open, "show"]));
            // The second Play uses the same server and device, so it starts with the stored uid
            // login and not as a new guest.
            Assert.Contains("POST /login/uid -> result 1", run.ServerLog.ToString());
        }
    }

    [Fact]
    public void PhoneLoginRefusesAWrongPasswordThenSwitchesToTheAccount()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000002", "secret123", "老玩家");
            // Head 4 is expected to show as the sprite y-touxiang4.
            a.Head = 4;
            string output = run.Play([.. Open, .. PhoneLogin("13800000002", "wrong123"), "show",
                "type PasswordIpt secret123", "click NewLoginPanel/OKBtn", "wait 0.5", "show",
                "click UserNamePopup", "click 切换用户", "wait 0.2", "show",
                "click NewLoginPanel/closeBtn", "click UserPanel/closeBtn", "wait 0.3", "click friendBtn", "wait 0.5", "show"]);
            // Shows in order: 1 after the wrong password, 2 after the right one, 3 after picking
            // 切换用户 again, 4 on the friend page.
            string refused = GameRun.After(output, "show");
            Assert.Contains("WarningPopPanel/BG/Content label=\"" + Tip(Codes.WrongPassword) + "\"", refused);
            Assert.Contains("UI Root/NewLoginPanel", refused);
            string shown = GameRun.After(output, "show", 2);
            Assert.DoesNotContain("NewLoginPanel", shown);
            Assert.Contains("UserSetting/Register/userNamelbl label=\"老玩家\"", shown);
            Assert.Contains("LoginPanel/UserInfo/account label=\"老玩家\"", shown);
            Assert.Contains("LoginPanel/UserInfo/touXiangBtn sprite=y-touxiang4", shown);
            // The friend page shows the account's Ppid as the QR code label.
            Assert.Contains("findFriendPage/qrcodeLb label=\"" + a.Ppid + "\"", GameRun.After(output, "show", 4));
            // A second pick of the same entry opens the login panel again.
            Assert.Contains("UI Root/NewLoginPanel", GameRun.After(output, "show", 3));
        }
    }

    [Fact]
    public void AForgottenPasswordIsResetAndTheNewOneLogsIn()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000003", "old12345", "忘记者");
            string output = run.Play(
                Once(() => new[] { "type codeIpt " + Code(run, "13800000003"), "type passwordIpt new12345", "click CommitBtn", "wait 0.5", "show" }),
                [.. Open, "click UserNamePopup", "click 切换用户", "click forgetBtn", "show",
                 "type phoneNumIpt 13800000003", "click getCodeBtn", "click yesBtn"]);
            Assert.Contains("RegisterPanel/Title label=\"忘记用户名或密码\"", GameRun.After(output, "show"));
            Assert.Contains("ConfirmPanel/Des label=\"恭喜你，修改成功！\"", Last(output));
            Assert.Equal(Store.Md5("new12345"), a.Password);

            // A new start uses the device guest, so the phone login has to work with the reset
            // password.
            string shown = GameRun.After(run.Play([.. Open, .. PhoneLogin("13800000003", "new12345"), "show"]), "show");
            Assert.Contains("UserSetting/Register/userNamelbl label=\"忘记者\"", shown);
        }
    }

    [Fact]
    public void LogOutGoesBackToTheDeviceGuest()
    {
        using (GameRun run = new GameRun())
        {
            Bound(run, "13800000004", "secret123", "要走的人");
            string output = run.Play([.. Open, "show", .. PhoneLogin("13800000004", "secret123"),
                "click UnregisterBtn", "show", "click yesBtn", "wait 0.5", "show"]);
            // The guest's account line is taken from the first show, before the phone login, so it
            // can be compared after logging out.
            string guest = GameRun.After(output, "show").Split('\n').First(l => l.Contains("UserInfo/account label="));
            Assert.Contains("你确定要退出当前帐号吗？", GameRun.After(output, "show", 2));
            string shown = GameRun.After(output, "show", 3);
            Assert.Contains(guest, shown);
            Assert.Contains("UserSetting/UnRegister/RegisterBtn", shown);
            Assert.DoesNotContain("UserSetting/Register/", shown);
        }
    }

    [Fact]
    public void ChangeTheUserNameThroughTheCodePanels()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000005", "secret123", "旧名字");
            string output = run.Play(
                Once(() => new[] { "type codeIpt " + Code(run, a.Uid), "click GetCodePanel2/NextBtn", "wait 0.5",
                    "type NewNameIpt 新名字", "click ChangeNamePanel/OKBtn", "wait 0.5", "click UserPanel/CloseBtn", "show" }),
                [.. Open, .. PhoneLogin("13800000005", "secret123"), "click ChangeNameBtn",
                 "type GetCodePanel1/phoneNumIpt 13800000005", "click GetCodePanel1/NextBtn"]);
            Assert.Contains("LoginPanel/UserInfo/account label=\"新名字\"", Last(output));
            Assert.Equal("新名字", a.Username);
        }
    }

    [Fact]
    public void ChangeThePasswordThroughTheCodePanels()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000006", "secret123", "改密码");
            string output = run.Play(
                Once(() => new[] { "type codeIpt " + Code(run, a.Uid), "click GetCodePanel2/NextBtn", "wait 0.5", "show",
                    "type NewPasswordIpt better123", "click ChangePasswordPanel/OKBtn", "wait 0.5", "show" }),
                [.. Open, .. PhoneLogin("13800000006", "secret123"), "click ChangePasswordBtn",
                 "type GetCodePanel1/phoneNumIpt 13800000006", "click GetCodePanel1/NextBtn"]);
            Assert.Contains("UI Root/ChangePasswordPanel", GameRun.After(output, "show"));
            Assert.DoesNotContain("ChangePasswordPanel", GameRun.After(output, "show", 2));
            Assert.Equal(Store.Md5("better123"), a.Password);

            // The stored password is the new one: the next start logs in with it.
            Assert.Contains("UserSetting/Register/userNamelbl label=\"改密码\"", run.Play([.. Open, "show"]));
        }
    }

    [Fact]
    public void ChangeTheBoundPhone()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000007", "secret123", "换手机");
            string output = run.Play(
                Once(() => new[] { "type ChangeBindPanel/codeIpt " + Code(run, "13900000007"), "click ChangeBindPanel/CommitBtn", "wait 0.5", "show",
                    "click confirmBtn", "click SecurityBtn", "show" }),
                [.. Open, .. PhoneLogin("13800000007", "secret123"), "click SecurityBtn", "show", "click modifyBtn",
                 "click NextStepBtn", "type ChangeBindPanel/phoneNumIpt 13900000007", "click ChangeBindPanel/getCodeBtn", "click yesBtn"]);
            Assert.Contains("SecurityPanel/phoneNum label=\"13800000007\"", GameRun.After(output, "show"));
            Assert.Contains("ConfirmPanel/Des label=\"恭喜你，绑定成功！\"", GameRun.After(output, "show", 2));
            Assert.Contains("SecurityPanel/phoneNum label=\"13900000007\"", GameRun.After(output, "show", 3));
            Assert.Equal("13900000007", a.Phone);
        }
    }

    [Fact]
    public void SexAndAgeAreKeptByTheServerAndComeBackWithTheNextLogin()
    {
        using (GameRun run = new GameRun())
        {
            // This first run changes the device guest, which at that point is the only account, so
            // Single holds.
            run.Play([.. Open, "click femaleTG", "type ageIpt 25", "wait 0.5"]);
            Account a;
            lock (run.Server.Store.Sync)
            {
                a = run.Server.Store.Accounts.Values.Single();
                a.Phone = "13800000008";
                a.Password = Store.Md5("secret123");
            }
            // femaleTG is stored as sex 2.
            Assert.Equal(2, a.Sex);
            Assert.Equal(25, a.Age);

            // The device's guest is now bound, so the device starts as a new guest, then logs in.
            string output = run.Play([.. Open, "show", .. PhoneLogin("13800000008", "secret123"), "show"]);
            // maleTG on is the new guest's setting, not the bound account's.
            Assert.Contains("UserSetting/maleTG [on]", GameRun.After(output, "show"));
            string shown = GameRun.After(output, "show", 2);
            Assert.Contains("UserSetting/femaleTG [on]", shown);
            Assert.Contains("UserSetting/ageIpt input=\"25\"", shown);
        }
    }

    [Fact]
    public void ReadTheUserAgreement()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play([.. Open, "click policyLabel", "show", "click PolicyPanel/closeBtn", "show"]);
            string shown = GameRun.After(output, "show");
            Assert.Contains("PolicyPanel/titleLbl label=\"", shown);
            Assert.Contains("最终用户许可协议", shown);
            Assert.Contains("PolicyPanel/desLbl label=\"欢迎使用", shown);
            Assert.DoesNotContain("炸弹人大作战", shown);
            Assert.DoesNotContain("PolicyPanel", GameRun.After(output, "show", 2));
        }
    }

    /// <summary>
    /// The start program has no command for a slider, so the alpha slider is left alone.
    /// </summary>
    [Fact]
    public void SoundControlSideAndAlphaSettingsAreReadBackAfterARestart()
    {
        using (GameRun run = new GameRun())
        {
            // The typed alpha value is not applied: the check below expects 0.1, not 0.05.
            run.Play([.. Open, "click Tab2", "click BgSoundTg", "click GameSoundTg", "click Tab3", "click RightSp", "type alphaSlider 0.05"]);
            string output = run.Play([.. Open, "click Tab2", "show", "click Tab3", "show"]);
            string sound = GameRun.After(output, "show");
            Assert.Contains("GameSetting/BgSoundTg [off]", sound);
            Assert.Contains("GameSetting/GameSoundTg [off]", sound);
            string control = GameRun.After(output, "show", 2);
            Assert.Contains("OperationSetting/LeftSp [off]", control);
            Assert.Contains("OperationSetting/RightSp [on]", control);
            Assert.Contains("OperationSetting/RightBattleShow", control);
            Assert.DoesNotContain("OperationSetting/LeftBattleShow", control);
            Assert.Contains("OperationSetting/alphaSlider value=0.1", control);
        }
    }

    [Fact]
    public void ChangeTheAvatarIconAndTheLobbyIconFollows()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play([.. Open, "click IconBtn", "click iconList/item4", "wait 0.5", "show"]);
            string shown = GameRun.After(output, "show");
            Assert.Contains("LoginPanel/UserInfo/touXiangBtn sprite=y-touxiang4", shown);
            Assert.Contains("UserSetting/IconBtn sprite=y-touxiang4", shown);
            Assert.Contains("iconList/item4/selectedIcon", shown);
            Assert.Equal(4, run.Server.Store.Accounts.Values.Single().Head);
        }
    }

    [Fact]
    public void RegisterChecksPhoneAndCodeLengthsAndRefusesACodeSentForAnotherPhone()
    {
        using (GameRun run = new GameRun())
        {
            // The code is asked for 13800000021, but the later commands switch the field to
            // 13800000022, so the real code is checked against the wrong phone.
            string output = run.Play(
                Once(() => new[] { "type phoneNumIpt 13800000022", "type codeIpt 12345", "type passwordIpt secret123", "click CommitBtn", "wait 1", "show",
                    "type codeIpt " + Code(run, "13800000021"), "click CommitBtn", "wait 1", "show" }),
                [.. Open, "click RegisterBtn", "type phoneNumIpt 1380000002", "click getCodeBtn", "show",
                 "type phoneNumIpt 13800000021", "click getCodeBtn", "click yesBtn"]);
            string shortPhone = GameRun.After(output, "show");
            Assert.Contains("label=\"号码不正确!\"", shortPhone);
            Assert.DoesNotContain("DialogPanel", shortPhone);
            string shortCode = GameRun.After(output, "show", 2);
            Assert.Contains("label=\"验证码不正确!\"", shortCode);
            Assert.Contains("UI Root/RegisterPanel", shortCode);
            string refused = GameRun.After(output, "show", 3);
            Assert.Contains("label=\"" + Tip(Codes.BadCode) + "\"", refused);
            Assert.DoesNotContain("SignGotAwardPopPanel", refused);
            Assert.Contains("UserSetting/UnRegister/RegisterBtn", refused);
            // The ten-digit phone is refused in the game, so only one code request ever reaches
            // the server.
            Assert.Single(run.ServerLog.ToString().Split("POST /reg_auth_code").Skip(1));
            lock (run.Server.Store.Sync)
            {
                // The refused registration binds no phone to any account.
                Assert.All(run.Server.Store.Accounts.Values, a => Assert.Equal(string.Empty, a.Phone));
            }
        }
    }

    /// <summary>
    /// Next on the code panel waits for six digits; a code the server did not send for the account
    /// is refused and keeps the panel; the right one opens the password panel, which checks the length.
    /// </summary>
    [Fact]
    public void TheCodePanelsTakeOnlyTheAccountsCodeAndThePasswordPanelChecksTheLength()
    {
        using (GameRun run = new GameRun())
        {
            Account a = Bound(run, "13800000023", "secret123", "守规矩");
            string output = run.Play(
                Once(() => new[] { "type codeIpt 12345", "click GetCodePanel2/NextBtn", "type codeIpt " + Other(Code(run, a.Uid)),
                    "click GetCodePanel2/NextBtn", "wait 1", "show", "type codeIpt " + Code(run, a.Uid), "click GetCodePanel2/NextBtn",
                    "wait 0.5", "type NewPasswordIpt short1", "click ChangePasswordPanel/OKBtn", "wait 1", "show" }),
                [.. Open, .. PhoneLogin("13800000023", "secret123"), "click ChangePasswordBtn",
                 "type GetCodePanel1/phoneNumIpt 1380000002", "click GetCodePanel1/NextBtn", "show",
                 "type GetCodePanel1/phoneNumIpt 13800000023", "click GetCodePanel1/NextBtn"]);
            string shortPhone = GameRun.After(output, "show");
            Assert.Contains("label=\"号码不正确!\"", shortPhone);
            Assert.DoesNotContain("GetCodePanel2", shortPhone);
            Assert.Contains("not clickable: GetCodePanel2/NextBtn", GameRun.After(output, "click GetCodePanel2/NextBtn"));
            string refused = GameRun.After(output, "show", 2);
            Assert.Contains("label=\"" + Tip(Codes.BadCode) + "\"", refused);
            Assert.Contains("UI Root/GetCodePanel2", refused);
            string tooShort = GameRun.After(output, "show", 3);
            Assert.Contains("label=\"密码长度不对!\"", tooShort);
            Assert.Contains("UI Root/ChangePasswordPanel", tooShort);
            // The password that is too short is refused in the game and is never sent to the
            // server.
            Assert.DoesNotContain("update/password", run.ServerLog.ToString());
            Assert.Equal(Store.Md5("secret123"), a.Password);
        }
    }

    [Fact]
    public void PhoneLoginAsksOnlyForElevenDigitsAndNamesAnUnknownPhone()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play([.. Open, .. PhoneLogin("1380000003", "secret123"), "show",
                "type AccountIpt 13800000031", "click NewLoginPanel/OKBtn", "wait 1", "show"]);
            Assert.Contains("label=\"手机号不正确!\"", GameRun.After(output, "show"));
            string refused = GameRun.After(output, "show", 2);
            Assert.Contains("label=\"" + Tip(Codes.NoUser) + "\"", refused);
            Assert.Contains("UserSetting/UnRegister/RegisterBtn", refused);
            // The ten-digit number never reaches the server, so only the unknown eleven-digit one
            // is posted.
            Assert.Single(run.ServerLog.ToString().Split("POST /login/phone").Skip(1));
        }
    }
}
