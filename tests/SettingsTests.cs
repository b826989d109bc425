/*
 * Checks through the host that the settings switches are saved and shown again, and that the quit
 * dialog can be dismissed or used to end the game. In process, it checks that the AiPai channel
 * adds an activity whose close pops a notice.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SwitchesAreSavedAndNotifyOffCancelsPush()
    {
        Play play = Play.ToMain();
        play.Run("wait 3", "click UIStart/Btn_Start", "click UIMain/Settings", "click UISettings/Voice", "click UISettings/Hand", "click UISettings/Notify", "click UISettings/Close");
        // Splitting on the marker gives two parts, so the audio line is logged exactly once during
        // the run.
        Assert.Equal(2, play.log.Split("audio 204").Length);
        Assert.Contains("push cancelled", play.log);
        Assert.DoesNotContain("push sent", play.log);
        // Turning notify off cancels the push instead of sending it. The saved switches are then
        // read back and shown off on the next start.
        Assert.Contains("\"isVoiceOn\":false,\"operateMode\":0,\"isVibOn\":true,\"isNotifyOn\":false", play.SaveFile("Settings"));

        play.Run("wait 3", "click UIStart/Btn_Start", "click UIMain/Settings", "screen");
        Assert.Contains("Voice\n    Label \"音效\"\n    Off [KaiGuanGuan]\n  Hand\n    Label \"右手操作\"\n    Off [KaiGuanGuan]\n  Notify\n    Label \"推送通知\"\n    Off", play.output);
    }

    [Fact]
    public void QuitDialogNoClosesAndYesEndsTheGame()
    {
        Play play = Play.ToMain();
        string[] s = play.Run("wait 3", "click UIStart/Btn_Start", "click UIMain/Quit", "screen", "click UIQuitDialog/No", "screen", "click UIMain/Quit", "click UIQuitDialog/Yes", "screen").Split("--\n");
        // Each printed screen ends with a separator, so two screens leave three parts; the screen
        // asked for after Yes never prints because the host has ended.
        Assert.Equal(3, s.Length);
        Assert.Contains("UIQuitDialog\n  Title \"确定退出游戏吗？\"", s[0]);
        Assert.DoesNotContain("UIQuitDialog", s[1]);
    }

    [Fact]
    public void AiPaiActivityOnAiPaiChannelAndClosingPopsTheNotice()
    {
        World.Start();
        // The config table is static and shared with other tests, so the channel row is put back
        // in finally.
        CsvTable<MainConfig>.GetRow(7).StrValue = "AiPai";
        try
        {
            UIChange.instance.ChangeTo("Main");
            Engine.Frame(2);
            UIManager.GetUI<UIMain>().activities.transform.Find("Panel/Group/HuoDongAiPai").SendMessage("OnClick");
            Assert.True(UIManager.GetUI<UIAiPai>().InShowing());
            UIManager.GetUI<UIAiPai>().closeBtn.SendMessage("OnClick");
            Assert.False(UIManager.GetUI<UIAiPai>().InShowing());
            Assert.Equal("关注爱拍，分享你的比赛视频。", UIManager.GetUI<UIBulletin>().contentLabel.text);
        }
        finally
        {
            CsvTable<MainConfig>.GetRow(7).StrValue = "Normal";
        }
    }
}
