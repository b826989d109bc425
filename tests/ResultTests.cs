/*
 * Checks the race result screens through the host, starting from a new player whose first race can
 * be won or lost at once. A loss leads through revive, gift pay, fail guide and settle fail in
 * that order. In process, it checks chest layout, when failed races trigger the trial car, and
 * that the sale popup keeps its car.
 */
using System.Reflection;
using Xunit;

public class ResultTests
{
    const string Chest = "click UISettleSuccess/Chests/Chest(Clone)";
    static readonly string[] FirstLose = { "wait 3", "click UIStart/Btn_Start", "wait 1", "click UIGame/Lose" };

    [Fact]
    public void WinShowsCoinsWithGirlBonusAndButtonsAfterTheLastChest()
    {
        Play play = new Play();
        // With this saved girl selected at level 2, the first win's collected coins gain 8: 80 + 8
        // + 200 for passing makes 288.
        play.Write("GirlSave.json", "{\"owns\":[{\"id\":1,\"lv\":2}],\"selected\":1}");
        play.Run("wait 3", "click UIStart/Btn_Start", "wait 1", "click UIGame/Win", Chest, "click UISettleSuccess/Btns/Next",
            "click UIReady/Go", "wait 1", "click UIGame/Win", Chest + "#2", "screen", Chest, "screen", "click UISettleSuccess/Btns/Back", "screen");
        string[] s = play.output.Split("--\n");
        Assert.Contains("Collect \"80(+8)\"\n    Passed \"200\"\n    Total \"288\"", s[0]);
        // The buttons stay hidden while a chest is still unopened.
        Assert.DoesNotContain("Btns", s[0]);
        // Opening the last chest adds its 100 coins, so 288 + 100 = 388, and only then do the
        // buttons show.
        Assert.Contains("Total \"388\"", s[1]);
        Assert.Contains("Icon [IconJinBi]\n        Count \"x100\"", s[1]);
        Assert.Contains("Btns\n    Next", s[1]);
        Assert.StartsWith("UIChapters", s[2]);
        Assert.Contains("\"CoinCount\":643", play.SaveFile("PackData"));
    }

    [Fact]
    public void ReviveUnpaidOrCountdownOverGoesOnToGiftPay()
    {
        Play play = new Play();
        play.Run(Play.Then(FirstLose, "wait 1", "screen", "click UIRevive/Revive", "screen", "click UIGiftPay/Close", "click UIFailGuide/Close",
            "click UISettleFail/Btns/Retry", "click UIReady/Go", "wait 1", "click UIGame/Lose", "wait 11", "screen"));
        string[] s = play.output.Split("--\n");
        // One second into the revive screen the countdown reads 9.
        Assert.StartsWith("UIRevive\n  Hint \"立即复活，继续比赛！\"\n  Bounce\n    Light\n    Cd \"9\"", s[0]);
        // Revive asks for pay item 030; the payment stays unpaid, so the flow moves on to gift
        // pay. The second loss waits 11 seconds, past the countdown, and reaches gift pay as well.
        Assert.Contains("pay 030 unpaid", play.log);
        Assert.StartsWith("UIGiftPay", s[1]);
        Assert.StartsWith("UIGiftPay", s[2]);
    }

    [Fact]
    public void GiftPayBuysItem8ThenFailGuideLeadsToCarPurchase()
    {
        Play play = new Play();
        play.Run(Play.Then(FirstLose, "click UIRevive/Skip", "click UIGiftPay/Get", "screen", "click UIFailGuide/Car", "screen"));
        // Get on gift pay asks for pay item 008, and the fail guide still follows.
        Assert.Contains("pay 008 unpaid", play.log);
        Assert.StartsWith("UIFailGuide\n  Car \"买新车\"", play.output);
        Assert.Contains("Back\n    Label \"返回\"\nUICarPurchase", play.LastScreen());
    }

