using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// One run of the game as a player runs it: the server stand-in (stubs/GameServer) on a free
/// loopback port and the player (player/) with a fresh GAME_DATA folder, both built beside the
/// tests. A test may change the server's replies (Reply), sends the player's commands (Send),
/// waits for what the screen shows (WaitForScreen, WaitForScene), for the player's output
/// (WaitForOutput) or for what the server received (WaitForServer), and disposes the run.
///
///     using GameRun run = new GameRun();
///     run.Reply("axhInitial.php", json => json.Replace("\"isMaintenance\": 0", "\"isMaintenance\": 1"));
///     run.StartPlayer();
///     run.WaitForScene("Language Selection");
///     run.Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
///     run.WaitForScreen("The server is under maintenance");
///     run.WaitForServer("POST axhInitial.php");
///
/// StopPlayer then StartPlayer runs the game again on the same data, as a player's later run.
/// </summary>
public sealed class GameRun : IDisposable
{
    const double Timeout = 40;

    // <repo>/tests/Game.Tests/bin/<configuration>/<framework>/: the other programs are built to the same place in their folders.
    static readonly string OutputFolder = AppContext.BaseDirectory;
    static readonly string Root = Path.GetFullPath(Path.Combine(OutputFolder, "../../../../.."));
    static readonly string BinFolder = Path.GetRelativePath(Path.Combine(Root, "tests/Game.Tests"), OutputFolder);

    readonly string folder = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
    readonly List<string> serverLines = new List<string>();
    readonly List<string> playerLines = new List<string>();
    readonly Process server;
    Process player;

    /// <summary>The player's PlayerPrefs and persistent data (GAME_DATA).</summary>
    public readonly string DataFolder;
    public readonly int Port;

    /// <summary>Variables each start of the player gets (e.g. GAME_FB_USER, GAME_CAMERA_TEXT).</summary>
    public readonly Dictionary<string, string> PlayerEnvironment = new Dictionary<string, string>();

    /// <summary>Starts the server stand-in; the player starts with StartPlayer.</summary>
    public GameRun()
    {
        DataFolder = Path.Combine(folder, "data");
        Directory.CreateDirectory(Path.Combine(folder, "replies"));
        server = Launch("stubs/GameServer/GameServer.dll", serverLines, new Dictionary<string, string>
        {
            ["GAME_SERVER_PORT"] = "0",
            ["GAME_SERVER_REPLIES"] = Path.Combine(folder, "replies"),
        });
        string listening = WaitFor(serverLines, line => line.StartsWith("listening on "), "the server's start");
        Port = new Uri(listening.Substring("listening on ".Length)).Port;
    }

