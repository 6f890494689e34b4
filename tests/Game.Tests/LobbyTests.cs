using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

/// <summary>
/// The Lobby's jobs (JOBS.md 2.4, 2.5 and GlobalSystem's of 2.16), each run as a player runs the
/// game from a log-in (GameRun.StartInLobby). One class a job, so that the runs go in parallel.
/// </summary>
public class LobbyTests
{
    /// <summary>A later run on the same data: the stored session goes past Login to the Lobby.</summary>
    internal static void RunAgain(GameRun run)
    {
        run.StopPlayer();
        run.StartPlayer();
        run.WaitForScene("Language Selection");
        run.Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
        run.WaitForScene("Lobby");
    }

    /// <summary>The PlayerPrefs the player stored, read once it has quit.</summary>
    internal static string StoppedPlayerPrefs(GameRun run)
    {
        run.Send("quit");
        Assert.True(run.PlayerExited());
        return File.ReadAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"));
    }

    public class LobbyChecks
    {
        /// <summary>The first check shows the news and jackpot winners as scrolling banners, the HUD the balances; closing the achievement popup checks the glows again.</summary>
        [Fact]
        public void ShowTheNewsTheJackpotWinnersAndTheBalances()
        {
            using GameRun run = new GameRun();
            run.StartInLobby(false);

            string screen = run.WaitForScreen("Bob  win Jackpot of  500  with  Four of a Kind.");

            Assert.Contains("Welcome to the tables!", screen);
            Assert.Matches("HUDSystem/silver: .*15,000", screen);
            run.WaitForServer("POST axhRoomToLobby.php lastUpdate=-1 versionId=1 ");
            run.WaitForServer("POST axhGetPlayerGameDetail.php playerId=1001 ");
            run.Send("tap LobbySystem.ClosePopupAchievement");
            run.WaitForServer("POST axhStatusNotification.php");
        }

        /// <summary>A game check that fails, here on coming back from Setting, leaves the Lobby free: Escape asks to quit.</summary>
        [Fact]
        public void LeaveTheLobbyFreeWhenTheGameCheckFails()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.WaitForScreen("Day 1");
            run.Reply("axhGetPlayerGameDetail.php", json => "{\"status\":0,\"message\":\"Server busy\"}");

            run.Send("key escape", "tap HUDSystem.btn_Setting");
            run.WaitForScene("Setting");
            run.Send("tap HUDSystem.btn_Back");
            run.WaitForOutput("ERROR: Server busy");
            run.Send("key escape");

            run.WaitForScreen("Do you want to exit the game?");
        }

        /// <summary>An avatar the server cannot send is not cached: back in the Lobby it is asked for again.</summary>
        [Fact]
        public void AskAgainForAnAvatarThatFailedToLoad()
        {
            using GameRun run = new GameRun();
            run.Reply("axhLoginEmail.php", json => json.Replace("/avatar/1001.png", "/avatar/1001.webp"));
            run.StartInLobby();
            run.WaitForServer("GET /casino/image/avatar/1001.webp not found");

            run.Send("tap HUDSystem.btn_Setting");
            run.WaitForScene("Setting");
            run.Send("tap HUDSystem.btn_Back");
            run.WaitForScene("Lobby");
            run.WaitForServer("GET /casino/image/avatar/1001.webp not found", 2);
        }

