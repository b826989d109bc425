using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the host (the program as a user starts it) with its own save folder and a list of commands.
public class Play
{
    public string dataDir;
    public string output;
    public string log;

    public Play()
    {
        // A new folder for each Play keeps save files from leaking between tests.
        dataDir = Path.Combine(Path.GetTempPath(), "racing-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
    }

    // A player past the first race; file and text: one more save to start from.
    public static Play ToMain(string file = "GKSave.json", string text = "{\"firstEnter\":false}")
    {
        Play play = new Play();
        // GKSave is always written first, so a file argument of GKSave.json replaces it with text.
        play.Write("GKSave.json", "{\"firstEnter\":false}");
        play.Write(file, text);
        return play;
    }

    public void Write(string file, string text)
    {
        File.WriteAllText(Path.Combine(dataDir, file), text);
    }

    // The sign-in was last taken on an earlier day.
    public void NextDay()
    {
        // Only the lastQuit value is rewritten, to a fixed earlier day. The rest of the save stays
        // as the host left it.
        Write("LoginSave.json", Regex.Replace(SaveFile("LoginSave"), "lastQuit\":\"[^\"]*", "lastQuit\":\"1/1/2000"));
    }

    public static string[] Then(string[] first, params string[] more)
    {
        string[] all = new string[first.Length + more.Length];
        first.CopyTo(all, 0);
        more.CopyTo(all, first.Length);
        return all;
    }

    // Runs one start of the game; returns what the screen printed.
    public string Run(params string[] commands)
    {
        string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + host + "\"");
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.Environment["PERSISTENT_DATA_PATH"] = dataDir;
        using (Process process = Process.Start(info))
        {
            process.StandardInput.WriteLine(string.Join("\n", commands));
            // Closing input is how the host learns the command list has ended.
            process.StandardInput.Close();
            // Stderr is read asynchronously while stdout is read to its end, so neither full pipe
            // can block the host.
            System.Threading.Tasks.Task<string> err = process.StandardError.ReadToEndAsync();
            output = process.StandardOutput.ReadToEnd();
            // The host gets 60 seconds; after that the test fails instead of hanging.
            Assert.True(process.WaitForExit(60000), "host did not end");
            log = err.Result;
        }
        return output;
    }

    public string SaveFile(string block)
    {
        return File.ReadAllText(Path.Combine(dataDir, block + ".json"));
    }

    // The last screen the host printed.
    public string LastScreen()
    {
        // Empty entries are dropped so a trailing separator doesn't make the last screen empty;
        // with no screens this returns an empty string.
        string[] screens = output.Split("--\n", StringSplitOptions.RemoveEmptyEntries);
        return screens.Length == 0 ? string.Empty : screens[screens.Length - 1];
    }
}
