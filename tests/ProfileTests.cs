using System;
using System.IO;
using System.Linq;
using GameServer;
using LitJson;
using Xunit;

/// <summary>
/// The player pages: PersonalCenterPanel (home, stats, message board and like tabs) from the
/// lobby's UserInfo or a like head, and the player card UserInfoPopPanel from a search result or a
/// like row: what the game shows and what the server holds.
/// </summary>
public class ProfileTests
{
    /// <summary>
    /// The device id written to the data folder, so the game starts as the guest account the server
    /// already holds for this device.
    /// </summary>
    const string Device = "profile-test-device";

    /// <summary>
    /// The device's returning player: the data folder holds the device id, the server already has
    /// the guest account for it (100 beans).
    /// </summary>
    static Account Player(GameRun run)
    {
        // The folder has to exist before the id file is written into it.
        Directory.CreateDirectory(run.DataDir);
        File.WriteAllText(Path.Combine(run.DataDir, "device_id.txt"), Device);
        // These tests read and write Store fields only under Store.Sync.
        lock (run.Server.Store.Sync)
        {
            return run.Server.Store.GuestFor(Device);
        }
    }

    /// <summary>Another player, logged in once from their own device.</summary>
    static Account Other(GameRun run, string device, string name)
    {
        // Logs in through the server's own request path, so the account is created as a device
        // login creates it. The uid comes from the reply.
        JsonData login = Call(run, "imei_reg_login", "imei=" + device);
        Account a = run.Server.Account(login["uid"].ToString());
        lock (run.Server.Store.Sync)
        {
            // Renamed after the login, so the search and the pages in the tests show this name.
            a.Username = name;
        }
        return a;
    }

    static JsonData Call(GameRun run, string path, string body)
    {
        // Parameters go form-encoded in the POST body, with an empty query string.
        return run.Server.Dispatch(new Request(path, "POST", string.Empty, body));
    }

    /// <summary>
    /// What the n-th and the next show listed: a toast that follows a reply is on screen for 0.8 s
    /// from a moment that depends on the reply, so it is looked for in two shows 0.6 s apart.
    /// </summary>
    static string TwoShows(string output, int n)
    {
        // A toast counts as shown if it is in either show. With n = 4, the 4th and 5th shows are
        // searched as one text.
        return GameRun.After(output, "show", n) + GameRun.After(output, "show", n + 1);
    }

    static int Count(string shown, string text)
    {
        // Counts lines, not occurrences. Any longer path that contains the text also counts.
        return shown.Split('\n').Count(line => line.Contains(text));
    }

    [Fact]
    public void OwnProfileShowsNameNumberSexAvatarSignatureAndCountsFromTheServer()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account fan = Other(run, "fan-device", "粉丝甲");
            Account idol = Other(run, "idol-device", "偶像乙");
            lock (run.Server.Store.Sync)
            {
                me.Sex = 2;
                me.Head = 3;
                me.Intro = "每天都要开心";
            }
            Call(run, "social/follow_add", "uid=" + fan.Uid + "&fid=" + me.Uid);
            Call(run, "social/follow_add", "uid=" + me.Uid + "&fid=" + idol.Uid);
            // The same fan likes twice: the like count reaches 2 while the like heads list one
            // icon.
            Call(run, "social/like_add", "uid=" + fan.Uid + "&fid=" + me.Uid + "&type=1");
            Call(run, "social/like_add", "uid=" + fan.Uid + "&fid=" + me.Uid + "&type=1");

