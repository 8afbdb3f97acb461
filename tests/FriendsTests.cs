using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

/// <summary>
/// The lobby's Friend, friendBtn and Rank: relation lists, finding and following a player,
/// inviting phone contacts, and the leaderboards. The other players are made on the server before
/// the game starts; the game logs in as its device's guest account.
/// </summary>
public class FriendsTests
{
    /// <summary>
    /// Me writes this id into the game's data folder, so the guest the game logs in as is the one
    /// GuestFor(Device) returns here.
    /// </summary>
    const string Device = "friends-test-device";

    /// <summary>The game's own account: the guest of the device id written into its data folder.</summary>
    static Account Me(GameRun run)
    {
        // The folder has to exist before the id file is written, and both before Play, since the
        // game reads the id when it starts.
        Directory.CreateDirectory(run.DataDir);
        File.WriteAllText(Path.Combine(run.DataDir, "device_id.txt"), Device);
        return run.Server.Store.GuestFor(Device);
    }

    /// <summary>
    /// Players count as online unless told otherwise. An offline one gets a LastSeen one hour
    /// behind the store's clock, which the lists show as 离线.
    /// </summary>
    static Account Player(GameRun run, string name, int star, bool online = false)
    {
        Store store = run.Server.Store;
        Account a = store.GuestFor("device-" + name);
        a.Username = name;
        a.Star = star;
        if (!online)
        {
            a.LastSeen = store.Now.AddHours(-1);
        }
        return a;
    }

    static void Follow(GameRun run, Account from, Account to)
    {
        run.Server.Store.Follows.Add(new Follow() { From = from.Uid, To = to.Uid, Time = run.Server.Store.Now });
    }

    /// <summary>The labels of every shown object whose path ends with PATH, in order.</summary>
    static List<string> Labels(string shown, string path)
    {
        List<string> list = new List<string>();
        // The path is escaped, so names like "button (2)" match literally. Because it must be
        // followed directly by " label=", only objects whose path ends with it are matched. [^"]
        // also takes newlines, so a two-line label such as "关注\n7" comes back whole.
        foreach (Match m in Regex.Matches(shown, Regex.Escape(path) + " label=\"([^\"]*)\""))
        {
            list.Add(m.Groups[1].Value);
        }
        return list;
    }

    static int Requests(GameRun run, string path)
    {
        lock (run.ServerLog)
        {
            // " /" in front and " -> " behind pin the exact path, so a longer path that merely
            // contains it is not counted.
            return Regex.Matches(run.ServerLog.ToString(), " /" + Regex.Escape(path) + " -> ").Count;
        }
    }

    [Fact]
    public void RelationListsShowFollowsSortedPagedAndMutualFansEnemiesAndBlacklistWithCountsAndBadge()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Me(run);
            Account ann = Player(run, "Ann", 5);
            Account bea = Player(run, "Bea", 9);
            Account cid = Player(run, "Cid", 1, true);
            bea.BattleStarted = run.Server.Store.Now;
            foreach (Account a in new[] { ann, bea, cid, Player(run, "Dia", 3), Player(run, "Eli", 2), Player(run, "Fox", 4), Player(run, "Gus", 6) })
            {
                Follow(run, me, a);
            }
            Follow(run, ann, me);
            Follow(run, cid, me);
            Follow(run, Player(run, "Hal", 2), me);
            run.Server.Store.Enemies.Add(new Enemy() { Victim = me.Uid, Killer = Player(run, "Ivy", 7).Uid, KillNum = 4 });
            run.Server.Store.Blocks.Add(new Block() { Owner = me.Uid, Target = Player(run, "Jon", 2).Uid, Time = run.Server.Store.Now });

            string output = run.Play("wait 3", "click Friend", "wait 1", "show",
                "click nextBtn", "wait 0.5", "show",
                "click levelBtn", "wait 0.5", "show",
                "click stateBtn", "wait 0.5", "show",
                "click checkBox", "wait 0.5", "show",
                "click fansBtn", "wait 0.5", "show",
                "click enemyBtn", "wait 0.5", "show",
                "click blackBtn", "wait 0.5", "show");

