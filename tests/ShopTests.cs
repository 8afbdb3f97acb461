using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GameServer;
using Xunit;

/// <summary>
/// The daily sign-in (SignBtn, or the start-up notify id 6), the Magic Room shop (MagicHouseBtn)
/// and the share page (ShareBtn): what the game shows and what the server holds for the account.
/// </summary>
public class ShopTests
{
    const string Device = "shop-test-device";

    /// <summary>
    /// The device's returning player: the data folder holds the device id, the server already has
    /// the guest account for it (100 beans, no sweets).
    /// </summary>
    static Account Player(GameRun run)
    {
        Directory.CreateDirectory(run.DataDir);
        File.WriteAllText(Path.Combine(run.DataDir, "device_id.txt"), Device);
        lock (run.Server.Store.Sync)
        {
            // Beans and sweets are set here, so the sums below start from 100 and 0.
            Account a = run.Server.Store.GuestFor(Device);
            a.Bean = 100;
            a.Sweet = 0;
            return a;
        }
    }

    static SortedSet<int> SignedDays(GameRun run, Account a)
    {
        lock (run.Server.Store.Sync)
        {
            SortedSet<int> days;
            // A copy made under the lock, so it can be compared after the lock is released. A
            // month with no signing gives an empty set.
            return a.Signed.TryGetValue(Store.MonthKey(DateTime.Now), out days) ? new SortedSet<int>(days) : new SortedSet<int>();
        }
    }

    /// <summary>The first award of a day of this month as the game names it ("40个金豆").</summary>
    static Award DayAward(GameRun run, int day)
    {
        return run.Server.Data.SignMonth(DateTime.Now.Month).First(d => d.Day == day).Awards[0];
    }

    static string Named(Award w)
    {
        // Type 1 is beans. Any other type is named as sweets.
        return w.Num + "个" + (w.Type == 1 ? "金豆" : "泡泡糖");
    }

    static int BeanOf(Award w)
    {
        // Only bean awards change Bean.
        return w.Type == 1 ? w.Num : 0;
    }

    [Fact]
    public void SignInTodayFromTheStartUpNotifyMarksTheDayAndShowsTheAward()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            int today = DateTime.Now.Day;
            Award award = DayAward(run, today);
            // The two OKBtn clicks step through the start-up notices. The second one opens the
            // sign-in panel. Pressing signBtn again, then the award item, opens the currency
            // pop-up.
            string output = run.Play("wait 3", "click OKBtn", "wait 0.5", "click OKBtn", "wait 1", "show",
                "click signBtn", "wait 0.5", "show",
                "click signBtn", "click SignGotAwardPopPanel/frame/Grid/item", "wait 0.3", "show");

            string opened = GameRun.After(output, "show", 1);
            Assert.Contains("UI Root/SignPanel/signBtn/Label label=\"签到\"", opened);
            Assert.Contains("连续签到：0天", opened);
            // Today counts as missed until signed. On the 15th that is 15 before signing and 14
            // after.
            Assert.Contains("漏签天数：[FF0000]" + today + "[-]天", opened);

            string signed = GameRun.After(output, "show", 2);
            Assert.Contains("UI Root/SignPanel/Grid/item (" + today + ")/hadSignIcon", signed);
            // Only today is marked.
            Assert.Equal(1, signed.Split('\n').Count(l => l.EndsWith("/hadSignIcon")));
            Assert.Contains("UI Root/SignPanel/signBtn/Label label=\"已签\"", signed);
            Assert.Contains("连续签到：1天", signed);
            Assert.Contains("漏签天数：[FF0000]" + (today - 1) + "[-]天", signed);
            Assert.Contains("UI Root/SignGotAwardPopPanel/frame/Grid/item/Label label=\"" + Named(award) + "\"", signed);

            string again = GameRun.After(output, "show", 3);
            Assert.Contains("label=\"奖励已领取\"", again);
            Assert.Contains("UI Root/MoneyContentPopPanel/frame/nameLb label=\"" + (award.Type == 1 ? "金豆" : "泡泡糖") + "\"", again);
            Assert.Equal(new[] { today }, SignedDays(run, me));
            Assert.Equal(100 + BeanOf(award), me.Bean);

