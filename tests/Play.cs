using System;
using System.Diagnostics;
using System.IO;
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
        dataDir = Path.Combine(Path.GetTempPath(), "racing-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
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
            process.StandardInput.Close();
            System.Threading.Tasks.Task<string> err = process.StandardError.ReadToEndAsync();
            output = process.StandardOutput.ReadToEnd();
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
        string[] screens = output.Split("--\n", StringSplitOptions.RemoveEmptyEntries);
        return screens.Length == 0 ? string.Empty : screens[screens.Length - 1];
    }
}