            string first = GameRun.After(output, "show", 1);
            const string rows = "followPage/itemList/item/nameLb";
            Assert.Equal(new[] { "Ann", "Bea", "Cid", "Dia", "Eli", "Fox" }, Labels(first, rows));
            // Bea is offline by LastSeen but has a battle started, and the battle state is what
            // shows.
            Assert.Equal(new[] { "离线", "比赛中（个人）", "在线", "离线", "离线", "离线" }, Labels(first, "followPage/itemList/item/stateLb"));
            // The "\n" counts only the icon object itself, not paths beneath it: two icons for the
            // mutual pair Ann and Cid.
            Assert.Equal(2, Regex.Matches(first, "followPage/itemList/item/bouthIcon\n").Count);
            Assert.Equal(new[] { "关注\n7" }, Labels(first, "RelationPanel/followBtn/Label"));
            Assert.Equal(new[] { "粉丝\n3" }, Labels(first, "RelationPanel/fansBtn/Label"));
            Assert.Equal(new[] { "对手\n1" }, Labels(first, "RelationPanel/enemyBtn/Label"));
            Assert.Equal(new[] { "黑名单\n1" }, Labels(first, "RelationPanel/blackBtn/Label"));
            // The tip shows the three fans not yet read. Opening the fans page removes it and sets
            // FansReadAt.
            Assert.Equal(new[] { "3" }, Labels(first, "RelationPanel/fansTip/Label"));
            Assert.Equal(new[] { "1/2" }, Labels(first, "pageCtrlBox/Label"));

            string second = GameRun.After(output, "show", 2);
            Assert.Equal(new[] { "Gus" }, Labels(second, rows));
            Assert.Equal(new[] { "2/2" }, Labels(second, "pageCtrlBox/Label"));

            // Sorting by level is by Star, descending: 9, 6, 5, 4, 3, 2. That pushes Cid (1 star)
            // off the first page.
            Assert.Equal(new[] { "Bea", "Gus", "Ann", "Fox", "Dia", "Eli" }, Labels(GameRun.After(output, "show", 3), rows));
            // Online first, then in battle, then offline. The offline rows stay in follow order
            // (Ann, Dia, Eli, Fox), not in the star order of the view before.
            Assert.Equal(new[] { "Cid", "Bea", "Ann", "Dia", "Eli", "Fox" }, Labels(GameRun.After(output, "show", 4), rows));
            // The check box keeps only mutual follows, still in state order.
            Assert.Equal(new[] { "Cid", "Ann" }, Labels(GameRun.After(output, "show", 5), rows));

            string fans = GameRun.After(output, "show", 6);
            Assert.Equal(new[] { "Ann", "Cid", "Hal" }, Labels(fans, "fansPage/itemList/item/nameLb"));
            Assert.DoesNotContain("fansTip", fans);
            Assert.NotEqual(DateTime.MinValue, run.Server.Account(me.Uid).FansReadAt);

