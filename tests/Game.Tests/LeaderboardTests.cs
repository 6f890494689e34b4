/*
 * Each test opens the leaderboard from a Lobby reached by a fresh GameRun, then checks the screen
 * and the server's log. OpenLeaderboard returns a run already showing the rows, and the caller
 * disposes it. The list-shape tests edit the axhLeaderBoard.php reply before StartInLobby, so the
 * edited reply is in place before the leaderboard is first asked for.
 */
using Xunit;

/// <summary>
/// The leaderboard jobs (JOBS.md 2.8), each run from the Lobby's leaderboard button. The reply
/// ranks Bob (1002) first and the player, Alice (1001), second on each of the four boards.
/// </summary>
public class LeaderboardTests
{
    /// <summary>
    /// Bob's row appearing shows that the reply has arrived and the rows are drawn before the
    /// caller taps anything; the caller owns the returned run and must dispose it.
    /// </summary>
    static GameRun OpenLeaderboard()
    {
        GameRun run = new GameRun();
        run.StartInLobby();
        run.Send("tap LobbySystem.OpenLeaderboard");
        run.WaitForScreen("prefabListLeaderboard(Clone)/textUsername: Bob");
        return run;
    }

    public class Rankings
    {
        /// <summary>The tabs filter the one reply; a row's info shows that player's profile.</summary>
        [Fact]
        public void ComeFromOneCallAndShowAPlayersProfile()
        {
            using GameRun run = OpenLeaderboard();

            Assert.Contains("totalChip: <color=#FFFFFF>1,000,000</color>", run.WaitForScreen("LeaderboardSystem/togRichest: true"));
            run.Send("type LeaderboardSystem.togPlayTime true");
            string playTime = run.WaitForScreen("playTime: <color=#FFFFFF>10:00:00</color>");
            Assert.Contains("LeaderboardSystem/togRichest: false", playTime);
            Assert.DoesNotContain("totalChip", playTime);
            run.Send("type LeaderboardSystem.togWinRatio true");
            run.WaitForScreen("winRatio: <color=#FFFFFF>56%</color>");
            // A single matching line proves that all three tabs reused one axhLeaderBoard.php
            // call; the space after 1001 keeps a longer id such as 10010 from matching.
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhLeaderBoard.php playerId=1001 "));

            run.Send("tap ListLeaderboard.BtnInfo");
            string profile = run.WaitForScreen("LeaderboardSystem/profileID: <color=#FFCA43>ID1002</color>");
            Assert.Contains("LeaderboardSystem/profileBestCard: <color=#FFFFFF>FULL HOUSE</color>", profile);
            run.Send("tap LeaderboardSystem.BtnPopShowProfileClose");
            // Screen lines are joined with "\n", so a profileID followed directly by "\n" is
            // empty, which means closing the popup cleared it.
            run.WaitForScreen("LeaderboardSystem/profileID: \n");
        }

        [Fact]
        public void ShowNoRecordsForAnEmptyRichestList()
        {
            using GameRun run = new GameRun();
            // This inserts an empty richest array and renames the reply's own richest array to
            // unused, so the JSON stays well formed while the board gets an empty list.
            run.Reply("axhLeaderBoard.php", json => json.Replace("\"richest\": [", "\"richest\": [], \"unused\": ["));
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenLeaderboard");

            run.WaitForScreen("LeaderboardSystem/noRecords/laederboardNoRecords: No records yet.");
        }

        /// <summary>A richest list of one player shows that player.</summary>
        [Fact]
        public void ShowALoneRichestEntry()
        {
            using GameRun run = new GameRun();
            run.Reply("axhLeaderBoard.php", json => json.Replace("\"richest\": [", "\"richest\": [{\"ranking\": 1, \"playerid\": 1002, \"playerName\": \"Bob\", \"chip\": 1000000}], \"unused\": ["));
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenLeaderboard");

            string screen = run.WaitForScreen("totalChip: <color=#FFFFFF>1,000,000</color>");
            // With no noRecords line, a list of one is not treated as empty.
            Assert.DoesNotContain("noRecords", screen);
        }
    }

    public class MailAPlayer
    {
        /// <summary>A row's mail button fills in the recipient; a blank message is refused; Escape then leaves.</summary>
        [Fact]
        public void NeedsAMessageAndSendsItToTheRowsPlayer()
        {
            using GameRun run = OpenLeaderboard();

            // The recipient is already filled from Bob's row, so the refusal comes only from the
            // blank message.
            run.Send("tap ListLeaderboard.BtnMail", "tap LeaderboardSystem.BtnPopWriteMailSend");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Please fill in the recipient and the message.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type LeaderboardSystem.mailMessage Good game", "tap LeaderboardSystem.BtnPopWriteMailSend");

            run.WaitForServer("POST axhSendMail.php playerId=1001 mailBody=Good game recipient=Bob ");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Mail sent");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            // An empty mailUsername shows that the form was cleared after the mail was sent.
            run.WaitForScreen("LeaderboardSystem/mailUsername: \n");
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }
    }
}