    [Fact]
    public void SecondFailOffersTrialRaceThenTheCarSale()
    {
        Play play = new Play();
        play.Run(Play.Then(FirstLose, "click UIRevive/Skip", "click UIGiftPay/Close", "click UIFailGuide/Close", "screen", "click UISettleFail/Btns/Retry",
            "click UIReady/Go", "wait 1", "click UIGame/Lose", "click UIRevive/Skip", "click UIGiftPay/Close", "click UIFailGuide/Close", "screen",
            "click UITrialPopup/Trial", "wait 1", "screen", "click UIGame/Win", Chest, "click UISettleSuccess/Btns/Back", "screen", "click UISalePopup/Buy"));
        string[] s = play.output.Split("--\n");
        // The first failure only reaches the settle-fail screen; the trial offer needs a second
        // one.
        Assert.StartsWith("UISettleFail\n  Fail \"未完成比赛\"", s[0]);
        // The second failure brings the trial popup. Its race runs with car 14, and leaving after
        // the win brings that car's sale popup, whose Buy asks for pay item 007; the two nitro
        // props from the trial end up in PackData.
        Assert.Contains("TrialCar [CheXiaoMiFeng]\n  Intro \"开上满级小蜜蜂，再送氮气x2\"\n  Prop [IconDanQi]\n    Label \"氮气x2\"", s[1]);
        Assert.Contains("Level \"第1关 车14\"", s[2]);
        Assert.Contains("Title \"小蜜蜂礼包\"", s[3]);
        Assert.Contains("Speed \"185\"\n    Acc \"9\"\n    Corner \"150\"", s[3]);
        Assert.Contains("pay 007 unpaid", play.log);
        Assert.Contains("\"props\":{\"3\":2}", play.SaveFile("PackData"));
    }

    [Fact]
    public void ChestsAreCentred()
    {
        MethodInfo start = typeof(UIOpenChest).GetMethod("GetStart", BindingFlags.NonPublic | BindingFlags.Static);
        int[] expected = { 0, -50, -100, -150 };
        for (int n = 1; n <= 4; n++)
        {
            // GetStart(n, 100) returns the position of the first of n chests spaced 100 apart and
            // centred, -(n-1)×100/2, so 4 chests start at -150.
            Assert.Equal((float)expected[n - 1], start.Invoke(null, new object[] { n, 100 }));
        }
    }

    [Fact]
    public void TrialTriggersAtTriggerTimesCountingOncePerRaceAndNotOnElude()
    {
        CarTrialControl trial = CarTrialControl.instance;
        Save.GetCarData().trialStep = 0;
        Save.GetCarData().failTimesInRace = 0;
        // isCached is cleared so the control reads the save values reset just above.
        typeof(CarTrialControl).GetField("isCached", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trial, false);
        trial.ClearFailLevel();
        // Within one race, three fails do not trigger the trial, so repeat fails in a race count
        // once. After ClearFailLevel starts the next race, OnFail(2) triggers and moves trialStep
        // to 1; after that it no longer triggers.
        Assert.False(trial.OnFail(4));
        Assert.False(trial.OnFail(2));
        Assert.False(trial.OnFail(2));
        trial.ClearFailLevel();
        Assert.True(trial.OnFail(2));
        Assert.Equal(14, trial.data.PropCarID);
        Assert.Equal(1, Save.GetCarData().trialStep);
        trial.ClearFailLevel();
        Assert.False(trial.OnFail(2));
    }

    [Fact]
    public void SalePopupShownAgainForTheSamePackKeepsItsCar()
    {
        World.Start();
        SalePopupData data = new SalePopupData();
        data.pack_car_id = 4;
        UISalePopup popup = UIManager.GetUI<UISalePopup>();
        ResultControl.instance.ShowSalePopup(data);
        string first = popup.car.spriteName;
        // PopOut closes the first showing, so the second ShowSalePopup reopens the same popup with
        // the same data.
        WindowPop.instance.PopOut();
        ResultControl.instance.ShowSalePopup(data);
        Assert.NotEqual(string.Empty, first);
        Assert.Equal(first, popup.car.spriteName);
    }
}