            // Signed today: the next start's notices end without the sign-in panel.
            output = run.Play("wait 3", "click OKBtn", "wait 0.5", "click OKBtn", "wait 1", "show");
            // The notice list is fetched once per start, so two starts give two fetches. The
            // second start's notices do not open the sign-in panel.
            Assert.Equal(2, run.ServerLog.ToString().Split('\n').Count(l => l.Contains("/social/get_notify_list -> result 1")));
            Assert.DoesNotContain("SignPanel", GameRun.After(output, "show"));
        }
    }

    /// <summary>Needs a past day of this month, so on the 1st there is nothing to make up.</summary>
    [Fact]
    public void MakeUpYesterdayCostsBeansAndWithoutThemWarns()
    {
        int today = DateTime.Now.Day;
        // On the 1st there is no earlier day of the month to make up.
        if (today == 1)
        {
            return;
        }
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            // Fewer beans than one make-up costs.
            me.Bean = 5;
            // The price the game asks for this make-up, as the sum of SignBase and SignMultiple. A
            // base of 10 and a multiple of 5 would make 15.
            int cost = run.Server.Store.SignBase + run.Server.Store.SignMultiple;
            string[] makeUp = { "click SignBtn", "wait 0.5", "click Grid/item (" + (today - 1) + ")", "click signBtn", "wait 0.2", "show", "click buyBtn", "wait 0.4", "show" };

            // The beans come in while the game runs; the sign-in panel reads them when it opens.
            bool paid = false;
            // Runs once. After the first pass is refused, beans go up to 100 and the make-up is
            // played again. Later calls return null.
            string output = run.Play(sofar =>
            {
                if (paid)
                {
                    return null;
                }
                paid = true;
                lock (run.Server.Store.Sync)
                {
                    me.Bean = 100;
                }
                // The panel is closed and reopened, so it reads the new balance.
                return new[] { "click SignPanel/closeBtn" }.Concat(makeUp).ToArray();
            }, new[] { "wait 3" }.Concat(makeUp).ToArray());

            string asked = GameRun.After(output, "show", 1);
            Assert.Contains("UI Root/SignPanel/signBtn/Label label=\"补签\"", asked);
            Assert.Contains("label=\"补签需要消耗" + cost + "个金豆\n是否补签?\"", asked);
            Assert.Contains("拥有金豆数量：[FF0000]5[-]", asked);
            string refused = GameRun.After(output, "show", 2);
            Assert.Contains("label=\"金豆不足" + cost + "!\"", refused);
            Assert.DoesNotContain("SignByMoneyPopPanel", refused);
            Assert.DoesNotContain("hadSignIcon", refused);

            Assert.Contains("拥有金豆数量：[439B9EFF]100[-]", GameRun.After(output, "show", 3));
            string done = GameRun.After(output, "show", 4);
            Assert.Contains("UI Root/SignPanel/Grid/item (" + (today - 1) + ")/hadSignIcon", done);
            Assert.Contains("UI Root/SignPanel/signBtn/Label label=\"已签\"", done);
            // Yesterday is filled, but today is still missed. On the 15th that leaves 14.
            Assert.Contains("漏签天数：[FF0000]" + (today - 1) + "[-]天", done);
            Assert.Contains("UI Root/SignGotAwardPopPanel/frame/Grid/item/Label label=\"" + Named(DayAward(run, today - 1)) + "\"", done);
            // Only the second try reaches the server. The refused one is stopped by the game.
            Assert.Single(run.ServerLog.ToString().Split('\n'), l => l.Contains("/social/sign_for_month"));
            Assert.Equal(new[] { today - 1 }, SignedDays(run, me));
            // 100, minus the make-up price, plus the beans of yesterday's award.
            Assert.Equal(100 - cost + BeanOf(DayAward(run, today - 1)), me.Bean);
        }
    }

    [Fact]
    public void ChestOpensWhenTheSignedDaysReachItAndIsClaimedOnce()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            int today = DateTime.Now.Day;
            SignChest chest = run.Server.Data.ChestMonth(DateTime.Now.Month)[0];
            // SignDays − 1 days other than today are signed, so today's sign-in is the one that
            // reaches the chest.
            me.Signed[Store.MonthKey(DateTime.Now)] = new SortedSet<int>(Enumerable.Range(1, 31).Where(d => d != today).Take(chest.SignDays - 1));
            // awradBtn is pressed three times: while locked, once to claim, and after the claim.
            string output = run.Play("wait 3", "click SignBtn", "wait 0.5", "show", "click moreAwardBox/Grid/item (1)", "click awradBtn",
                "click SignAccumulativeAwardPanel/frame/closeBtn", "click signBtn", "wait 0.5", "show", "click moreAwardBox/Grid/item (1)", "wait 0.1", "show",
                "click awradBtn", "wait 0.4", "show", "click moreAwardBox/Grid/item (1)", "click awradBtn");

            string locked = GameRun.After(output, "show", 1);
            Assert.DoesNotContain("moreAwardBox/Grid/item (1)/effect", locked);
            // The first press, before the chest is reached, is refused.
            Assert.Contains("not clickable: awradBtn", GameRun.After(output, "click awradBtn", 1));
            Assert.Contains("moreAwardBox/Grid/item (1)/effect", GameRun.After(output, "show", 2));
            string opened = GameRun.After(output, "show", 3);
            Assert.Contains("UI Root/SignAccumulativeAwardPanel/frame/titleLb label=\"累计签到" + chest.SignDays + "天\"", opened);
            Assert.Contains("UI Root/SignAccumulativeAwardPanel/frame/Grid/item/Label label=\"" + Named(chest.Awards[0]) + "\"", opened);
            string claimed = GameRun.After(output, "show", 4);
            Assert.Contains("label=\"领取成功！\"", claimed);
            Assert.DoesNotContain("SignAccumulativeAwardPanel", claimed);
            Assert.Contains("UI Root/SignPanel/moreAwardBox/Grid/item (1) sprite=q-yilingqu", claimed);
            // The third press, after the claim, is refused.
            Assert.Contains("not clickable: awradBtn", GameRun.After(output, "click awradBtn", 3));
            lock (run.Server.Store.Sync)
            {
                // Chest 1 is recorded once for this month.
                Assert.Equal(new[] { 1 }, me.Chests[Store.MonthKey(DateTime.Now)]);
            }
            // Today's sign-in award and the chest award, both added to the starting 100.
            Assert.Equal(100 + BeanOf(DayAward(run, today)) + BeanOf(chest.Awards[0]), me.Bean);
        }
    }

    [Fact]
    public void ShopListsEachTypeWithTheOwnedFilterAndUnequipsARole()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            // Goods maps a good id to an expiry in Unix seconds. 101 gets 0, 102 gets 30 days from
            // the store's Now.
            me.Goods[101] = 0;
            // Slot 1 holds role 101. Unequipping removes the key (checked at the end).
            me.Equipped[1] = 101;
            me.Goods[102] = Store.UnixTime(run.Server.Store.Now) + 30 * 86400;
            string output = run.Play("wait 3", "click MagicHouseBtn", "wait 0.5", "show",
                "click itemList/item (4)", "wait 0.1", "show", "click buyBtn", "wait 0.4", "show",
                "click MagicRoomGoodsPopPanel/Block", "click titleBar/Grid/button (2)", "show",
                "click itemList/item (1)", "wait 0.1", "show", "click MagicRoomGoodsPopPanel/Block",
                "click Popup List", "click 已拥有", "show", "click titleBar/Grid/button (1)", "show",
                "click MagicRoomPanel/closeBtn", "wait 0.3", "click MagicHouseBtn", "wait 0.5", "show");

            string roles = GameRun.After(output, "show", 1);
            Assert.Contains("UI Root/MagicRoomPanel/beanBox/Label label=\"100\"", roles);
            Assert.Contains("UI Root/MagicRoomPanel/moneyBox/Label label=\"0\"", roles);
            Assert.Equal(new[] { "粉粉", "黄黄", "紫紫", "蓝蓝", "绿绿", "红红" }, Names(roles));
            // Item (4) is role 101, equipped above.
            Assert.Contains("itemList/item (4)/stateLb label=\"使用中\"", roles);
            Assert.Contains("itemList/item (4)/moneyBox/icon sprite=m-paopaotang", roles);
            Assert.Contains("itemList/item (1)/stateLb label=\"\"", roles);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"卸下\"", GameRun.After(output, "show", 2));
            // The pop's button unequips, so the item is only owned and loses its light.
            string unequipped = GameRun.After(output, "show", 3);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"使用\"", unequipped);
            Assert.Contains("itemList/item (4)/stateLb label=\"已拥有\"", unequipped);
            Assert.DoesNotContain("itemList/item (4)/light", unequipped);

            string bombs = GameRun.After(output, "show", 4);
            Assert.Equal(new[] { "冰霜泡泡", "闪电泡泡", "彩虹泡泡", "星光泡泡" }, Names(bombs));
            Assert.Contains("itemList/item (1)/stateLb label=\"已拥有\"", bombs);
            // Item (2) is good 102, the one with the 30-day expiry.
            Assert.Contains("itemList/item (2)/timeLb label=\"使用时间：30天\"", bombs);
            // Bought for 30 days a moment ago: the countdown, in whole weeks, is 4.
            Assert.Contains("MagicRoomGoodsPopPanel/frame/timeLb label=\"剩余时间：4周\"", GameRun.After(output, "show", 5));
            string ownedBombs = GameRun.After(output, "show", 6);
            Assert.Contains("UI Root/MagicRoomPanel/saleLb label=\"已经拥有\"", ownedBombs);
            Assert.Equal(new[] { "冰霜泡泡" }, Names(ownedBombs));
            // The roles tab keeps the owned filter: only 蓝蓝, good 101, is owned.
            Assert.Equal(new[] { "蓝蓝" }, Names(GameRun.After(output, "show", 7)));
            // The reopened shop's popup starts on its first item, which resets the owned filter.
            string reopened = GameRun.After(output, "show", 8);
            Assert.Contains("UI Root/MagicRoomPanel/saleLb label=\"正在出售\"", reopened);
            Assert.Equal(Names(roles), Names(reopened));
            lock (run.Server.Store.Sync)
            {
                Assert.False(me.Equipped.ContainsKey(1));
            }
        }
    }

    static string[] Names(string shown)
    {
        // The offset 7 skips `label="` and TrimEnd drops the closing quote, so `…/nameBox/Label
        // label="蓝蓝"` gives 蓝蓝.
        return shown.Split('\n').Where(l => l.Contains("itemList/item (") && l.Contains("/nameBox/Label label="))
            .Select(l => l.Substring(l.IndexOf("label=\"") + 7).TrimEnd('"')).ToArray();
    }

    [Fact]
    public void BoughtAndEquippedRoleIsTheHeroOfTheNextBattle()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            // Exactly the price shown below, so the purchase leaves 0.
            me.Sweet = 10;
            // The first buyBtn press exchanges and the second equips. landBtn then starts a
            // battle.
            string output = run.Play("wait 3", "click MagicHouseBtn", "wait 0.5", "click itemList/item (4)", "wait 0.1", "show",
                "click buyBtn", "wait 0.4", "show", "click buyBtn", "wait 0.4", "show",
                "click MagicRoomGoodsPopPanel/Block", "click MagicRoomPanel/closeBtn", "click landBtn", "wait 2", "scene");

            string offered = GameRun.After(output, "show", 1);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/nameLb label=\"蓝蓝\"", offered);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/moneyLb label=\"10\"", offered);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"兑换\"", offered);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"使用\"", GameRun.After(output, "show", 2));
            string equipped = GameRun.After(output, "show", 3);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"卸下\"", equipped);
            Assert.Contains("itemList/item (4)/stateLb label=\"使用中\"", equipped);
            Assert.Contains("itemList/item (4)/light", equipped);
            lock (run.Server.Store.Sync)
            {
                Assert.Equal(0, me.Sweet);
                Assert.True(me.Goods.ContainsKey(101));
                Assert.Equal(101, me.Equipped[1]);
            }

            // The battle request carries the equipped skin.
            Assert.Contains("\"user_skin\":101", output);
            string scene = GameRun.After(output, "scene");
            // The trailing space pins the node name to newBlue.
            Assert.Contains("GameOnly/SceneParent/PlayerRoot/Hero/newBlue ", scene);
        }
    }

    [Fact]
    public void SharePageShowsRewardsCopiesTheLinkSavesTheQrAndClaimsAnInvite()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account friend;
            lock (run.Server.Store.Sync)
            {
                friend = run.Server.Store.GuestFor("friend-device");
                // The friend account has a registered phone, which the invite claim needs.
                friend.Phone = "13800000001";
            }
            string url = run.Server.InviteUrl(me);
            string output = run.Play("wait 3", "click ShareBtn", "wait 0.5", "show",
                "click copyBtn", "wait 0.3", "show", "wait 0.8", "click awardPage/saveBtn", "wait 0.3", "show",
                "wait 0.8", "click awardBtn", "type userName " + friend.Username, "type phoneNumber " + friend.Phone,
                "click InvitePhoneUserPanel/frame/frame/saveBtn", "wait 0.4", "show",
                "click InvitePhoneUserPanel/frame/closeBtn", "click PaoPaoTangPanel/frame/closeBtn", "click ShareBtn", "wait 0.5", "show");

            string page = GameRun.After(output, "show", 1);
            Assert.Contains("awardPage/todayBox/valueLb label=\"0\"", page);
            Assert.Contains("awardPage/totalBox/valueLb label=\"0\"", page);
            Assert.Contains("awardPage/myurlBox/valueLb label=\"" + url + "\"", page);
            // The QR image has finished loading.
            Assert.DoesNotContain("qrcodeImage/loading", page);

            Assert.Contains("label=\"复制成功！\"", GameRun.After(output, "show", 2));
            // Copying writes the link to clipboard.txt in the data folder.
            Assert.Equal(url, File.ReadAllText(Path.Combine(run.DataDir, "clipboard.txt")));

            Assert.Contains("label=\"保存成功!\"", GameRun.After(output, "show", 3));
            // The saved file is named after the lowercase hex MD5 of the URL.
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
            byte[] saved = File.ReadAllBytes(Path.Combine(run.DataDir, "DCIM", "BomberMan_qrcode_" + md5 + ".png"));
            using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            {
                // The saved image must be byte-equal to the server's QR for the same URL at level
                // L and size 8.
                byte[] qr = http.GetByteArrayAsync(run.Server.Url + "?app=qr.get&level=L&size=8&data=" + Uri.EscapeDataString(url)).Result;
                Assert.Equal(qr, saved);
            }

            Assert.Contains("label=\"领取成功!\"", GameRun.After(output, "show", 4));
            string reopened = GameRun.After(output, "show", 5);
            // One claim: today's and the total reward are both InviteAwardSweet.
            Assert.Contains("awardPage/todayBox/valueLb label=\"" + run.Server.Store.InviteAwardSweet + "\"", reopened);
            Assert.Contains("awardPage/totalBox/valueLb label=\"" + run.Server.Store.InviteAwardSweet + "\"", reopened);
            lock (run.Server.Store.Sync)
            {
                Assert.Equal(run.Server.Store.InviteAwardSweet, me.Sweet);
                Assert.True(me.InviteClaims.ContainsKey(friend.Phone));
            }
        }
    }

    /// <summary>
    /// Today gets signed on the server (another device) after the panel read the sign-in info:
    /// the game's sign-in is refused with the server's tip, and nothing is given twice.
    /// </summary>
    [Fact]
    public void SignInOfADayTheServerHasIsRefusedAndTheDayStaysOpen()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            int today = DateTime.Now.Day;
            bool signedElsewhere = false;
            // Runs once, after the panel has read the sign-in info. Today is then marked on the
            // server, and signBtn is pressed.
            string output = run.Play(sofar =>
            {
                if (signedElsewhere)
                {
                    return null;
                }
                signedElsewhere = true;
                lock (run.Server.Store.Sync)
                {
                    me.Signed[Store.MonthKey(DateTime.Now)] = new SortedSet<int>() { today };
                }
                return new[] { "click signBtn", "wait 0.4", "show" };
            }, "wait 3", "click SignBtn", "wait 0.5");

            string shown = GameRun.After(output, "show");
            Assert.Contains("label=\"今天已经签到过了\"", shown);
            Assert.DoesNotContain("hadSignIcon", shown);
            Assert.DoesNotContain("SignGotAwardPopPanel", shown);
            Assert.Contains("UI Root/SignPanel/signBtn/Label label=\"签到\"", shown);
            // The refusal gives no beans.
            Assert.Equal(100, me.Bean);
        }
    }

    /// <summary>
    /// The goods pop-up checks the star condition and the local balance before asking; the server
    /// checks its own balance, which the game does not refresh after a purchase.
    /// </summary>
    [Fact]
    public void ShopRefusesWithoutTheStarsOrTheMoneyAndOnTheServerBalance()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            me.Sweet = 10;
            // Item (1) costs more beans than the player has. Item (3) needs a higher tier. Item
            // (4) spends all 10 sweets. The last item is tried on a balance the game has not
            // refreshed.
            string output = run.Play("wait 3", "click MagicHouseBtn", "wait 0.5",
                "click itemList/item (1)", "click buyBtn", "wait 0.3", "show", "wait 0.8",
                "click itemList/item (3)", "click buyBtn", "wait 0.3", "show", "wait 0.8",
                "click itemList/item (4)", "click buyBtn", "wait 0.4",
                "click MagicRoomGoodsPopPanel/Block", "click titleBar/Grid/button (3)", "click itemList/item (2)", "click buyBtn", "wait 0.4", "show");

            Assert.Contains("label=\"您的金豆不足1000!\"", GameRun.After(output, "show", 1));
            Assert.Contains("label=\"段位要达到高级泡泡1星方可使用!\"", GameRun.After(output, "show", 2));
            string refused = GameRun.After(output, "show", 3);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/nameLb label=\"星光\"", refused);
            Assert.Contains("label=\"泡泡糖不足\"", refused);
            Assert.Contains("UI Root/MagicRoomGoodsPopPanel/frame/buyBtn/Label label=\"兑换\"", refused);
            lock (run.Server.Store.Sync)
            {
                // Only role 101, bought with the 10 sweets, was added.
                Assert.Equal(new[] { 101 }, me.Goods.Keys);
                Assert.Equal(0, me.Sweet);
                Assert.Equal(100, me.Bean);
            }
        }
    }

    [Fact]
    public void InviteRewardNeedsANameARegisteredPhoneAndIsGivenOnce()
    {
        using (GameRun run = new GameRun())
        {
            Account me = Player(run);
            Account friend;
            lock (run.Server.Store.Sync)
            {
                friend = run.Server.Store.GuestFor("friend-device");
                friend.Phone = "13800000001";
                // The friend's phone is already claimed, so the last submit is a repeat.
                me.InviteClaims[friend.Phone] = DateTime.Now;
            }
            string submit = "click InvitePhoneUserPanel/frame/frame/saveBtn";
            // First submit: a phone with no name. Second: a name with an unregistered phone.
            // Third: the registered, already-claimed phone.
            string output = run.Play("wait 3", "click ShareBtn", "wait 0.3", "click awardBtn", "type phoneNumber 13800000002", submit, "wait 0.3", "show", "wait 0.8",
                "type userName " + friend.Username, submit, "wait 0.3", "show", "wait 0.8",
                "type phoneNumber " + friend.Phone, submit, "wait 0.3", "show");

            Assert.Contains("label=\"请输入用户名\"", GameRun.After(output, "show", 1));
            Assert.Contains("label=\"你的朋友未注册账号\"", GameRun.After(output, "show", 2));
            Assert.Contains("label=\"奖励已经被领取过了\"", GameRun.After(output, "show", 3));
            // None of the three submits gives sweets.
            Assert.Equal(0, me.Sweet);
        }
    }
}