    /// <summary>
    /// Answers the API (e.g. "axhInitial.php", or "socket/poker seat" for a table event) with the
    /// edited text of its reply file in stubs/GameServer/replies, from now on.
    /// </summary>
    public void Reply(string name, Func<string, string> edit)
    {
        string original = Path.Combine(Root, "stubs/GameServer/replies", name + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, "replies", name)));
        File.WriteAllText(Path.Combine(folder, "replies", name + ".json"), edit(File.Exists(original) ? File.ReadAllText(original) : ""));
    }

    /// <summary>Starts the player on DataFolder and the server, with PlayerEnvironment.</summary>
    public void StartPlayer()
    {
        lock (playerLines)
        {
            playerLines.Clear();
        }
        Dictionary<string, string> variables = new Dictionary<string, string>(PlayerEnvironment)
        {
            ["GAME_DATA"] = DataFolder,
            ["GAME_SERVER_PORT"] = Port.ToString(),
            ["GAME_HOSTS"] = "api.gameserver.example=127.0.0.1:" + Port,
        };
        player = Launch("player/Player.dll", playerLines, variables);
    }

    /// <summary>
    /// Starts the player and brings it to the Lobby as a returning player gets there: the language
    /// choice (English), Loading, Login, a log-in with e-mail (axhLoginEmail.php, an account with
    /// the e-mail linked), then "No" to the first visit's tutorial offer, after which the Lobby has
    /// claimed and shows the day's reward. Told not to answer the offer, it returns as soon as the
    /// Lobby has started its checks (axhRoomToLobby.php).
    /// </summary>
    public void StartInLobby(bool answerTutorialOffer = true)
    {
        StartPlayer();
        WaitForScene("Language Selection");
        Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
        WaitForScene("Login");
        Send("tap LoginSystem.Btn_Ixmezo", "tap IxmezoRegister.Btn_Login",
            "type IxmezoLogin.loginEmail alice@example.com", "type IxmezoLogin.loginPassword secret", "tap IxmezoLogin.Btn_Login");
        if (answerTutorialOffer)
        {
            WaitForScreen("Do you want to see the tutorial?");
            Send("tap PokerGlobalConfirm.BtnNo");
            WaitForScreen("LobbyReward/txtReward");
        }
        else
        {
            WaitForServer("POST axhRoomToLobby.php");
        }
    }

    /// <summary>Sends the player commands, one a line (show, tap, type, key escape, wait, quit).</summary>
    public void Send(params string[] commands)
    {
        foreach (string command in commands)
        {
            player.StandardInput.WriteLine(command);
        }
    }

    /// <summary>Shows the screen until it holds the text; returns that screen.</summary>
    public string WaitForScreen(string text)
    {
        return WaitForScreen(screen => screen.Contains(text), "\"" + text + "\" on the screen");
    }

    public string WaitForScene(string scene)
    {
        return WaitForScreen(screen => screen.StartsWith("screen " + scene + "\n"), "scene " + scene);
    }

    /// <summary>A line the player printed (standard output or error) that holds the text.</summary>
    public string WaitForOutput(string text)
    {
        return WaitFor(playerLines, line => line.Contains(text), "\"" + text + "\" in the player's output");
    }

    /// <summary>A line the server printed (what it received and sent) that holds the text.</summary>
    public string WaitForServer(string text)
    {
        return WaitFor(serverLines, line => line.Contains(text), "\"" + text + "\" in the server's log");
    }

    /// <summary>Waits until that many lines of the server's log hold the text (e.g. a call made again).</summary>
    public void WaitForServer(string text, int times)
    {
        WaitFor(serverLines, line => ServerLines.Count(other => other.Contains(text)) >= times, times + " lines with \"" + text + "\" in the server's log");
    }

    public string[] ServerLines
    {
        get { return Copy(serverLines); }
    }

    public string[] PlayerLines
    {
        get { return Copy(playerLines); }
    }

    /// <summary>Waits for the player to end (Application.Quit); its output is then all read.</summary>
    public bool PlayerExited()
    {
        if (!player.WaitForExit(TimeSpan.FromSeconds(Timeout)))
        {
            return false;
        }
        player.WaitForExit();
        return true;
    }

    public void StopServer()
    {
        Stop(server);
    }

    public void StopPlayer()
    {
        Stop(player);
    }

    public void Dispose()
    {
        StopPlayer();
        StopServer();
        try
        {
            Directory.Delete(folder, true);
        }
        catch (IOException)
        {
        }
    }

    string WaitForScreen(Func<string, bool> ok, string what)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(Timeout);
        string screen = "";
        while (DateTime.UtcNow < end && !player.HasExited)
        {
            int from = PlayerLines.Length;
            Send("show");
            WaitFor(playerLines, line => line == "end of screen", "the screen", from);
            List<string> lines = PlayerLines.Skip(from).TakeWhile(line => line != "end of screen").ToList();
            screen = string.Join("\n", lines.SkipWhile(line => !line.StartsWith("screen ")).Where(line => line.StartsWith("screen ") || line.StartsWith("  ")).Select(line => line.TrimStart())) + "\n";
            if (ok(screen))
            {
                return screen;
            }
            Thread.Sleep(300);
        }
        Assert.Fail(what + " not seen; the last screen:\n" + screen + "\nthe player's output:\n" + string.Join("\n", PlayerLines.TakeLast(60)));
        return null;
    }

    /// <summary>The first line from the index on that passes the test, waiting for it.</summary>
    string WaitFor(List<string> lines, Func<string, bool> test, string what, int from = 0)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(Timeout);
        do
        {
            string found = Copy(lines).Skip(from).FirstOrDefault(test);
            if (found != null)
            {
                return found;
            }
            Thread.Sleep(50);
        }
        while (DateTime.UtcNow < end);
        Assert.Fail(what + " not seen; the output:\n" + string.Join("\n", Copy(lines).TakeLast(60)));
        return null;
    }

    static string[] Copy(List<string> lines)
    {
        lock (lines)
        {
            return lines.ToArray();
        }
    }

    Process Launch(string program, List<string> lines, Dictionary<string, string> environment)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = folder,
        };
        start.ArgumentList.Add(Path.Combine(Root, Path.GetDirectoryName(program), BinFolder, Path.GetFileName(program)));
        foreach (KeyValuePair<string, string> variable in environment)
        {
            start.Environment[variable.Key] = variable.Value;
        }
        Process process = Process.Start(start);
        DataReceivedEventHandler keep = (sender, e) =>
        {
            if (e.Data != null)
            {
                lock (lines)
                {
                    lines.Add(e.Data);
                }
            }
        };
        process.OutputDataReceived += keep;
        process.ErrorDataReceived += keep;
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        process.StandardInput.AutoFlush = true;
        return process;
    }

    static void Stop(Process process)
    {
        if (process != null && !process.HasExited)
        {
            process.Kill(true);
            process.WaitForExit();
        }
    }
}