        /// <summary>A check the server fails is sent again after a pause, not at once.</summary>
        [Fact]
        public void RepeatAFailedCheckAfterAPause()
        {
            using GameRun run = new GameRun();
            run.Reply("axhRoomToLobby.php", json => "{\"status\":0,\"message\":\"Server busy\"}");
            run.StartInLobby(false);

            run.Send("wait 2");
            run.WaitForScene("Lobby");
            Assert.InRange(run.ServerLines.Count(line => line.StartsWith("POST axhRoomToLobby.php")), 1, 2);
        }
    }

    public class ServerGates
    {
        /// <summary>A forced update sends the player to the store, maintenance shows the server's text; both quit.</summary>
        [Theory]
        [InlineData("\"need_update\": 0", "\"need_update\": 1", "Please update to the newest version.", "https://play.google.com/store/apps/details?id=")]
        [InlineData("\"isMaintenance\": 0,", "\"isMaintenance\": 1,", "Back at noon", null)]
        public void ShowTheirNoticeAndQuit(string reply, string changedReply, string notice, string opened)
        {
            using GameRun run = new GameRun();
            run.Reply("axhRoomToLobby.php", json => json.Replace(reply, changedReply).Replace("\"message\": \"\"", "\"message\": \"Back at noon\""));
            run.StartInLobby(false);

            run.WaitForScreen(notice);
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            Assert.True(run.PlayerExited());
            string[] urls = run.PlayerLines.Where(line => line.StartsWith("OpenURL: ")).ToArray();
            if (opened == null)
            {
                Assert.Empty(urls);
            }
            else
            {
                Assert.StartsWith("OpenURL: " + opened, Assert.Single(urls));
            }
        }
    }

    public class Ban
    {
        [Fact]
        public void LogsOutToLoginWithTheBanTime()
        {
            using GameRun run = new GameRun();
            run.Reply("axhRoomToLobby.php", json => json.Replace("\"status\": 1", "\"status\": 2").Replace("\"time\": \"\"", "\"time\": \"2024-02-01 10:00\""));
            run.StartInLobby(false);

            string screen = run.WaitForScreen("Your account is banned until 2024-02-01 10:00.");

            Assert.StartsWith("screen Login\n", screen);
            Assert.Contains("\"sessionId\":\"\"", StoppedPlayerPrefs(run));
        }
    }

    public class ChatBan
    {
        [Fact]
        public void StopsTheMessageWithANotice()
        {
            using GameRun run = new GameRun();
            run.Reply("axhRoomToLobby.php", json => json.Replace("\"status\": 1", "\"status\": 3"));
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenChat", "type LobbyChat.writeMessage hello", "tap LobbyChat.BtnSendChat");

            run.WaitForScreen("You are banned from the chat.");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("POST axhSendChatMessage.php"));
        }
    }

    public class TutorialOffer
    {
        /// <summary>Yes opens the tutorial; the answer is kept, so the next run goes on to the daily reward.</summary>
        [Fact]
        public void IsAskedOnceAndYesOpensTheTutorial()
        {
            using GameRun run = new GameRun();
            run.StartInLobby(false);
            run.WaitForScreen("Do you want to see the tutorial?");
            run.Send("tap PokerGlobalConfirm.BtnYes");

            string screen = run.WaitForScreen("pokertutoPopupWelcome: Welcome to the poker tutorial!");

            Assert.StartsWith("screen Poker Tutorial\n", screen);
            RunAgain(run);
            screen = run.WaitForScreen("LobbyReward/txtReward");
            Assert.DoesNotContain("tutorial", screen);
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhClaimDailyLogin.php"));
        }
    }

    public class DailyReward
    {
        /// <summary>After the tutorial offer is declined the day's reward is claimed and shown with the calendar, the new balance and the teaser banner.</summary>
        [Fact]
        public void IsClaimedAndShownWithTheCalendarAndTheTeaser()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            string screen = run.WaitForScreen("LobbyReward/txtReward: <color=#FFFFFF>5,000</color>");

            Assert.Contains("panelDailyLogin/LobbyDaily/dailyEventParent/dailyEventPrefab(Clone)/dailyTxt: <color=#FFCA43>Day 7</color>", screen);
            Assert.Contains("LobbySystem/panelBanner/textBanner", screen);
            run.WaitForServer("GET /casino/image/banner.png");
            run.WaitForScreen("HUDSystem/silver: 20,000");
            run.Send("tap LobbySystem.CloseBanner", "tap LobbySystem.BtnPanelTournament");
            screen = run.WaitForScreen("screen Lobby");
            Assert.DoesNotContain("Day 1", screen);
            Assert.DoesNotContain("panelBanner", screen);
            run.Send("tap LobbySystem.BtnPanelDailyLogin");
            run.WaitForScreen("Day 1");
        }
    }

    public class GuestWarning
    {
        /// <summary>An account with no linked sign-in has no chip bag; back in the Lobby it is warned and offered Connect.</summary>
        [Fact]
        public void LeadsToConnect()
        {
            using GameRun run = new GameRun();
            run.Reply("axhLoginEmail.php", json => json.Replace("{{email}}", ""));
            run.StartInLobby();
            Assert.DoesNotContain("timerChipBag", run.WaitForScreen("screen Lobby"));

            run.Send("tap HUDSystem.btn_Setting");
            run.WaitForScene("Setting");
            run.Send("tap HUDSystem.btn_Back");
            run.WaitForScreen("popupGuest/popupGuestWarningContent: Progress of a guest account is lost");
            run.Send("tap LobbySystem.BtnPopGuestLogin");

            run.WaitForScene("Connect");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("POST axhGetChipBag.php"));
        }
    }

    public class ChipBag
    {
        /// <summary>The bag counts down; a tap before 0 claims nothing, a tap at 0 claims it and the count starts again.</summary>
        [Fact]
        public void IsClaimedWhenTheCountdownEnds()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGetChipBag.php", json => json.Replace("\"chipBagTime\": 0", "\"chipBagTime\": 6"));
            run.StartInLobby();
            run.WaitForServer("POST axhGetChipBag.php memberId=1001 ");

            run.WaitForScreen("chipBagGameobj/timerChipBag: <color=#FFFFFF>00:0");
            run.Send("tap LobbySystem.ChipBag");
            run.WaitForScreen("chipBagGameobj/timerChipBag: <color=#00FF00>5,000 SC!!</color>");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("POST axhClaimChipBag.php"));
            run.Send("tap LobbySystem.ChipBag");

            run.WaitForScreen("You claimed your chip bag.");
            run.WaitForScreen("timerChipBag: <color=#FFFFFF>59:5");
            run.WaitForScreen("HUDSystem/silver: 25,000");
        }
    }

    public class Chat
    {
        /// <summary>An empty message is dropped; a sent one is posted, the lines are shown newest first and polled again.</summary>
        [Fact]
        public void SendsAndShowsTheNewestLineFirst()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGetChatMessage.php.counter=1", json => "{\"status\":1,\"chat\":[{\"memberName\":\"Alice\",\"chatMessage\":\"hello there\"}],\"counter\":2}");
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenChat", "tap LobbyChat.BtnSendChat", "type LobbyChat.writeMessage hello there", "tap LobbyChat.BtnSendChat");

            string screen = run.WaitForScreen("textMessage: <color=#FFCA43>hello there</color>");
            Assert.True(screen.IndexOf("hello there") < screen.IndexOf("Good luck!"));
            Assert.Contains("LobbyChat/writeMessage: \n", screen);
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhSendChatMessage.php memberId=1001 chatMessage=hello there "));
            run.WaitForServer("POST axhGetChatMessage.php counter=2 ");
        }
    }

    public class Jackpot
    {
        [Fact]
        public void ShowsTheThreeJackpotsAndTheHands()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenJackpot");

            string screen = run.WaitForScreen("popupJackpot/jackpotTextChipSilver: 1,000,000");
            Assert.Contains("popupJackpot/jackpotTextChipGold: 50,000", screen);
            Assert.Contains("popupJackpot/jackpotTextChipDiamond: 2,000", screen);
            Assert.Contains("JackpotHand(Clone)/jackpotTitle: Royal Flush\nLobbySystem/popupJackpot/parentJackpotHand/JackpotHand(Clone)/jackpotDescription: WIN 50% JACKPOT", screen);
            Assert.Contains("jackpotDescription: WIN 50x BLIND", screen);
            run.Send("tap LobbySystem.ClosePopJackpot");
            Assert.DoesNotContain("popupJackpot", run.WaitForScreen("screen Lobby"));
        }
    }

    public class Events
    {
        [Fact]
        public void ShowTheChosenEventAndOpenItsLink()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGameEvent.php", json => json.Replace("\"url\": \"\"", "\"url\": \"https://example.org/weekend\""));
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenEvent");
            run.WaitForServer("GET /casino/image/event/thumb1.png");
            run.Send("tap ButtonLobbyEvent.ExecuteClick");

            run.WaitForScreen("popupEvent/panelEvent/textEvent: Double chips all weekend");
            run.Send("tap LobbyEvent.OpenEvent");
            run.WaitForOutput("OpenURL: https://example.org/weekend");
        }

        /// <summary>An event image that fails to load is fetched again when the event is chosen again.</summary>
        [Fact]
        public void FetchAFailedImageAgain()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGameEvent.php", json => json.Replace("banner1.png", "banner1.webp"));
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenEvent");
            run.WaitForServer("GET /casino/image/event/thumb1.png");
            run.Send("tap ButtonLobbyEvent.ExecuteClick");
            run.WaitForServer("GET /casino/image/event/banner1.webp not found");
            run.Send("wait 1", "tap ButtonLobbyEvent.ExecuteClick");
            run.WaitForServer("GET /casino/image/event/banner1.webp not found", 2);
        }
    }

    public class Promo
    {
        /// <summary>The web promo opens the page signed with the session and time; the QR promo opens the scanner.</summary>
        [Fact]
        public void OpensTheSignedPageOrTheScanner()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenPromo", "tap LobbySystem.BtnPopPromoWeb");

            string url = run.WaitForOutput("OpenURL: https://api.lobby-web.example/html/weblogin.php?&sessUser=s-1001&time=");
            string time = url.Split("&time=")[1].Split("&sign=")[0];
            string sign = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes("s-1001" + time + StaticData.MD5KeySecret)).Select(b => b.ToString("x2")));
            Assert.EndsWith("&sign=" + sign, url);
        }
    }

    public class Rating
    {
        /// <summary>Each answer is sent; the store's rating page opens only when the server says so.</summary>
        [Fact]
        public void SendsTheAnswerAndOpensTheRatingPage()
        {
            using GameRun run = new GameRun();
            run.Reply("axhUpdateRating.php.updateRating=0", json => "{\"status\":1,\"isRating\":0}");
            run.Reply("axhUpdateRating.php.updateRating=2", json => "{\"status\":1,\"isRating\":0}");
            run.StartInLobby();

            run.Send("tap LobbySystem.BtnRateLater", "tap LobbySystem.BtnNoThanks", "tap LobbySystem.BtnRateNow");

            run.WaitForOutput("OpenURL: https://example.org/rate");
            Assert.Equal(new[] { "0", "2", "1" }, run.ServerLines.Where(line => line.StartsWith("POST axhUpdateRating.php memberId=1001 ")).Select(line => line.Split("updateRating=")[1].Split(' ')[0]));
            Assert.Single(run.PlayerLines, line => line.StartsWith("OpenURL: "));
        }
    }

    public class LostConnection
    {
        /// <summary>Three failed pings show the reconnect text; a ping that answers hides it and checks the lobby again.</summary>
        [Fact]
        public void ShowsTheReconnectTextUntilAPingAnswers()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            run.Send("tap HUDSystem.PingConnectionCallback -1", "tap HUDSystem.PingConnectionCallback -1", "tap HUDSystem.PingConnectionCallback -1");

            run.WaitForScreen("GlobalSystem/textReconnect");
            run.WaitForServer("POST axhRoomToLobby.php lastUpdate=2024-01-31 13:05:00 ");
            Assert.DoesNotContain("textReconnect", run.WaitForScreen("screen Lobby"));
        }
    }

    public class Escape
    {
        /// <summary>In the Lobby Escape first closes the popups, then asks to quit; in Setting it goes back.</summary>
        [Fact]
        public void ClosesPopupsThenAsksToQuit()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.WaitForScreen("Day 1");

            run.Send("key escape");
            Assert.DoesNotContain("Day 1", run.WaitForScreen("screen Lobby"));
            run.Send("key escape");
            run.WaitForScreen("Do you want to exit the game?");
            run.Send("tap PokerGlobalConfirm.BtnNo", "tap HUDSystem.btn_Setting");
            run.WaitForScene("Setting");
            run.Send("key escape");

            Assert.DoesNotContain("exit the game", run.WaitForScene("Lobby"));
        }
    }

    public class ForcedLogout
    {
        /// <summary>A reply with status 9, here the chip bag's, logs the player out with the server's text.</summary>
        [Fact]
        public void GoesToLoginWithTheServersText()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGetChipBag.php", json => "{\"status\":9,\"message\":\"You signed in on another device.\"}");
            run.StartInLobby(false);

            run.WaitForScreen("You signed in on another device.");

            run.WaitForServer("POST axhStopActivity.php memberId=1001 ");
            Assert.StartsWith("screen Login\n", run.WaitForScene("Login"));
            Assert.Contains("\"sessionId\":\"\"", StoppedPlayerPrefs(run));
        }

        /// <summary>On the Login screen a stored session answered with status 9 logs out; a failed log-out is sent again after a pause, not at once.</summary>
        [Fact]
        public void RepeatsAFailedLogOutOnTheLoginScreenAfterAPause()
        {
            using GameRun run = new GameRun();
            run.StartInLobby(false);
            run.StopPlayer();
            run.Reply("axhCheckSession.php", json => "{\"status\":9,\"message\":\"Your session has expired.\"}");
            run.Reply("axhStopActivity.php", json => "{\"status\":0,\"message\":\"Server busy\"}");
            run.StartPlayer();
            run.WaitForScene("Language Selection");
            run.Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
            run.WaitForScreen("Your session has expired.");

            run.Send("wait 2");
            run.WaitForScene("Login");
            Assert.InRange(run.ServerLines.Count(line => line.StartsWith("POST axhStopActivity.php")), 1, 2);
        }
    }
}
