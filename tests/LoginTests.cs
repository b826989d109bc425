/*
 * Checks daily sign-in through the host: the reward, its taken state, the next day's reward and
 * the VIP bonus wording. It also checks, in process, how spending raises the VIP level and
 * refreshes the sign-in hint and notice.
 */
using System.Reflection;
using Xunit;

public class LoginTests
{
    static readonly string[] toLogin = { "wait 3", "click UIStart/Btn_Start", "wait 1", "screen" };

    [Fact]
    public void SignInGrantsTodayThenShowsTakenAndNextDayOffersTheNext()
    {
        Play play = Play.ToMain();
        play.Run(Play.Then(toLogin, "click UILogin/Btn_Get", "screen", "click UISinglePopup/Close", "screen"));
        Assert.Contains("Hint \"充值10元成为VIP，签到奖励1.5倍\"", play.output);
        Assert.Contains("Content [IconJinBi]\n    Label \"1000\"", play.output);
        Assert.StartsWith("UIBulletin\n  Title \"公告\"", play.LastScreen());
        Assert.Contains("\"CoinCount\":1000", play.SaveFile("PackData"));

        play.Run(Play.Then(toLogin, "click UIMain/Login", "screen"));
        // Reopening on the same day shows the reward as taken, with the button turned into a close
        // button.
        Assert.Contains("Ok [DuiGou]", play.LastScreen());
        Assert.Contains("Label \"关闭\"", play.LastScreen());

        play.NextDay();
        play.Run(Play.Then(toLogin, "click UILogin/Btn_Get", "screen"));
        // After NextDay the second reward is 10 diamonds, and the saved streak counts 2 days.
        Assert.Contains("Content [IconZuanShi]\n    Label \"10\"", play.LastScreen());
        Assert.Contains("\"signDays\":2", play.SaveFile("LoginSave"));
    }

    [Fact]
    public void VipGetsTheBonusAndPaidPlayerSeesTheGap()
    {
        Play play = Play.ToMain("PackData.json", "{\"rmb\":20,\"vipLevel\":1}");
        play.Run(Play.Then(toLogin, "click UILogin/Btn_Get", "screen"));
        Assert.Contains("Hint \"VIP签到奖励1.5倍\"", play.output);
        // A VIP has no upgrade button to press.
        Assert.DoesNotContain("btn_vip", play.output);
        // 1000 coins times the 1.5 VIP bonus gives the 1500 shown.
        Assert.Contains("Label \"1500(VIP加成)\"", play.LastScreen());

        play = Play.ToMain("PackData.json", "{\"rmb\":5}");
        play.Run(Play.Then(toLogin, "click UILogin/btn_vip", "screen"));
        // With 5 already paid against the 10 needed, the hint asks for 5 more, and the VIP button
        // leads to the exchange window.
        Assert.Contains("Hint \"再充值5元成为VIP，签到奖励1.5倍\"", play.output);
        Assert.Contains("UIExchange", play.LastScreen());
    }

    [Fact]
    public void CostRaisesTheVipLevel()
    {
        World.Start();
        PackData pack = Save.GetPackData();
        pack.rmb = 0;
        pack.vipLevel = 0;
        // 单例按当前存档重建
        typeof(VipSystem).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, System.Activator.CreateInstance(typeof(VipSystem), true));
        UILogin login = UIManager.GetUI<UILogin>();
        login.Show();
        // Show comes before Cost so the hint label is already live when the VIP system refreshes
        // it; 4 paid leaves 6 to reach 10.
        VipSystem.instance.Cost(4);
        Assert.Equal("再充值6元成为VIP，签到奖励1.5倍", login.hintContent.text);
        // Another 6 brings the total to 10. That gives VIP level 1 with a 1.5 bonus, changes the
        // hint and puts a congratulation in the bulletin window.
        VipSystem.instance.Cost(6);
        Assert.Equal(1, pack.vipLevel);
        Assert.Equal(1.5f, VipSystem.instance.bonusTimes);
        Assert.Equal("VIP签到奖励1.5倍", login.hintContent.text);
        Assert.Equal("恭喜你成为VIP！签到奖励加倍。", UIManager.GetUI<UIBulletin>().contentLabel.text);
    }
}
