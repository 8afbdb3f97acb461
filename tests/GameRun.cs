using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

// Each game runs on the wall clock: one at a time, so that a loaded machine does not slow them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the real program as the start program does: the server stand-in in this process on a
/// free port, the game as the host program in a child process with its own PlayerPrefs folder, and
/// the typed commands on its standard input.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly GameServer.Server Server = new GameServer.Server();
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    public readonly StringBuilder ServerLog = new StringBuilder();
    // More start-program arguments (e.g. "--lua"), and the folder it starts in (null: this process's).
    public string[] HostArgs = new string[0];
    public string WorkingDirectory;

    public GameRun()
    {
        Server.Log = line => { lock (ServerLog) { ServerLog.AppendLine(line); } };
        Server.Start(0);
    }

    /// <summary>
    /// One start of the game: runs the commands (then quits) and returns what the program printed.
    /// </summary>
    public string Play(params string[] commands)
    {
        return Play(null, commands);
    }

    /// <summary>
    /// One start of the game in steps, for what is known only while it runs (e.g. a verification
    /// code the server sent): once the game has done the commands sent so far (their waits too),
    /// NEXT gets the output so far and gives the next commands; none (or null) quits.
    /// </summary>
    public string Play(Func<string, string[]> next, params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(DataDir);
        info.ArgumentList.Add("--server");
        info.ArgumentList.Add(Server.Url);
        foreach (string arg in HostArgs)
        {
            info.ArgumentList.Add(arg);
        }
        if (WorkingDirectory != null)
        {
            info.WorkingDirectory = WorkingDirectory;
        }
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.StandardOutputEncoding = Encoding.UTF8;
        StringBuilder output = new StringBuilder();
        using (Process process = Process.Start(info))
        {
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            DateTime deadline = DateTime.Now.AddMinutes(5);
            for (int step = 1; next != null; step++)
            {
                // "wait 0" is echoed only when every command before it is done (so the caller's
                // commands should not hold a "wait 0" of their own).
                process.StandardInput.WriteLine("wait 0");
                string sofar;
                while (Occurrences(sofar = Snapshot(output), "\n> wait 0\n") < step && !process.HasExited && DateTime.Now < deadline)
                {
                    System.Threading.Thread.Sleep(20);
                }
                string[] more = process.HasExited ? null : next(sofar);
                if (more == null || more.Length == 0)
                {
                    break;
                }
                foreach (string command in more)
                {
                    process.StandardInput.WriteLine(command);
                }
            }
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            if (!process.WaitForExit(300000))
            {
                process.Kill(true);
                Assert.Fail("the game did not quit:\n" + output);
            }
            process.WaitForExit();
        }
        return output.ToString();
    }

    static string Snapshot(StringBuilder output)
    {
        lock (output)
        {
            return "\n" + output;
        }
    }

    static int Occurrences(string text, string part)
    {
        int n = 0;
        for (int at = text.IndexOf(part, StringComparison.Ordinal); at >= 0; at = text.IndexOf(part, at + 1, StringComparison.Ordinal))
        {
            n++;
        }
        return n;
    }

    /// <summary>
    /// The part of the output after the n-th (from 1) echo of COMMAND, up to the next command.
    /// </summary>
    public static string After(string output, string command, int n = 1)
    {
        int at = -1;
        for (int i = 0; i < n; i++)
        {
            at = output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
            Assert.True(at >= 0, "no output after " + command + ":\n" + output);
        }
        int start = at + command.Length + 3;
        int end = output.IndexOf("\n> ", start, StringComparison.Ordinal);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
    }

    public void Dispose()
    {
        Server.Stop();
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
