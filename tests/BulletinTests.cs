/*
 * Drives the host through sign-in to check three things. The bulletin window pops on the first run
 * and is then remembered across a day change. A bulletin served over HTTP replaces the stored one
 * on a later day. The About screen reuses the same bulletin window for its own text.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class BulletinTests
{
    static readonly string[] signIn = { "wait 3", "click UIStart/Btn_Start", "wait 1", "click UILogin/Btn_Get", "click UISinglePopup/Close", "wait 1", "screen" };

    [Fact]
    public void BulletinPopsOncePerVersionAndOnlineOneReplacesIt()
    {
        Play play = Play.ToMain();
        play.Run(signIn);
        Assert.StartsWith("UIBulletin\n  Title \"公告\"", play.LastScreen());
        // Showing the first bulletin also writes GongGao.xml into this player's save folder.
        Assert.True(File.Exists(Path.Combine(play.dataDir, "GongGao.xml")));

        play.NextDay();
        play.Run(signIn);
        // output holds every screen of the run, so after the day change the bulletin already seen
        // must not appear on any screen, not only the last.
        Assert.DoesNotContain("UIBulletin", play.output);

        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:17801/");
        http.Start();
        try
        {
            // The listener answers exactly one request with a version-2 bulletin; it is started
            // before the host runs, so a request made during the three-second wait finds it.
            Task.Run(delegate
            {
                HttpListenerContext c = http.GetContext();
                byte[] xml = Encoding.UTF8.GetBytes("<GongGao><id>2</id><title>新公告</title><content>新版本</content></GongGao>");
                c.Response.OutputStream.Write(xml, 0, xml.Length);
                c.Response.Close();
            });
            play.Run("wait 3");
        }
        finally
        {
            // Stopping in finally frees the port even when Run fails its exit assertion.
            http.Stop();
        }
        Assert.DoesNotContain("加载公告错误", play.log);

        play.NextDay();
        play.Run(signIn);
        Assert.StartsWith("UIBulletin\n  Title \"新公告\"\n  Panel\n    Content \"新版本\"", play.LastScreen());
        // On a later day the served bulletin is shown, and its id 2 is stored as the version
        // already seen.
        Assert.Contains("\"gongGaoVer\":2", play.SaveFile("LoginSave"));
    }

    [Fact]
    public void AboutShowsItsTextWithTheBundleVersion()
    {
        Play play = Play.ToMain();
        play.Run("wait 3", "click UIStart/Btn_Start", "wait 1", "click UIMain/Settings", "click UISettings/About", "wait 1", "screen");
        Assert.StartsWith("UIBulletin\n  Title \"关于\"\n  Panel\n    Content \"赛车女孩 版本：1.0.0\"", play.LastScreen());
    }
}
