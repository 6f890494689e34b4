using Xunit;

/// <summary>
/// The Lobby's jobs (JOBS.md 2.4, 2.5 and GlobalSystem's of 2.16), each run as a player runs the
/// game from a log-in (GameRun.StartInLobby). One class a job, so that the runs go in parallel.
/// </summary>
public class LobbyTests
{
    public class LobbyChecks
    {
        /// <summary>The first check shows the news and jackpot winners as scrolling banners, the HUD the balances.</summary>
        [Fact]
        public void ShowTheNewsTheJackpotWinnersAndTheBalances()
        {
            using GameRun run = new GameRun();
            run.StartInLobby(false);

            string screen = run.WaitForScreen("Bob  win Jackpot of  500  with  Four of a Kind.");

            Assert.Contains("Welcome to the tables!", screen);
            Assert.Matches("HUDSystem/silver: .*15,000", screen);
            run.WaitForServer("POST axhRoomToLobby.php lastUpdate=-1 versionId=1 ");
        }
    }

    public class DailyReward
    {
        /// <summary>After the tutorial offer is declined the day's reward is claimed and shown, with the new balance.</summary>
        [Fact]
        public void IsClaimedAndShownWithTheCalendar()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            string screen = run.WaitForScreen("LobbyReward/txtReward: <color=#FFFFFF>5,000</color>");

            Assert.Contains("Day 2", screen);
            Assert.Matches("HUDSystem/silver: .*20,000", run.WaitForScreen("20,000"));
        }
    }
}
