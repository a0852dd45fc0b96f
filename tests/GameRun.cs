/*
 * Drives the game as a child process for end-to-end tests. The constructor launches the built
 * program with a scene, seed and data folder; Send writes console commands and reads until a
 * status line; the static helpers pull text, positions and values out of that output. Dodge steers
 * the player through repeated Sends, and Dispose ends the process. Log keeps every Send's output
 * in order, so a test can search for events printed by an earlier call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// Runs the program from its start in a process of its own, as the README's start command does, and types commands.
internal sealed class GameRun : IDisposable
{
    private readonly Process Process;
    public readonly string Data;
    public readonly StringBuilder Log = new StringBuilder();

    public GameRun(string scene = "main", string data = null, int seed = 1)
    {
        // With no folder given, a fresh temporary one is made; passing a previous run's Data lets
        // a second process read what the first one saved.
        Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        foreach (string argument in new[] { typeof(Program).Assembly.Location, "--scene", scene, "--seed", seed.ToString(), "--data", Data })
        {
            info.ArgumentList.Add(argument);
        }
        Process = Process.Start(info);
    }

    // Sends the commands; returns what they printed, closed by the line with the volume, time scale and mixer.
    public string Send(params string[] commands)
    {
        foreach (string command in commands.Append("show ~"))
        {
            Process.StandardInput.WriteLine(command);
        }
        Process.StandardInput.Flush();
        StringBuilder output = new StringBuilder();
        bool closing = false;
        string line;
        while ((line = Process.StandardOutput.ReadLine()) != null)
        {
            output.AppendLine(line);
            // The flag turns on only at the echo of the appended command, so a volume line printed
            // by an earlier command does not end the read. If the process exits first, ReadLine
            // returns null and the partial output is returned.
            closing |= line == "> show ~";
            if (closing && line.StartsWith("AudioListener.volume="))
            {
                break;
            }
        }
        Log.Append(output);
        return output.ToString();
    }

    public static string Text(string output, string name)
    {
        // A slash must come before the name, so it matches a child in a printed path; the result
        // is the quoted text after the parenthesized position, or null when there is none.
        Match match = Regex.Match(output, "/" + Regex.Escape(name) + " \\([^)]*\\) text=\"([^\"]*)\"");
        return match.Success ? match.Groups[1].Value : null;
    }

    public static float X(string output, string name)
    {
        // Unlike Text, a missing match leaves an empty string, and float.Parse throws.
        return float.Parse(Regex.Match(output, "/" + Regex.Escape(name) + " \\((-?[0-9.]+),").Groups[1].Value);
    }

    public static float Value(string output, string name)
    {
        return float.Parse(Regex.Match(output, Regex.Escape(name) + "=(-?[0-9.]+)").Groups[1].Value);
    }

    // Dodges: taps towards the open lane of the lowest wall section still above the player, until the score is reached
    // or the round ends. Returns the score.
    public int Dodge(int score)
    {
        while (true)
        {
            string output = Send("show WallManager/WallSection", "show Player/Part0", "show ScoreLabel", "show Canvas/EndMenu");
            int current = int.Parse(Text(output, "ScoreLabel") ?? "0");
            if (current >= score || output.Contains("Canvas/EndMenu ("))
            {
                return current;
            }
            if (!output.Contains("Player/Part0 ("))
            {
                Send("wait 0.1");
                continue;
            }
            Match lowest = Regex.Matches(output, "WallSection([0-2])\\(Clone\\) \\(-?[0-9.]+, (-?[0-9.]+),")
                .Where(section => float.Parse(section.Groups[2].Value) > -5.4f)
                .OrderBy(section => float.Parse(section.Groups[2].Value)).FirstOrDefault();
            // Lanes sit two units apart: x -2, 0 and 2 give lanes 0, 1 and 2.
            int lane = (int)Math.Round(X(output, "Player/Part0") / 2.0f) + 1;
            // The digit in a section's name is its open lane, and sections at y -5.4 or below are
            // skipped. Example: the player is at x 2 (lane 2) and the lowest section is
            // WallSection0, so two left taps follow.
            int target = lowest == null ? lane : int.Parse(lowest.Groups[1].Value);
            for (int step = 0; step < Math.Abs(target - lane); step++)
            {
                Send(target < lane ? "tap left" : "tap right");
            }
            Send("wait 0.1");
        }
    }

    public void Dispose()
    {
        Process.StandardInput.Close();
        // Closing input ends the command stream; a process still running after 20 seconds is
        // killed.
        if (!Process.WaitForExit(20000))
        {
            Process.Kill();
        }
        Process.Dispose();
    }
}
