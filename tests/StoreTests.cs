/*
 * Checks the store, exchange and gift-code windows through the host, each run beginning after the
 * day's 1000-coin sign-in. It also checks, in process, that the exchange window maps the exchange
 * list onto its fixed item slots. Money totals are read back from PackData once the host has
 * ended.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class StoreTests
{
    // 签到后（1000 金币）在主界面继续操作
    static Play Run(string pack, params string[] more)
    {
        Play play = Play.ToMain("PackData.json", pack);
        play.Run(Play.Then(new string[] { "wait 3", "click UIStart/Btn_Start", "wait 1", "click UILogin/Btn_Get", "click UISinglePopup/Close", "click UIBulletin/Close" }, more));
        return play;
    }

    const string Goods = "click UIStore/Goods/Panel/Grid/Item";

    [Fact]
    public void StoreBuysHidesNonConsumablesAndRefuses()
    {
        // Item 3 is bought and shows the bag popup, item 5 opens the quick payment window, and
        // item 6 ends with the payment-not-completed notice.
        Play play = Run("{}", "click UIMain/Store", Goods + "3/Btn_buy", "screen", "click UIBagPopup/Close",
            Goods + "5/Btn_buy", "screen", "click UIQuickPayment/Close", Goods + "6/Btn_buy", "screen");
        Assert.Contains("BagPart(Clone) [IconJinBi]\n      Label \"2000\"", play.output);
        Assert.Contains("Count \"1万\"\n  Name \"金币\"", play.output);
        Assert.Contains("Content \"支付没有完成，请稍后再试。\"", play.LastScreen());
        Assert.Contains("\"CoinCount\":2000", play.SaveFile("PackData"));
        Assert.Contains("stat page UIBagPopup", play.log);
        // After a restart the bought item 3 is hidden while item 2 remains.
        play.Run("wait 3", "click UIStart/Btn_Start", "click UIMain/Store", "screen");
        Assert.Contains("Item2", play.LastScreen());
        Assert.DoesNotContain("Item3", play.LastScreen());
    }

    [Fact]
    public void QuickPaymentBuysTheExchangeAndCloses()
    {
        Play play = Run("{\"DiamondCount\":100}", "click UIMain/Store", Goods + "5/Btn_buy", "screen", "click UIQuickPayment/Ok", "screen");
        Assert.Contains("Hint \"首次兑换双倍奖励\"\n  Ok", play.output);
        Assert.DoesNotContain("UIQuickPayment", play.LastScreen());
        Assert.Contains("快捷支付成功", play.log);
        // The first exchange doubles its 1万 coins, so 1000 + 20000 = 21000, and 20 of the 100
        // diamonds are spent.
        Assert.Contains("\"CoinCount\":21000,\"DiamondCount\":80", play.SaveFile("PackData"));
    }

    [Fact]
    public void ExchangeListsSortedPacksAndDoublesOnlyTheFirst()
    {
        Play play = Run("{\"DiamondCount\":100}", "click UIMain/Login", "click UILogin/btn_vip", "screen",
            "click UIExchange/Items/I3/Btn_buy", "click UIExchange/Items/I3/Btn_buy", "click UIExchange/Items/I5/Btn_buy",
            "click UIQuickPayment/Ok", "screen", "click UIBulletin/Close", "screen");
        Assert.Contains("UIBulletin\n  Title \"购买失败\"", play.output);
        // Packs are listed sorted by count: 1万, then 5万, then 12万.
        Assert.Matches("一堆金币\"\n +Count \"1万\"[^-]*一袋金币\"\n +Count \"5万\"[^-]*Count \"12万\"", play.output);
        // The totals fit two buys of I3: 1000 + 20000 for the doubled first exchange + 10000 =
        // 31000 coins, and 100 − 20 − 20 = 60 diamonds. The I5 attempt ends in the purchase-failed
        // bulletin and changes neither. Both the top bar and the exchange window show these
        // totals.
        Assert.Contains("UITop\n  Coin \"31000\"\n  Diamond \"60\"", play.LastScreen());
        Assert.Contains("UIExchange\n  Coin \"31000\"\n  Diamond \"60\"", play.LastScreen());
        Assert.Contains("Hint \"兑换金币和钻石\"", play.LastScreen());
        // The double-reward activity is gone once the first exchange has been made.
        Assert.DoesNotContain("HuoDongShuangBei", play.LastScreen());
    }

    [Fact]
    public void TabShowsItsPageAlsoAfterReopening()
    {
        Play play = Run("{}", "click UIMain/Login", "click UILogin/btn_vip", "click UIExchange/TabDiamond", "screen",
            "click UIExchange/Close", "click UIMain/Login", "click UILogin/btn_vip", "click UIExchange/TabCoin", "click UIExchange/TabCoin", "screen");
        // The first opening shows the diamond page. After reopening, two clicks on the coin tab
        // leave the coin items page shown rather than toggling it away.
        Assert.Contains("TabDiamond [IconZuanShi]\n  D\n    I0", play.output);
        Assert.Contains("TabDiamond [IconZuanShi]\n  Items\n    I3", play.LastScreen());
    }

    [Fact]
    public void ArrowsMoveTheStoreListAndHideAtTheEnds()
    {
        Play play = Run("{\"CoinCount\":10000,\"DiamondCount\":200}", "click UIMain/Store", "screen", "click UIStore/Goods/Right", "wait 1", "screen",
            "click UIStore/Goods/Right", "wait 1", "click UIStore/Goods/Right", "wait 1", "screen", "drag UIStore/Goods/Panel 600 0", "screen",
            "click UIStore/Goods/Right", "wait 1", Goods + "3/Btn_buy", "click UIBagPopup/Close", Goods + "4/Btn_buy", Goods + "5/Btn_buy", "screen");
        // Each screen becomes L, R, both or nothing according to which arrows it lists. The empty
        // part after the last separator adds the final blank, so the seven parts join to R, LR, L,
        // R and two blanks.
        string[] arrows = Array.ConvertAll(play.output.Split("--\n"), s => (s.Contains("Left") ? "L" : "") + (s.Contains("Right [") ? "R" : ""));
        // 买走三个非消耗品后剩下的四行正好放下：不再有箭头
        Assert.Equal("R LR L R  ", string.Join(" ", arrows));
    }

    [Fact]
    public void GiftCodeGivesEveryKindOfItsPackAndBadCodesAreRefused()
    {
        // An empty code asks for one, BAD is refused, and the valid code grants coins, diamonds,
        // props, a car and a girl; quit then ends the host.
        Play play = Run("{}", "click UIMain/KeFu", "click UIKeFuPopup/Get", "screen", "type UIKeFuPopup/Panel/Input BAD",
            "click UIKeFuPopup/Get", "screen", "type UIKeFuPopup/Panel/Input RACE2026", "click UIKeFuPopup/Get", "screen", "quit");
        Assert.Contains("Content \"客服邮箱：service@example.com\\n输入礼包码领取礼包\"", play.output);
        Assert.Contains("Label \"请输入礼包码\"", play.output);
        Assert.Contains("Label \"礼包码无效\"", play.output);
        Assert.Contains("Label \"5000\"", play.LastScreen());
        Assert.Contains("[NvHaiXiaoLu]\n      Label \"小露x1\"", play.LastScreen());
        // 1000 from sign-in plus the pack's 5000 gives 6000.
        Assert.Contains("\"CoinCount\":6000,\"DiamondCount\":50", play.SaveFile("PackData"));
        Assert.Contains("\"props\":{\"3\":3,\"4\":2}", play.SaveFile("PackData"));
        Assert.Contains("\"owns\":[1,3]", play.SaveFile("CarSave"));
        Assert.Contains("\"owns\":[{\"id\":3,", play.SaveFile("GirlSave"));
    }

    [Fact]
    public void ExchangeKeepsToItsSlotsWhenTheListIsShorterOrLonger()
    {
        // exchanges is static data shared with other tests, so a copy is taken here and restored
        // in finally.
        List<StoreItem> exchanges = StoreSystem.analysis.exchanges;
        List<StoreItem> shipped = new List<StoreItem>(exchanges);
        try
        {
            exchanges.Add(new StoreItem { CosumType = (int)PropType.Coin, Count = 500000 });
            World.Start();
            UIExchange ui = UIManager.GetUI<UIExchange>();
            // With an extra 500000-coin entry appended, FindRightPay for 200000 coins still
            // returns slot 5.
            Assert.Same(ui.items[5], ui.FindRightPay(MoneyType.Coin, 200000));
            exchanges.RemoveRange(5, 2);
            // World.Start rebuilds the window from the shortened list, and PopIn shows it so that
            // slot 4 fills in its count label.
            World.Start();
            ui = UIManager.GetUI<UIExchange>();
            WindowPop.instance.PopIn(ui.gameObject);
            Assert.Equal("5万", ui.items[4].count.text);
        }
        finally
        {
            exchanges.Clear();
            exchanges.AddRange(shipped);
        }
    }
}
