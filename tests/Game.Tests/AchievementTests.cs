using Xunit;

/// <summary>
/// The achievement jobs (JOBS.md 2.11) on both screens: the "Achievement" scene (AchievementSystem)
/// and the achievement panel of the Lobby's event popup (LobbyAchievement). The list reply holds
/// two title achievements (the first cleared, 5,000 silver) and a cleared coin one (2,000 silver).
/// </summary>
public class AchievementTests
{
    const string ListCall = "POST axhGameAchievementList.php";

    static GameRun OpenAchievements()
    {
        GameRun run = new GameRun();
        run.StartInLobby();
        run.Send("tap LobbySystem.OpenAchievement");
        run.WaitForScreen("Win 100 hands");
        return run;
    }

    public class Lists
    {
        /// <summary>One call fills both tabs; the screen opens on the titles.</summary>
        [Fact]
        public void ShowTheTitleAchievementsThenTheCoinOnes()
        {
            using GameRun run = OpenAchievements();

            Assert.Contains("progress: <color=#FFFFFF>10/10</color>", run.WaitForScreen("Win 10 hands"));
            run.Send("tap AchievementSystem.BtnChip");
            Assert.DoesNotContain("Win 10 hands", run.WaitForScreen("Play 20 hands"));
            run.Send("tap AchievementSystem.BtnTitle");
            Assert.DoesNotContain("Play 20 hands", run.WaitForScreen("Win 10 hands"));
            Assert.Single(run.ServerLines, line => line.StartsWith(ListCall));
        }
    }

    public class Claim
    {
        /// <summary>A row shows its reward and claim state; the claim sets the balances, shows the title won and reloads the list.</summary>
        [Fact]
        public void OfAChosenRowSetsTheBalanceAndReloadsTheList()
        {
            using GameRun run = OpenAchievements();

            run.Send("tap PrefabAchievement.BtnSelect");
            string reward = run.WaitForScreen("rewardContainer/rewardClaimOn/achievementBtnClaim: Claim");
            Assert.Contains("AchievementSystem/txtRewardCoin: <color=#FFFFFF>5000</color>", reward);
            Assert.Contains("AchievementSystem/txtRewardTitle: <color=#FFCA43>Rookie</color>", reward);

            run.Send("tap AchievementSystem.BtnClaim");
            run.WaitForServer("POST axhClaimAchievement.php memberId=1001 achievementId=3 ");
            Assert.Contains("AchievementSystem/txtTitle: Rookie", run.WaitForScreen("HUDSystem/silver: <color=#FFCA43>25,000</color>"));
            run.WaitForServer(ListCall, 2);
        }
    }

    public class LobbyPanel
    {
        /// <summary>
        /// The event popup's panel fetches each tab; a row's reward panel claims it, and the tab is
        /// fetched again. The popup is open once its event rows load their pictures.
        /// </summary>
        [Fact]
        public void ListsTheTabsAndClaimsARowsReward()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();

            run.Send("tap LobbySystem.OpenEvent");
            run.WaitForServer("GET /casino/image/event/thumb1.png");
            run.Send("tap LobbySystem.BtnPanelAchievement", "tap LobbyAchievement.btnAchievementTitle");
            Assert.DoesNotContain("Play 20 hands", run.WaitForScreen("Win 100 hands"));
            run.Send("tap LobbyAchievement.btnAchievementCoins");
            Assert.DoesNotContain("Win 10 hands", run.WaitForScreen("Play 20 hands"));

            run.Send("tap ListAchievementCoins.btnListAchievementCoins");
            run.WaitForScreen("Panel Reward(Clone)/coinText: <color=#FFFFFF>2000</color>");
            run.Send("tap PanelReward.claimReward");
            run.WaitForServer("POST axhClaimAchievement.php memberId=1001 achievementId=5 ");
            Assert.Contains("LobbyAchievement/coinText: 2,000", run.WaitForScreen("HUDSystem/silver: <color=#FFCA43>22,000</color>"));
            run.WaitForServer(ListCall, 3);
        }

        /// <summary>A tab whose fetch failed is fetched again by its button; a tab with no achievements shows none of the other tab's rows.</summary>
        [Fact]
        public void FetchesAFailedTabAgainAndEmptiesAnEmptyOne()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenEvent");
            run.WaitForServer("GET /casino/image/event/thumb1.png");
            run.Send("tap LobbySystem.BtnPanelAchievement", "tap LobbyAchievement.btnAchievementTitle");
            run.WaitForScreen("Win 100 hands");

            run.Reply("axhGameAchievementList.php", json => "{\"status\": 0, \"message\": \"Coins are away\"}");
            run.Send("tap LobbyAchievement.btnAchievementCoins");
            run.WaitForOutput("Coins are away");
            run.Reply("axhGameAchievementList.php", json => json.Replace("\"titleId\": 0,", "\"titleId\": 3,").Replace("Play 20 hands", "Play 30 hands"));
            run.Send("tap LobbyAchievement.btnAchievementCoins");
            run.WaitForOutput("Play 30 hands");
            Assert.DoesNotContain("Win 100 hands", run.WaitForScene("Lobby"));

            run.Reply("axhGameAchievementList.php", json => "{\"status\": 0, \"message\": \"Titles are away\"}");
            run.Send("tap LobbyAchievement.btnAchievementTitle");
            run.WaitForOutput("Titles are away");
            run.Reply("axhGameAchievementList.php", json => json);
            run.Send("tap LobbyAchievement.btnAchievementTitle");
            run.WaitForScreen("Win 100 hands");
            run.Send("tap LobbyAchievement.btnAchievementCoins");
            run.WaitForScreen("Play 20 hands");
            run.Reply("axhGameAchievementList.php", json => json.Replace("\"titleId\": 1,", "\"titleId\": 0,").Replace("\"titleId\": 2,", "\"titleId\": 0,").Replace("Win 10 hands", "Win 11 hands"));
            run.Send("tap LobbyAchievement.btnAchievementTitle");
            run.WaitForOutput("Win 11 hands");
            Assert.DoesNotContain("Play 20 hands", run.WaitForScene("Lobby"));
        }
    }
}