            string enemies = GameRun.After(output, "show", 7);
            Assert.Equal(new[] { "Ivy" }, Labels(enemies, "enemyPage/itemList/item/nameLb"));
            Assert.Equal(new[] { "4" }, Labels(enemies, "enemyPage/itemList/item/timesLb"));
            Assert.Equal(new[] { "Jon" }, Labels(GameRun.After(output, "show", 8), "blackPage/itemList/item/nameLb"));
        }
    }

    [Fact]
    public void ARelationRowOpensThePlayerCardAndUnfollowsOrUnblocksWithTheCountsFollowing()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Me(run);
            Account ann = Player(run, "Ann", 5);
            Follow(run, me, ann);
            Follow(run, me, Player(run, "Bob", 2));
            run.Server.Store.Blocks.Add(new Block() { Owner = me.Uid, Target = Player(run, "Jon", 2).Uid, Time = run.Server.Store.Now });

            string output = run.Play("wait 3", "click Friend", "wait 1",
                "click followPage/itemList/item", "wait 0.5", "show",
                "click followPage/itemList/item/followBtn", "wait 0.5", "show",
                "click blackBtn", "wait 0.5", "click blackPage/itemList/item/followBtn", "wait 0.5", "show");

            string card = GameRun.After(output, "show", 1);
            Assert.Equal(new[] { "Ann" }, Labels(card, "UserInfoPopPanel/frame/userInfoBox/nameLb"));
            // The card's id is the Ppid, not the Uid.
            Assert.Equal(new[] { ann.Ppid.ToString() }, Labels(card, "UserInfoPopPanel/frame/userInfoBox/idLb"));

            string unfollowed = GameRun.After(output, "show", 2);
            Assert.Equal(new[] { "Bob" }, Labels(unfollowed, "followPage/itemList/item/nameLb"));
            Assert.Equal(new[] { "关注\n1" }, Labels(unfollowed, "RelationPanel/followBtn/Label"));
            // The unfollow must reach the server, not only the list.
            Assert.False(run.Server.Store.IsFollowing(me.Uid, ann.Uid));

            string unblocked = GameRun.After(output, "show", 3);
            Assert.Equal(new[] { "黑名单为空" }, Labels(unblocked, "blackPage/Label"));
            Assert.Equal(new[] { "黑名单\n0" }, Labels(unblocked, "RelationPanel/blackBtn/Label"));
            Assert.Empty(run.Server.Store.Blocks);
        }
    }

    [Fact]
    public void FindAPlayerByNameAndFollowThemBesideOwnNumberAndInviteQr()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Me(run);
            Account kim = Player(run, "Kim", 5);

            string output = run.Play("wait 3", "click friendBtn", "wait 1", "show",
                "type inputBox Kim", "submit inputBox", "wait 0.5", "show",
                "click resultBox/followBtn", "wait 0.5", "show");

            string page = GameRun.After(output, "show", 1);
            Assert.Equal(new[] { me.Ppid.ToString() }, Labels(page, "findFriendPage/qrcodeLb"));
            Assert.Contains("findFriendPage/qrcodeImage\n", page);
            Assert.DoesNotContain("qrcodeImage/loading", page);
            // The QR image is fetched from the server's root path, and the loading child is gone
            // once it arrives.
            Assert.Matches("GET / -> image [0-9]+ bytes", run.ServerLog.ToString());

            string found = GameRun.After(output, "show", 2);
            Assert.Equal(new[] { "Kim" }, Labels(found, "resultBox/userInfoBox/nameLb"));
            Assert.Equal(new[] { kim.Ppid.ToString() }, Labels(found, "resultBox/userInfoBox/idLb"));
            Assert.Equal(new[] { "+关注" }, Labels(found, "resultBox/followBtn/Label"));

            string followed = GameRun.After(output, "show", 3);
            Assert.Equal(new[] { "已关注" }, Labels(followed, "resultBox/followBtn/Label"));
            Assert.Contains("关注完成！", followed);
            Assert.True(run.Server.Store.IsFollowing(me.Uid, kim.Uid));
        }
    }

    /// <summary>Empty, over 32 characters and unsafe names never reach the server; an unknown one does and is answered.</summary>
    [Fact]
    public void SearchRefusesEmptyTooLongAndUnsafeNamesAndSaysWhenNoOneHasTheName()
    {
        using (GameRun run = new GameRun())
        {
            Me(run);
            // The first three waits let each message show before the next search. 33 is the first
            // length over the 32 limit.
            string output = run.Play("wait 3", "click friendBtn", "wait 0.5",
                "type inputBox", "click searchBtn", "wait 0.2", "show",
                "type inputBox " + new string('x', 33), "click searchBtn", "wait 1.1", "show",
                "type inputBox Nobody", "click searchBtn", "wait 1.1", "show",
                "type inputBox admin", "click searchBtn", "wait 1.1", "show");

            Assert.Contains("输入不能为空哦！", GameRun.After(output, "show", 1));
            Assert.Contains("名字超过32个字的玩家还没有注册哦！", GameRun.After(output, "show", 2));
            string unknown = GameRun.After(output, "show", 3);
            Assert.Contains("用户不存在", unknown);
            Assert.DoesNotContain("resultBox", unknown);
            Assert.Contains("用户名包含敏感词汇！", GameRun.After(output, "show", 4));
            // Only "Nobody" reaches the server. Empty, too long and "admin" are all refused in the
            // game.
            Assert.Equal(1, Requests(run, "social/get_homepage_info_by_username"));
        }
    }

    [Fact]
    public void InviteAPhoneContactByTextAndClaimTheRewardForThem()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Me(run);
            Account bob = Player(run, "Bob", 3);
            // The account's phone holds digits only. The contact file writes the same number with
            // dashes, and it still has to match Bob.
            bob.Phone = "13800000002";
            File.WriteAllText(Path.Combine(run.DataDir, "contacts.txt"), "Bob,138-0000-0002\nZed,139 0000 0009\n");
            // Taken before Play, so the claim must raise Sweet by exactly InviteAwardSweet.
            int sweet = me.Sweet;

            string output = run.Play("wait 3", "click friendBtn", "wait 0.5", "click addressBtn", "wait 0.5", "show",
                "click inviteBtn", "wait 0.5", "show",
                "click invitedBtn", "wait 0.5", "show",
                "click AddressBookPopPanel/frame/closeBtn", "wait 0.3", "click addressBtn", "wait 0.5",
                "click invitedBtn", "wait 0.5", "show",
                "click rewardBtn", "wait 0.5", "show");

            string contacts = GameRun.After(output, "show", 1);
            Assert.Equal(new[] { "Bob", "Zed" }, Labels(contacts, "allList/Grid/item/nameLb"));
            // Zed has no account, so his state is empty.
            Assert.Equal(new[] { "用户名：Bob", "" }, Labels(contacts, "allList/Grid/item/stateLb"));
            Assert.Equal(new[] { "邀请" }, Labels(contacts, "allList/Grid/item/inviteBtn/Label"));

            string invited = GameRun.After(output, "show", 2);
            Assert.Equal(new[] { "已邀请" }, Labels(invited, "allList/Grid/item/inviteBtn/Label"));
            Assert.Contains("邀请成功", invited);
            string sent = File.ReadAllText(Path.Combine(run.DataDir, "sms_sent.txt"));
            // The sent text is the number in digits only, a tab, then a message naming the contact
            // and holding the inviter's invite link.
            Assert.StartsWith("13800000002\t", sent);
            Assert.Contains("Bob", sent);
            Assert.Contains(run.Server.InviteUrl(me), sent);

            string claimable = GameRun.After(output, "show", 3);
            Assert.Equal(new[] { "Bob" }, Labels(claimable, "invitedList/Grid/item/nameLb"));
            Assert.Equal(new[] { "领取奖励" }, Labels(claimable, "invitedList/Grid/item/rewardBtn/Label"));
            // A second opening in the same run lists the invited contact again, and claims there.
            Assert.Equal(new[] { "Bob" }, Labels(GameRun.After(output, "show", 4), "invitedList/Grid/item/nameLb"));

            // Claiming on the reopened panel, the second listing of Bob.
            Assert.Equal(new[] { "已领取" }, Labels(GameRun.After(output, "show", 5), "invitedList/Grid/item/rewardBtn/Label"));
            // The claim is keyed by the digits-only number.
            Assert.True(me.InviteClaims.ContainsKey("13800000002"));
            Assert.Equal(sweet + run.Server.Store.InviteAwardSweet, me.Sweet);
        }
    }

    /// <summary>
    /// A text the phone fails to send comes back through ImplResult as a failure; the contact stays
    /// marked as invited (a device setting), also after a restart.
    /// </summary>
    [Fact]
    public void AFailedTextIsReportedAndTheInvitedMarkOutlivesARestart()
    {
        using (GameRun run = new GameRun())
        {
            Me(run);
            // A phone field with no digits in it, so the text cannot be sent.
            File.WriteAllText(Path.Combine(run.DataDir, "contacts.txt"), "Zed,call me\n");

            string output = run.Play("wait 3", "click friendBtn", "wait 0.5", "click addressBtn", "wait 0.5",
                "click inviteBtn", "wait 1.2", "show");
            Assert.Contains("邀请失败", GameRun.After(output, "show"));
            // A failed text leaves no sent record.
            Assert.False(File.Exists(Path.Combine(run.DataDir, "sms_sent.txt")));

            // A second Play starts the game again on the same data folder. The mark, kept on the
            // device, still shows.
            output = run.Play("wait 3", "click friendBtn", "wait 0.5", "click addressBtn", "wait 0.5", "show");
            Assert.Equal(new[] { "已邀请" }, Labels(GameRun.After(output, "show"), "allList/Grid/item/inviteBtn/Label"));
        }
    }

    [Fact]
    public void LeaderboardsShowWhatTheServerHoldsAndARowOpensThatPlayersProfile()
    {
        using (GameRun run = new GameRun())
        {
            Store store = run.Server.Store;
            DateTime now = new DateTime(2026, 12, 16, 12, 0, 0);    // a Wednesday
            DateTime monday = now.AddDays(-2);
            DateTime lastWeek = now.AddDays(-5);
            // The clock is fixed before any account is made, because Player takes LastSeen from
            // it. The day boundary and the week from Monday are fixed with it.
            store.Clock = () => now;
            Account me = Me(run);
            Account ann = Player(run, "Ann", 12);
            Account bea = Player(run, "Bea", 7);
            Account cid = Player(run, "Cid", 3);
            // Ann's 10 kills fall in the week before and count only in the total.
            ann.Battles.Add(new Battle() { Time = now, Rank = 1, KillNum = 2 });
            ann.Battles.Add(new Battle() { Time = lastWeek, Rank = 1, KillNum = 10 });
            bea.Battles.Add(new Battle() { Time = monday, Rank = 2, KillNum = 5 });
            bea.Battles.Add(new Battle() { Time = now, Rank = 1, KillNum = 1 });
            cid.Battles.Add(new Battle() { Time = now, Rank = 3, KillNum = 4 });
            foreach (Account fan in new[] { me, bea, cid })
            {
                Follow(run, fan, ann);
            }
            Follow(run, cid, bea);
            // Likes count from Monday on. Cid has 2 (Ann today, Bea Monday) and Ann has 1. Bea's
            // only like is from the week before, so she is not listed.
            store.Likes.Add(new Like() { From = ann.Uid, To = cid.Uid, Time = now });
            store.Likes.Add(new Like() { From = bea.Uid, To = cid.Uid, Time = monday });
            store.Likes.Add(new Like() { From = cid.Uid, To = ann.Uid, Time = now });
            store.Likes.Add(new Like() { From = ann.Uid, To = bea.Uid, Time = lastWeek });

            string output = run.Play("wait 3", "click Rank", "wait 1", "show",
                "click RankPanel/Grid/button (2)", "wait 0.5", "show",
                "click killPage/Grid/button (1)", "wait 0.5", "show",
                "click killPage/Grid/button (2)", "wait 0.5", "show",
                "click killPage/Grid/button (1)", "wait 0.3", "show",
                "click RankPanel/Grid/button (3)", "wait 0.5", "show",
                "click RankPanel/Grid/button (4)", "wait 0.5", "show",
                "click RankPanel/Grid/button (5)", "wait 0.5", "show",
                "click mvpPage/Scroll View/itemList/item", "wait 1", "show");

            List<string> level = Labels(GameRun.After(output, "show", 1), "levelPage/Scroll View/itemList/item/nameLb");
            // The level list is Star descending and holds every account, the game's own guest
            // included.
            Assert.Equal(new[] { "Ann", "Bea", "Cid" }, level.GetRange(0, 3));
            Assert.Equal(store.Accounts.Count, level.Count);

            const string kill = "killPage/Scroll View/itemList/item/";
            string total = GameRun.After(output, "show", 2);
            Assert.Equal(new[] { "Ann", "Bea", "Cid" }, Labels(total, kill + "nameLb"));
            // Totals over all time: Ann 2+10=12, Bea 5+1=6, Cid 4.
            Assert.Equal(new[] { "12", "6", "4" }, Labels(total, kill + "totalLb"));
            string day = GameRun.After(output, "show", 3);
            Assert.Equal(new[] { "Cid", "Ann", "Bea" }, Labels(day, kill + "nameLb"));
            // Today only: Cid 4, Ann 2, Bea 1.
            Assert.Equal(new[] { "4", "2", "1" }, Labels(day, kill + "valueLb"));
            Assert.Equal(new[] { "单日数量" }, Labels(day, "killPage/titleBox/levelBtn/Label"));
            string week = GameRun.After(output, "show", 4);
            Assert.Equal(new[] { "Bea", "Cid", "Ann" }, Labels(week, kill + "nameLb"));
            // Since Monday: Bea 5+1=6, Cid 4, Ann 2.
            Assert.Equal(new[] { "6", "4", "2" }, Labels(week, kill + "valueLb"));
            // The day list again within 300 s comes from the game's cache.
            Assert.Equal(new[] { "Cid", "Ann", "Bea" }, Labels(GameRun.After(output, "show", 5), kill + "nameLb"));
            Assert.Equal(1, Requests(run, "social/get_kill_day_top"));

            string fans = GameRun.After(output, "show", 6);
            // Ann is followed by me, Bea and Cid, and Bea by Cid. Cid has no fans and is not
            // listed.
            Assert.Equal(new[] { "Ann", "Bea" }, Labels(fans, "fansPage/Scroll View/itemList/item/nameLb"));
            Assert.Equal(new[] { "3", "1" }, Labels(fans, "fansPage/Scroll View/itemList/item/totalLb"));
            string likes = GameRun.After(output, "show", 7);
            Assert.Equal(new[] { "Cid", "Ann" }, Labels(likes, "likePage/Scroll View/itemList/item/nameLb"));
            Assert.Equal(new[] { "2", "1" }, Labels(likes, "likePage/Scroll View/itemList/item/totalLb"));
            string mvp = GameRun.After(output, "show", 8);
            Assert.Equal(new[] { "Ann", "Bea" }, Labels(mvp, "mvpPage/Scroll View/itemList/item/nameLb"));
            // MVP counts first places over all time: Ann's two, Bea's one. Second and third places
            // count for nothing.
            Assert.Equal(new[] { "2", "1" }, Labels(mvp, "mvpPage/Scroll View/itemList/item/totalLb"));

            string profile = GameRun.After(output, "show", 9);
            // A row opens the player's profile in place of the leaderboard.
            Assert.DoesNotContain("RankPanel", profile);
            Assert.Equal(new[] { "Ann" }, Labels(profile, "PersonalCenterPanel/BG/homePage/userInfoBox/nameLb"));
        }
    }
}