            // The waits let the start-up and the page's replies land before the show.
            string shown = GameRun.After(run.Play("wait 3", "click UserInfo", "wait 1.5", "show"), "show");
            string box = "UI Root/PersonalCenterPanel/BG/homePage/";
            Assert.Contains(box + "userInfoBox/nameLb label=\"" + me.Username + "\"", shown);
            Assert.Contains(box + "userInfoBox/idLb label=\"" + me.Ppid + "\"", shown);
            // The sprites follow Sex = 2 and Head = 3 set above.
            Assert.Contains(box + "userInfoBox/sexIcon sprite=g-nv", shown);
            Assert.Contains(box + "userInfoBox/headIcon sprite=y-touxiang3", shown);
            Assert.Contains(box + "userInfoBox/signatureLb label=\"每天都要开心\"", shown);
            Assert.Contains(box + "fansList/button (1)/valueLb label=\"1\"", shown);
            Assert.Contains(box + "fansList/button (2)/valueLb label=\"1\"", shown);
            Assert.Contains(box + "fansList/button (3)/valueLb label=\"2\"", shown);
            // Two likes from one player: count 2, but only one head in the icon list.
            Assert.Contains(box + "likeBox/countLb label=\"2\"", shown);
            Assert.Equal(1, Count(shown, box + "likeBox/iconList/item/headIcon"));
            // The owner's page: the signature input, no follow/block row.
            Assert.Contains(box + "inputText", shown);
            Assert.DoesNotContain(box + "btnList", shown);
        }
    }

    [Fact]
    public void EditedSignatureIsSentOnLeavingTheInputAndKeptByTheServer()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            // Clicking inputAddress takes focus off the signature input, and leaving it is what
            // sends the signature.
            string output = run.Play("wait 3", "click UserInfo", "wait 1.5",
                "click inputText", "type inputText 今天也要加油", "click inputAddress", "wait 1", "show");

            Assert.Contains("UI Root/PersonalCenterPanel/BG/homePage/tipBox", GameRun.After(output, "show"));
            lock (run.Server.Store.Sync)
            {
                Assert.Equal("今天也要加油", me.Intro);
            }
        }
    }

    [Fact]
    public void AnotherPlayersCardAndProfileTakeFreeLikesThenPaidOnesWhileOwnPageRefuses()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account other = Other(run, "other-device", "小明同学");
            lock (run.Server.Store.Sync)
            {
                other.Intro = "一起玩吧";
                other.Star = 5;
                // One free like a day, so the first like is free and the two after it are paid.
                run.Server.Store.FreeLikesPerDay = 1;
            }
            // Order: a like on the own page; then the search card; a free like; a paid like that
            // asks first; a ticked "don't ask again"; one more paid like; then the other player's
            // page.
            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click likeBox/likeBtn", "wait 0.5", "show",
                "click closeBtn", "click friendBtn", "wait 0.5", "type inputBox 小明同学", "click searchBtn", "wait 1",
                "click resultBox/userInfoBox/headIcon", "wait 1", "show",
                "click frame/likeBtn", "wait 1", "click frame/likeBtn", "wait 0.5", "show",
                "click LikeCheckPopPanel/frame/checkBox", "click LikeCheckPopPanel/frame/yesBtn", "wait 1",
                "click frame/likeBtn", "wait 1", "show",
                "click homeBtn", "wait 1.5", "show");

            // Liking one's own page only gives this toast. No like from me to me is checked for,
            // and none to the other player comes from it.
            Assert.Contains("在自恋的路上你已经没有对手了!", GameRun.After(output, "show", 1));

            string card = GameRun.After(output, "show", 2);
            string pop = "UI Root/UserInfoPopPanel/frame/";
            Assert.Contains(pop + "userInfoBox/nameLb label=\"小明同学\"", card);
            Assert.Contains(pop + "userInfoBox/idLb label=\"" + other.Ppid + "\"", card);
            Assert.Contains(pop + "userInfoBox/signatureLb label=\"一起玩吧\"", card);
            Assert.Contains(pop + "levelLb label=\"初级泡泡\"", card);
            Assert.Contains(pop + "countLb label=\"0\"", card);
            // Before any like the button shows g-xihuan2.
            Assert.Contains(pop + "likeBtn sprite=g-xihuan2", card);

            string free = GameRun.After(output, "show", 3);
            Assert.Contains(pop + "countLb label=\"1\"", free);
            // The trailing newline pins the sprite to g-xihuan exactly, since g-xihuan2 would also
            // contain it.
            Assert.Contains(pop + "likeBtn sprite=g-xihuan\n", free);
            // The second click, the first paid like, is still waiting on the confirmation, so the
            // count is still 1.
            Assert.Contains("UI Root/LikeCheckPopPanel/frame/yesBtn", free);

            // "Don't ask again" was ticked with the first paid like: the next one goes straight out.
            string paid = GameRun.After(output, "show", 4);
            Assert.Contains(pop + "countLb label=\"3\"", paid);
            Assert.DoesNotContain("LikeCheckPopPanel", paid);

            string page = GameRun.After(output, "show", 5);
            string home = "UI Root/PersonalCenterPanel/BG/homePage/";
            Assert.Contains(home + "userInfoBox/nameLb label=\"小明同学\"", page);
            // g-guanzhu marks a player not yet followed.
            Assert.Contains(home + "btnList/button (1) sprite=g-guanzhu", page);
            Assert.Contains(home + "likeBox/countLb label=\"3\"", page);
            Assert.Contains(home + "likeBox/iconList/item/headIcon", page);
            Assert.DoesNotContain(home + "inputText", page);

            lock (run.Server.Store.Sync)
            {
                // Likes are listed in the order added: the free one, then the two paid ones.
                Assert.Equal(new[] { false, true, true }, run.Server.Store.Likes.Where(l => l.From == me.Uid && l.To == other.Uid).Select(l => l.Paid));
                // Only the two paid likes cost beans, from the guest's 100. With PaidLikeBean 5
                // that leaves 90.
                Assert.Equal(100 - 2 * run.Server.Store.PaidLikeBean, me.Bean);
            }
        }
    }

    /// <summary>
    /// First start: follow, subscribe and a remark (refused before the follow). A restart then
    /// shows what the server kept, and undoes it: unsubscribe, unfollow, block.
    /// </summary>
    [Fact]
    public void FollowSubscribeAndRemarkAreKeptThenUnsubscribeUnfollowAndBlock()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account other = Other(run, "other-device", "小红");
            // The other player's like puts their head on my page, which is how the game reaches
            // their page.
            Call(run, "social/like_add", "uid=" + other.Uid + "&fid=" + me.Uid + "&type=1");
            string home = "UI Root/PersonalCenterPanel/BG/homePage/";

            // Menu button (2) is the remark. It is tried before the follow, then follow (button 1)
            // and subscribe (menu button 1) come before the remark is tried again.
            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click likeBox/iconList/item", "wait 1.5",
                "click btnList/button (5)", "wait 0.5", "click menuListBox/Grid/button (2)", "wait 0.5", "show",
                "click btnList/button (1)", "wait 1", "click btnList/button (5)", "wait 0.5", "show",
                "click menuListBox/Grid/button (1)", "wait 1",
                "click btnList/button (5)", "click menuListBox/Grid/button (2)", "wait 0.3",
                "type RemarkEditPopPanel/frame/userName 老同学", "click RemarkEditPopPanel/frame/saveBtn", "wait 1", "show");

            string refused = GameRun.After(output, "show", 1);
            Assert.Contains("先关注才能改备注", refused);
            Assert.DoesNotContain("RemarkEditPopPanel", refused);
            string followed = GameRun.After(output, "show", 2);
            Assert.Contains(home + "btnList/button (1) sprite=g-yiguanzhu", followed);
            Assert.Contains(home + "menuListBox/Grid/button (1)/Label label=\"订阅\"", followed);
            string saved = GameRun.After(output, "show", 3);
            Assert.DoesNotContain("RemarkEditPopPanel", saved);
            lock (run.Server.Store.Sync)
            {
                // The remark is stored on the follow record, so it needs the follow to exist.
                Assert.Equal("老同学", run.Server.Store.GetFollow(me.Uid, other.Uid).Remark);
                Assert.Contains(other.Uid, me.Subscriptions);
            }

            // A second Play in the same run is a restart of the game against the same server
            // state.
            output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click likeBox/iconList/item", "wait 1.5",
                "click btnList/button (5)", "wait 0.8", "show",
                "click menuListBox/Grid/button (1)", "wait 0.5", "click btnList/button (1)", "wait 1", "show",
                "click btnList/button (4)", "wait 0.3", "show", "click MiniDialogPopPanel/frame/yesBtn", "wait 0.5", "show", "wait 0.6", "show");

            string kept = GameRun.After(output, "show", 1);
            Assert.Contains(home + "userInfoBox/remarkLb label=\"(老同学)\"", kept);
            Assert.Contains(home + "btnList/button (1) sprite=g-yiguanzhu", kept);
            Assert.Contains(home + "menuListBox/Grid/button (1)/Label label=\"取消订阅\"", kept);
            Assert.Contains(home + "btnList/button (1) sprite=g-guanzhu", GameRun.After(output, "show", 2));
            Assert.Contains("UI Root/MiniDialogPopPanel/frame/contentLb label=\"[439B9E]你确定要把[F0384A]小红[-]加入", GameRun.After(output, "show", 3));
            // Shows 4 and 5, 0.6 s apart.
            Assert.Contains("已经加入黑名单!", TwoShows(output, 4));
            lock (run.Server.Store.Sync)
            {
                Assert.False(run.Server.Store.IsFollowing(me.Uid, other.Uid));
                Assert.Empty(me.Subscriptions);
                Assert.True(run.Server.Store.IsBlocked(me.Uid, other.Uid));
            }
        }
    }

    [Fact]
    public void StatsTabShowsTierTechniqueDataPagesGameLogAndHelp()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            // Two results: rank 1 with 1500 points and 3 kills, then rank 5 with 300 points.
            Call(run, "single/free_combat", "uid=" + me.Uid + "&rank=1&score=1500&kill_num=3&die_num=0&prop_num=20&help_num=1&multi_kill_max=2");
            Call(run, "single/free_combat", "uid=" + me.Uid + "&rank=5&score=300&kill_num=0&die_num=2&prop_num=4");
            JsonData technique = Call(run, "social/game_technique_report", "uid=" + me.Uid);

            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click tabBtn (3)", "wait 1", "show",
                "click tabBtnList/tabBtn (2)", "wait 1.2", "show",
                "click dataBtnList/button (2)", "wait 1", "show",
                "click helpBtn", "wait 0.5", "show",
                "click TechniqueScoreHelpPopPanel/frame/closeBtn", "click tabBtnList/tabBtn (3)", "wait 1", "show");

            string page = "UI Root/PersonalCenterPanel/BG/militaryExploitsPage/";
            string tier = GameRun.After(output, "show", 1);
            Assert.Contains(page + "levelInfoPage/nameLb label=\"见习泡泡\"", tier);
            // The tier page starts on the first of 12.
            Assert.Contains(page + "levelInfoPage/pageCtrlBox/Label label=\"1/12\"", tier);
            // Two stars of the tier's three are lit.
            Assert.Equal(3, tier.Split('\n').Count(line => line.EndsWith("/iconBg")));
            Assert.Equal(2, Count(tier, "/iconBg/icon"));

            string detail = GameRun.After(output, "show", 2);
            Assert.Contains(page + "detailPage/Sprite/scoreLb label=\"" + technique["technique_score"] + "\"", detail);
            int attack = (int)Math.Floor(double.Parse(technique["attack"].ToString()));
            // The attack bar shows floor(attack) + 1 sprites. An attack of 2.7 gives 3.
            Assert.Equal(attack + 1, Count(detail, "detailPage/Texture/grid (4)/Sprite ("));
            // Two games were played. The 50% is taken over those two.
            Assert.Contains(page + "detailPage/teamDataList/item (1) label=\"2\"", detail);
            Assert.Contains(page + "detailPage/teamDataList/item (2) label=\"50%\"", detail);
            Assert.Contains("dataList/item (1)/valueLb label=\"2\"", detail);
            // 1500 is the higher of the two scores, not their sum of 1800.
            Assert.Contains("dataList/item (6)/valueLb label=\"1500\"", detail);
            Assert.DoesNotContain("暂无比赛数据", detail);

            string advanced = GameRun.After(output, "show", 3);
            Assert.Contains("dataList/item (1)/Label label=\"金豆：\"", advanced);
            Assert.Contains("dataList/item (1)/valueLb label=\"" + me.Bean + "\"", advanced);
            Assert.Contains("dataList/item (2)/levelIcon/Label label=\"见习泡泡\"", advanced);

            Assert.Contains("UI Root/TechniqueScoreHelpPopPanel/frame/titleLb label=\"技术分说明\"", GameRun.After(output, "show", 4));

            string log = GameRun.After(output, "show", 5);
            Assert.DoesNotContain("TechniqueScoreHelpPopPanel", log);
            // One log row per free_combat call, both under my name.
            Assert.Equal(2, Count(log, "gameLogPage/Scroll View/itemList/item/nameLb label=\"" + me.Username + "\""));
            Assert.Contains("itemList/item/Label (4) label=\"1500\"", log);
            Assert.Contains("itemList/item/Label (4) label=\"300\"", log);
            Assert.Contains("itemList/item/Label (3) label=\"5\"", log);
        }
    }

    [Fact]
    public void MessageBoardListsLeavesLikesReportsAndDeletesMessages()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account other = Other(run, "other-device", "留言板主");
            Call(run, "social/like_add", "uid=" + other.Uid + "&fid=" + me.Uid + "&type=1");
            // Posted by the board owner on their own board (uid = fid). The returned id finds it
            // in the store later.
            int theirs = (int)Call(run, "social/message_add", "uid=" + other.Uid + "&fid=" + other.Uid + "&content=欢迎留言")["message_id"];

            // The like head leads to the other player's page, and tab (4) is the message board.
            // The report is sent without picking a reason.
            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click likeBox/iconList/item", "wait 1.5",
                "click tabBtn (4)", "wait 1", "show",
                "click oneItem/likeBtn", "wait 1", "click oneItem/reportBtn", "wait 0.6", "show",
                "click MessageReportPopPanel/frame/sendBtn", "wait 1", "show",
                "type messageBoardPage/inputBox 路过留个言", "click messageBoardPage/sendBtn", "wait 1", "show",
                "click oneItem/deleteBtn", "wait 1", "show");

            string item = "UI Root/PersonalCenterPanel/BG/messageBoardPage/Scroll View/itemList/oneItem/";
            string list = GameRun.After(output, "show", 1);
            Assert.Contains(item + "nameLb label=\"留言板主\"", list);
            Assert.Contains(item + "contentLb label=\"欢迎留言\"", list);
            // Viewed by another player, someone else's message has no delete button.
            Assert.DoesNotContain(item + "deleteBtn", list);
            // All messages fit on one page, so the list ends with "暂无更多".
            Assert.Contains("moreItem/nameLb label=\"暂无更多\"", list);

            string report = GameRun.After(output, "show", 2);
            Assert.Contains(item + "likeBtn/Label label=\"1\"", report);
            Assert.Contains("UI Root/MessageReportPopPanel/frame/nameLb label=\"留言板主\"", report);
            Assert.DoesNotContain("MessageReportPopPanel", GameRun.After(output, "show", 3));

            string left = GameRun.After(output, "show", 4);
            Assert.Equal(2, Count(left, item + "contentLb"));
            // The newest message is listed first.
            Assert.True(left.IndexOf("label=\"路过留个言\"") < left.IndexOf("label=\"欢迎留言\""));
            Assert.Equal(1, Count(left, item + "deleteBtn"));
            // Sending clears the input.
            Assert.Contains("UI Root/PersonalCenterPanel/BG/messageBoardPage/inputBox sprite=g-shurukuang input=\"\"", left);

            string deleted = GameRun.After(output, "show", 5);
            Assert.Equal(1, Count(deleted, item + "contentLb"));
            Assert.Contains(item + "contentLb label=\"欢迎留言\"", deleted);

            lock (run.Server.Store.Sync)
            {
                Message m = run.Server.Store.Messages.Single(one => one.Id == theirs);
                Assert.Contains(me.Uid, m.LikedBy);
                // This is the reason recorded when the report popup is sent with no choice made.
                Assert.Equal("涉嫌色情", m.Reports[me.Uid]);
                Message mine = run.Server.Store.Messages.Single(one => one.Author == me.Uid);
                Assert.Equal("路过留个言", mine.Content);
                // Deleting only marks the message. It stays in the store but is no longer listed.
                Assert.True(mine.Deleted);
            }
        }
    }

    [Fact]
    public void LikePageListsWhoLikedInTotalAndThisWeekAndOpensTheirCard()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account often = Other(run, "often-device", "常客");
            Account once = Other(run, "once-device", "旧友");
            Call(run, "social/like_add", "uid=" + often.Uid + "&fid=" + me.Uid + "&type=1");
            Call(run, "social/like_add", "uid=" + often.Uid + "&fid=" + me.Uid + "&type=1");
            lock (run.Server.Store.Sync)
            {
                // The day before this week's start: the like counts in the total but not in this
                // week.
                DateTime lastWeek = Store.WeekStart(DateTime.Now).AddDays(-1);
                run.Server.Store.Likes.Add(new Like() { From = once.Uid, To = me.Uid, Time = lastWeek });
            }

            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click openLikeBtn", "wait 1", "show",
                "click likeBox/tabBtnList/tabBtn (1)", "wait 1", "show",
                "click listBox/itemList/item/headIcon", "wait 1", "show");

            string row = "UI Root/PersonalCenterPanel/BG/likePage/listBox/itemList/item/";
            string total = GameRun.After(output, "show", 1);
            // 2 likes from 常客 plus 1 from 旧友 gives 3.
            Assert.Contains("UI Root/PersonalCenterPanel/BG/likePage/likeBox/countLb label=\"3\"", total);
            Assert.DoesNotContain("BG/homePage", total);
            Assert.Equal(2, Count(total, row + "Label"));
            // 常客, with 2 likes, is listed above 旧友.
            Assert.True(total.IndexOf(row + "Label label=\"常客\"") < total.IndexOf(row + "Label label=\"旧友\""));
            Assert.Contains(row + "countLb label=\"2\"", total);
            Assert.Contains(row + "countLb label=\"1\"", total);

            string week = GameRun.After(output, "show", 2);
            // Only the two likes from this week count here.
            Assert.Contains("UI Root/PersonalCenterPanel/BG/likePage/likeBox/countLb label=\"2\"", week);
            Assert.Equal(1, Count(week, row + "Label"));
            Assert.Contains(row + "Label label=\"常客\"", week);

            Assert.Contains("UI Root/UserInfoPopPanel/frame/userInfoBox/nameLb label=\"常客\"", GameRun.After(output, "show", 3));
        }
    }

    [Fact]
    public void BannedSignatureAndPaidLikeWithoutBeansAreRefused()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account other = Other(run, "other-device", "路人");
            lock (run.Server.Store.Sync)
            {
                me.Intro = "原来的签名";
                me.Bean = 0;
                // No free likes and no beans, so a like has to be paid and cannot be.
                run.Server.Store.FreeLikesPerDay = 0;
                // A like from the other player lists them on my like page, and that row leads to
                // their card.
                run.Server.Store.Likes.Add(new Like() { From = other.Uid, To = me.Uid, Time = DateTime.Now });
            }

            string output = run.Play("wait 3", "click UserInfo", "wait 1.5",
                "click inputText", "type inputText 我是GM", "click inputAddress", "wait 0.5", "show",
                "click openLikeBtn", "wait 1", "click listBox/itemList/item/headIcon", "wait 1",
                "click frame/likeBtn", "wait 0.3", "click LikeCheckPopPanel/frame/yesBtn", "wait 0.5", "show", "wait 0.6", "show");

            Assert.Contains("UI Root/WarningPopPanel/BG/Content label=\"个性签名包含敏感词汇！\"", GameRun.After(output, "show", 1));
            string card = GameRun.After(output, "show", 2);
            Assert.Contains("UI Root/UserInfoPopPanel/frame/userInfoBox/nameLb label=\"路人\"", card);
            Assert.Contains("UI Root/UserInfoPopPanel/frame/countLb label=\"0\"", card);
            // Shows 2 and 3, 0.6 s apart.
            Assert.Contains("UI Root/WarningPopPanel/BG/Content label=\"金豆不足\"", TwoShows(output, 2));
            lock (run.Server.Store.Sync)
            {
                // Neither refusal changes the server's data.
                Assert.Equal("原来的签名", me.Intro);
                Assert.Equal(0, me.Bean);
                Assert.DoesNotContain(run.Server.Store.Likes, l => l.From == me.Uid);
            }
        }
    }

    [Fact]
    public void MessageBoardLoadsTheNextPageRefusesAnEmptyMessageAndARepeatedReport()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account other = Other(run, "other-device", "话痨");
            Call(run, "social/like_add", "uid=" + other.Uid + "&fid=" + me.Uid + "&type=1");
            int newest = 0;
            // Eleven messages: one more than the first page shows.
            for (int i = 1; i <= 11; i++)
            {
                newest = (int)Call(run, "social/message_add", "uid=" + other.Uid + "&fid=" + other.Uid + "&content=第" + i + "条")["message_id"];
            }
            // The newest message, listed first, is already reported by me, so the game's report on
            // the first item is a repeat.
            Call(run, "social/message_report", "uid=" + me.Uid + "&message_id=" + newest + "&content=广告欺诈");

            string output = run.Play("wait 3", "click UserInfo", "wait 1.5", "click likeBox/iconList/item", "wait 1.5",
                "click tabBtn (4)", "wait 1", "show",
                "click moreItem", "wait 1", "show",
                "click messageBoardPage/sendBtn", "wait 0.5", "show",
                "wait 0.6", "click oneItem/reportBtn", "wait 0.5", "show", "wait 0.6", "show");

            string item = "UI Root/PersonalCenterPanel/BG/messageBoardPage/Scroll View/itemList/oneItem/contentLb";
            string first = GameRun.After(output, "show", 1);
            // The first page holds the 10 newest messages, 第11条 down to 第2条.
            Assert.Equal(10, Count(first, item));
            Assert.Contains("label=\"第11条\"", first);
            Assert.DoesNotContain("label=\"第1条\"", first);
            Assert.Contains("moreItem/nameLb label=\"加载更多\"", first);

            string more = GameRun.After(output, "show", 2);
            // "加载更多" adds the one oldest message, and then the list ends.
            Assert.Equal(11, Count(more, item));
            Assert.Contains("label=\"第1条\"", more);
            Assert.Contains("moreItem/nameLb label=\"暂无更多\"", more);

            Assert.Contains("留言不能为空!", GameRun.After(output, "show", 3));
            string again = TwoShows(output, 4);
            Assert.Contains("已经举报过了!", again);
            Assert.DoesNotContain("MessageReportPopPanel", again);
            lock (run.Server.Store.Sync)
            {
                Assert.DoesNotContain(run.Server.Store.Messages, m => m.Author == me.Uid);
            }
        }
    }
}
