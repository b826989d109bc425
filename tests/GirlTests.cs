/*
 * Checks the girl screen through the host, where recruiting, upgrading and selecting must persist
 * across a restart. It also checks, in process, the decoded level table and the tech-point sprites
 * that the table drives.
 */
using Xunit;

public class GirlTests
{
    [Fact]
    public void BrowseRecruitUpgradeAndSelectSurviveARestart()
    {
        Play play = Play.ToMain();
        play.Run("wait 3", "click UIStart/Btn_Start", "wait 1", "click UILogin/Btn_Get", "click UISinglePopup/Close",
            "click UIBulletin/Close", "click UIMain/Girl", "wait 1", "click UIGirl/Switch/Right", "wait 1", "screen",
            "click UIGirl/Switch/Right", "wait 1", "screen", "click UIGirl/Switch/Right", "wait 1", "screen",
            "click UIGirl/Switch/Right", "wait 1", "click UIGirl/Recruit", "screen", "click UIGirl/Upgrade", "wait 1",
            "click UIGirl/Select", "screen", "click UITop/Back");
        Assert.Contains("Name \"小美\"", play.output);
        Assert.Contains("Name \"小露\"", play.output);
        // The fourth girl is still locked, so her name is masked and her unlock condition is shown
        // at level 1.
        Assert.Contains("Name \"****\"\n  Lv \"1\"\n  Info \"通过第4关解锁\"", play.output);
        Assert.Contains("Coin \"200\"", play.output);
        Assert.Contains("小雪加入了你的车队", play.output);
        Assert.Contains("Coin \"0\"", play.LastScreen());
        Assert.Contains("Lv \"2\"\n  P0\n    Boost \"最高速度+10% 加速+2%\"", play.LastScreen());
        Assert.Contains("Select\n    Label \"已选定\"\nUINotify\n  Label \"已选定\"", play.LastScreen());
        Assert.Contains("\"lv\":2,\"propertyLvs\":[2,2,2]", play.SaveFile("GirlSave"));

        // A second Run restarts the host on the same save folder, so the chosen girl and her level
        // must come back from GirlSave.
        play.Run("wait 3", "click UIStart/Btn_Start", "wait 1", "click UIMain/Girl", "wait 1", "screen");
        Assert.Contains("Name \"小雪\"\n  Lv \"2\"", play.LastScreen());
        Assert.Contains("Label \"已选定\"", play.LastScreen());
    }

    [Fact]
    public void PropertyLevelsOfAPartialUpgradeSurviveASwitch()
    {
        Play play = Play.ToMain("PackData.json", "{\"CoinCount\":5000,\"DiamondCount\":100}");
        play.Run("wait 3", "click UIStart/Btn_Start", "wait 1", "click UILogin/Btn_Get", "click UISinglePopup/Close",
            "click UIBulletin/Close", "click UIMain/Girl", "wait 1", "click UIGirl/Switch/Right", "wait 1", "click UIGirl/Recruit",
            "click UIGirl/Upgrade", "wait 1", "click UIGirl/Switch/Right", "wait 1", "click UIGirl/Switch/Left", "wait 1", "screen",
            "click UIGirl/Upgrade");
        // 小美升到 2 级时氮气不变
        Assert.Contains("P1\n    Boost \"氮气+1秒 冷却-1秒\"\n    Start\n      TechPoint(Clone) [JiNengDian]\n      TechPoint(Clone) [JiNengDianLiang]\n  P2", play.LastScreen());
        // Property 1 stays at 2 because the decoded table caps it there (maxes 3, 2, 3), so
        // reaching level 3 raises only properties 0 and 2.
        Assert.Contains("\"lv\":3,\"propertyLvs\":[3,2,3]", play.SaveFile("GirlSave"));
    }

    [Fact]
    public void LevelTableDecodesIntoLevelsAndTechPointMaxes()
    {
        // decodeGirls is the loader's static table, read without starting the world; index 1 is
        // the girl whose first level costs 200 coins.
        GirlDecode xue = GirlDataLoader.instance.decodeGirls[1];
        Assert.Equal(3, xue.MaxLevel);
        Assert.Equal(new int[] { 3, 2, 3 }, xue.maxes);
        Assert.Equal(200, xue.levels[0].cost);
        Assert.Equal(2f, xue.levels[1].enhances[2].values[0]);
        // Index 3 is priced in RMB rather than coins, so her first level costs 6 real money.
        GirlEnhance lu = GirlDataLoader.instance.decodeGirls[3].levels[0];
        Assert.Equal(MoneyType.RMB, lu.costType);
        Assert.Equal(6, lu.cost);
    }

    [Fact]
    public void NextLevelLightsOnlyTheChangedProperties()
    {
        World.Start();
        GirlSave save = Save.GetGirlData();
        save.Own(1);
        save.Record(1, 2, new int[] { 2, 2, 2 }, false);
        save.selected = 1;
        UIGirl ui = UIManager.GetUI<UIGirl>();
        ui.Show();
        string next = "";
        for (int i = 0; i < 3; i++)
        {
            // Child 2 of each start row is the third tech point, the level-3 step. With maxes 3,
            // 2, 3, only properties 0 and 2 gain it, so they are lit and the middle one is grey.
            next += ui.properties[i].start.GetChild(2).GetComponent<UISprite>().spriteName + " ";
        }
        Assert.Equal("JiNengDianLiang JiNengDianHui JiNengDianLiang ", next);
    }
}
