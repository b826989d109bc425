/*
 * Checks that a new save starts straight into the first race and sends a push. Once that race is
 * won, firstEnter is stored as false, so the next start opens main.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstPlayStartsTheCgRaceAndLaterStartOpensMain()
    {
        Play play = new Play();
        play.Run("wait 3", "screen", "click UIStart/Btn_Start", "wait 1", "screen", "click UIGame/Win");
        Assert.Contains("Btn_Start [AnNiuKaiShi]\n    Label \"开始游戏\"", play.output);
        Assert.StartsWith("UIGame\n  Level \"第1关", play.LastScreen());
        Assert.Contains("push sent", play.log);
        Assert.Contains("\"firstEnter\":false", play.SaveFile("GKSave"));

        play.Run("wait 3", "click UIStart/Btn_Start", "screen");
        Assert.StartsWith("UIMain", play.LastScreen());
    }
}
