using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The start-up jobs (JOBS.md 2.1), each run as a player runs the game: the splash, the language
/// choice, Loading's start-up data with its gates, the language table and the Login screen. One
/// class a job, so that the runs go in parallel.
/// </summary>
public class StartUpTests
{
    /// <summary>A first run on a device: the splash goes to Language Selection; the choice goes on to Loading.</summary>
    static GameRun ChooseLanguage(GameRun run, string button)
    {
        run.StartPlayer();
        run.WaitForScene("Language Selection");
        run.Send("tap LanguageSystem." + button, "tap LanguageSystem.Btn_OK");
        return run;
    }

    public class FirstRun
    {
        [Fact]
        public void ShowsTheLoginScreenInTheChosenLanguage()
        {
            using GameRun run = ChooseLanguage(new GameRun(), "Btn_IND");

            string screen = run.WaitForScreen("loginTitleLogin: Masuk");

            Assert.StartsWith("screen Login\n", screen);
            Assert.Contains("logintextEula: Syarat penggunaan", screen);
            run.WaitForServer("POST axhInitial.php appVersion=1 ");
            Assert.True(File.Exists(Path.Combine(run.DataFolder, "lang_data/lang_data.json")));
        }
    }

    public class LanguageTable
    {
        [Fact]
        public void IsUsedFromTheCacheUntilTheServerHasANewerOne()
        {
            using GameRun run = ChooseLanguage(new GameRun(), "Btn_ENG");
            run.WaitForScene("Login");
            run.StopPlayer();

            ChooseLanguage(run, "Btn_CH_TRAD");
            run.WaitForScreen("loginTitleLogin: 登入");
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhMultiLanguage.php"));

            run.StopPlayer();
            run.Reply("axhInitial.php", json => json.Replace("\"langVersion\": 1", "\"langVersion\": 2"));
            ChooseLanguage(run, "Btn_ENG");
            run.WaitForScene("Login");
            Assert.Equal(2, run.ServerLines.Count(line => line.StartsWith("POST axhMultiLanguage.php")));

            // A new version whose table repeats a keyword fails to load and is not kept: the next run asks again.
            run.StopPlayer();
            run.Reply("axhMultiLanguage.php", json => json.Replace("\"version\":1", "\"version\":2").Replace("\"keyword\": \"login_chng_img\"", "\"keyword\": \"btn_ok\""));
            ChooseLanguage(run, "Btn_ENG");
            run.WaitForOutput("An item with the same key has already been added");
            run.StopPlayer();
            run.Reply("axhMultiLanguage.php", json => json.Replace("\"version\":1", "\"version\":2"));
            ChooseLanguage(run, "Btn_ENG");
            run.WaitForScene("Login");
            Assert.Equal(4, run.ServerLines.Count(line => line.StartsWith("POST axhMultiLanguage.php")));
        }
    }

    public class ServerGates
    {
        /// <summary>A server version newer than the build's sends the player to the store; maintenance only quits.</summary>
        [Theory]
        [InlineData("\"versionId\": 1", "\"versionId\": 2", "Please update to the newest version.", "https://play.google.com/store/apps/details?id=com.example.game&hl=en")]
        [InlineData("\"isMaintenance\": 0", "\"isMaintenance\": 1", "The server is under maintenance, please try again after a while!", "")]
        public void ShowTheirNoticeAndQuit(string reply, string changedReply, string notice, string opened)
        {
            using GameRun run = new GameRun();
            run.Reply("axhInitial.php", json => json.Replace(reply, changedReply));
            ChooseLanguage(run, "Btn_ENG");

            run.WaitForScreen(notice);
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            Assert.True(run.PlayerExited());
            Assert.Equal(opened, string.Concat(run.PlayerLines.Where(line => line.StartsWith("OpenURL: ")).Select(line => line.Substring(9))));
        }
    }

    public class NoServer
    {
        [Fact]
        public void RetriesThenShowsTheWeakConnectionNoticeAndQuits()
        {
            using GameRun run = new GameRun();
            run.StopServer();
            ChooseLanguage(run, "Btn_ENG");

            run.WaitForScreen("There is a problem connecting to the server");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            Assert.True(run.PlayerExited());
            Assert.Equal(4, run.PlayerLines.SkipWhile(line => !line.Contains("Open Application")).Count(line => line == "Can't connect to server!!"));
        }
    }

    public class StoredSession
    {
        /// <summary>A first run signs in as a guest, which stores the session; the next run starts with it.</summary>
        static void RunAgainWithASession(GameRun run)
        {
            ChooseLanguage(run, "Btn_ENG");
            run.WaitForScene("Login");
            run.Send("tap LoginSystem.Btn_Guest", "tap LoginSystem.Btn_OK");
            run.WaitForScene("Create Character");
            run.StopPlayer();
            ChooseLanguage(run, "Btn_ENG");
        }

        [Fact]
        public void GoesPastLoginToTheLobby()
        {
            using GameRun run = new GameRun();
            RunAgainWithASession(run);

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhCheckSession.php");
        }

        [Fact]
        public void WithoutACharacterWarnsAndGoesToCreateCharacter()
        {
            using GameRun run = new GameRun();
            run.Reply("axhCheckSession.php", json => json.Replace("\"avatarCreated\": 1", "\"avatarCreated\": 0"));
            RunAgainWithASession(run);

            run.WaitForScreen("Please create your character first.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScene("Create Character");
        }
    }
}
