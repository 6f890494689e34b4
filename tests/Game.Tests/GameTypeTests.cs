using Xunit;

/// <summary>
/// The Game Type and Game Selection jobs (JOBS.md 2.13), run from the Lobby's play and switch-game
/// buttons.
/// </summary>
public class GameTypeTests
{
    public class GameType
    {
        /// <summary>Only the available Regular and Sit & Go are shown; Tournament only records the type; Escape goes back; Regular and Sit & Go open their table selection.</summary>
        [Fact]
        public void OpensTheTableSelectionOfRegularAndSitAndGo()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenPlay");
            string screen = run.WaitForScreen("RegularBtn/gametypeBtnReg: Regular");
            Assert.Contains("SitnGoBtn/gametypeBtnSitngo: Sit & Go", screen);
            Assert.DoesNotContain("Tournament", screen);

            run.Send("tap GameTypeSelectionSystem.Btn_Tournament");
            run.WaitForScene("Game Type");
            Assert.Contains("Tournament", run.PlayerLines);
            run.Send("key escape");
            run.WaitForScene("Lobby");

            run.Send("tap LobbySystem.OpenPlay", "tap GameTypeSelectionSystem.Btn_REG");
            run.WaitForScene("Table Selection Regular");
            run.WaitForScreen("prefabTable(Clone)/tableName: Beginner");
            run.Send("key escape");
            run.WaitForScene("Game Type");
            run.Send("tap GameTypeSelectionSystem.Btn_SITnGO");
            run.WaitForScene("Table Selection Sit & Go");
        }
    }

    public class GameSelection
    {
        /// <summary>Janken's scene belongs to another game; the setting and back buttons and Escape leave.</summary>
        [Fact]
        public void AsksForJankenAndGoesToSettingOrBack()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenSwitchGame");
            run.WaitForScreen("GameSelectionMultiLanguage/gameselectTitle: Choose a game");

            run.Send("tap GameSelectionSystem.Janken");
            run.WaitForOutput("Scene 'Table Selection Janken' couldn't be loaded");
            run.Send("tap GameSelectionSystem.btn_Back");
            run.WaitForScene("Lobby");
            run.Send("tap LobbySystem.OpenSwitchGame", "key escape");
            run.WaitForScene("Lobby");
            run.Send("tap LobbySystem.OpenSwitchGame", "tap GameSelectionSystem.btn_Setting");
            run.WaitForScene("Setting");
        }
    }
}
