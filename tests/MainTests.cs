/*
 * Checks the main screen through the host: each button opens its own screen, the car status icon
 * reacts, a saved language localizes labels, loading animates before the first race, and bought
 * activities leave for good. In process, it checks that the activity list rolls on its own and
 * snaps back after a drag.
 */
using UnityEngine;
using Xunit;

public class MainTests
{
    [Fact]
    public void MainShowsCarStatusAndEachButtonOpensItsScreen()
    {
        Play play = Play.ToMain();
        // Each entry is the button, the path that closes what it opens, and the screen name
        // expected; for Login the closing click is the sign-in button itself.
        string[] navs = { "Upgrade UITop/Back UICarUpgrade", "Race UIChapters/Back UIChapters", "Ach AchUIMgr/Back AchUIMgr", "Mission MissionUIMgr/Back MissionUIMgr", "Store UITop/Back UIStore", "Login UILogin/Btn_Get UILogin", "Bulletin UIBulletin/Close UIBulletin", "Settings UISettings/Close UISettings", "Girl UITop/Back UIGirl", "KeFu UIKeFuPopup/Close UIKeFuPopup" };
        string cmds = "wait 3|click UIStart/Btn_Start|screen|click UILogin/Btn_Get|click UISinglePopup/Close|click UIBulletin/Close";
        foreach (string nav in navs)
        {
            cmds += "|click UIMain/" + nav.Split(' ')[0] + "|screen|click " + nav.Split(' ')[1];
        }
        cmds += "|click UIMain/Layout/Right|screen|click UIMain/Status|screen|click UITop/Back|click UIMain/Layout/Right|click UIMain/Status|screen";
        // Splitting on the separator gives s[0] for the first main screen with the sign-in popup
        // over it, s[1] to s[10] for the ten buttons, and s[11] to s[13] for the car status steps.
        string[] s = play.Run(cmds.Split('|')).Split("--\n");
        Assert.Contains("Status [IconYongYou]", s[0]);
        Assert.Contains("  Ach\n    Label \"成就\"\n  Mission\n    Label \"任务\"\n  Login", s[0]);
        Assert.Contains("\nUILogin\n", s[0]);
        for (int i = 0; i < navs.Length; i++)
        {
            Assert.Contains("\n" + navs[i].Split(' ')[2] + "\n", "\n" + s[1 + i]);
        }
        // No screen in the whole run may print an inactive element.
        Assert.DoesNotContain("inactive", play.output);
        // s[11] is the next car, shown as buyable, and s[12] is its purchase window. s[13] is the
        // car after that, which is locked, so its status click only raises an unlock notice.
        Assert.Contains("Status [IconKeGou]", s[11]);
        Assert.Contains("UICarPurchase\n  Title", s[12]);
        Assert.Contains("Status [IconWeiJieSuo]", s[13]);
        Assert.Contains("UINotify\n  Label \"通过第3关解锁\"", s[13]);
    }

    [Fact]
    public void SavedLanguageLocalizesLabels()
    {
        Play play = Play.ToMain("PlayerPrefs.txt", "Language=English");
        play.Run("wait 3", "click UIStart/Btn_Start", "screen");
        Assert.Contains("Girl\n    Label \"Girls\"\n  Store\n    Label \"Store\"", play.output);
    }

    [Fact]
    public void LoadingShowsHintAndDotsUntilTheRaceBegins()
    {
        Play play = new Play();
        // A fresh save folder has no firstEnter flag, so Start leads into loading for the first
        // race instead of main.
        string[] s = play.Run("wait 3", "click UIStart/Btn_Start", "screen", "wait 0.5", "screen", "wait 0.5", "screen").Split("--\n");
        // The pattern is anchored, so the first screen must be exactly the loading window with its
        // message and one word-character hint. Half a second later one dot is appended, and after
        // a full second the race has begun.
        Assert.Matches("^UILoading\n  Msg \"载入中\"\n  Hint \"\\w+\"\n$", s[0]);
        Assert.StartsWith("UILoading\n  Msg \"载入中.\"", s[1]);
        Assert.StartsWith("UIGame", s[2]);
    }

    [Fact]
    public void ActivitiesBuyAndLeaveWhenBoughtOrAfterFirstExchange()
    {
        Play play = Play.ToMain("PackData.json", "{\"DiamondCount\":100}");
        string g = "click UIMain/Activities/Panel/Group/HuoDong";
        play.Run("wait 3", "click UIStart/Btn_Start", "click UILogin/Btn_Get", "click UISinglePopup/Close", "click UIBulletin/Close", "drag UIMain/Activities/Panel 0 30", "screen",
            g + "ChaoZhi", "click UIBulletin/Close", g + "XinShou", "click UIBagPopup/Close", "wait 4", g + "ShuangBei", "click UIExchange/Items/I3/Btn_buy", "click UIExchange/Close", "screen");
        Assert.Contains("Group\n        HuoDongChaoZhi [HuoDongChaoZhi]\n        HuoDongXinShou [HuoDongXinShou]\n        HuoDongShuangBei [HuoDongShuangBei]\nUITop", play.output);
        // XinShou has left after being bought and ShuangBei after the first exchange; the restart
        // below shows that their removal is saved.
        Assert.Contains("Group\n        HuoDongChaoZhi [HuoDongChaoZhi]\nUITop", play.LastScreen());
        Assert.Contains("unpaid", play.log);
        Assert.DoesNotContain("Error: System", play.log);
        play.Run("wait 3", "click UIStart/Btn_Start", "screen");
        Assert.Contains("Group\n        HuoDongChaoZhi [HuoDongChaoZhi]\nUITop", play.LastScreen());
    }

    [Fact]
    public void ActivitiesRollAndSnapAfterADrag()
    {
        World.Start();
        // Static save state outlives earlier tests, so clearing the bought non-consumables and
        // setting the first-exchange flag brings every activity back.
        Save.GetStoreData().purchasedNonCosums.Clear();
        Save.GetPackData().isFirstExchange = true;
        UIChange.instance.ChangeTo("Main");
        Transform panel = UIManager.GetUI<UIMain>().activities.transform.Find("Panel");
        Engine.Wait(4f);
        // The precision argument 2 compares to two decimal places.
        Assert.Equal(100f, panel.localPosition.y, 2);
        panel.GetComponent<UIScrollView>().MoveRelative(new Vector3(0f, 30f, 0f));
        panel.GetComponent<UIScrollView>().Press(false);
        // A 30-unit drag released with Press(false) springs back to the resting offset of 100
        // within a second.
        Engine.Wait(1f);
        Assert.Equal(100f, panel.localPosition.y, 2);
        Engine.Wait(10f);
        // Left alone for ten more seconds the list rolls on. The centre line is the negated panel
        // offset, and one active button must sit within 1 unit of it.
        float center = -panel.localPosition.y;
        Assert.True(center <= -300f);
        Assert.Contains(panel.GetComponentsInChildren<UIButton>(false), b => Mathf.Abs(b.transform.localPosition.y - center) < 1f);
    }
}
