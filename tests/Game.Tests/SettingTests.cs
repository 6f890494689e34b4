using System.Linq;
using Xunit;

/// <summary>
/// The Setting scene's jobs (JOBS.md 2.6), each run as a player runs the game: from the Lobby
/// (GameRun.StartInLobby) the HUD's setting button. One class a job, so that the runs go in parallel.
/// </summary>
public class SettingTests
{
    static GameRun StartInSetting(GameRun run = null)
    {
        run = run ?? new GameRun();
        run.StartInLobby();
        run.Send("tap HUDSystem.btn_Setting");
        run.WaitForScreen("settingTitleSetting: Settings");
        return run;
    }

    public class Toggles
    {
        /// <summary>The five settings are kept and read back on the next run. The buttons' sound hooks play.</summary>
        [Fact]
        public void AreSavedAndReadBackOnTheNextRun()
        {
            using GameRun run = StartInSetting();

            run.Send("type MainSettingSystem.toggleMusic true", "tap MainSettingSystem.togMusic",
                "type MainSettingSystem.toggleSound false", "tap MainSettingSystem.togSound",
                "type MainSettingSystem.toggleVibration false", "tap MainSettingSystem.togVibration",
                "type MainSettingSystem.toggleEffect false", "tap MainSettingSystem.togEffect",
                "type MainSettingSystem.toggleNotif false", "tap MainSettingSystem.togNotif",
                "tap ButtonSoundEffect.PlaySEClick", "tap ButtonSoundEffect.PlaySECancel", "tap ButtonSoundEffect.PlaySEPopup");
            run.WaitForScreen("toggleNotif: false");
            Assert.DoesNotContain(run.PlayerLines, line => line.StartsWith("tap ButtonSoundEffect"));
            LobbyTests.RunAgain(run);
            run.Send("tap HUDSystem.btn_Setting");

            string screen = run.WaitForScreen("settingTitleSetting: Settings");
            Assert.Contains("toggleMusic: true\nMainSettingSystem/toggleSound: false\nMainSettingSystem/toggleVibration: false\nMainSettingSystem/toggleEffect: false\nMainSettingSystem/toggleNotif: false\n", screen);
        }
    }

    public class Language
    {
        /// <summary>A language button reloads the scene in that language and keeps the choice.</summary>
        [Fact]
        public void ReloadsTheSceneInTheChosenLanguage()
        {
            using GameRun run = StartInSetting();

            run.Send("tap MainSettingSystem.Btn_Language", "tap MainSettingSystem.Btn_LanguageChineseTrad");
            Assert.StartsWith("screen Setting\n", run.WaitForScreen("settingTitleSetting: 設定"));
            run.Send("tap MainSettingSystem.Btn_Language", "tap MainSettingSystem.Btn_LanguageIndonesia");
            run.WaitForScreen("settingTitleSetting: Pengaturan");

            Assert.Contains("\"choosenLanguage\":2", LobbyTests.StoppedPlayerPrefs(run));
        }
    }

    public class GiftCode
    {
        /// <summary>An empty code opens the fail panel and sends nothing; a code pasted from the clipboard (the Invite's copied one) is redeemed for the new balances.</summary>
        [Fact]
        public void IsRedeemedForTheNewBalances()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenInvite");
            run.WaitForScreen("InviteSystem/referralCodePlayer: AB12CD34");
            run.Send("tap InviteSystem.CopyReferralText");
            run.WaitForScreen("Your referral code was copied.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "key escape");
            run.WaitForScene("Lobby");
            run.Send("tap HUDSystem.btn_Setting");
            run.WaitForScene("Setting");

            run.Send("tap MainSettingSystem.Btn_OpenRedeem", "tap MainSettingSystem.Btn_RedeemSend");
            run.WaitForScreen("popUpRedeemFail/settingRedeemFail: Please enter a gift code.");
            run.Send("tap MainSettingSystem.Btn_RedeemFailClose", "tap MainSettingSystem.Btn_RedeemPaste");
            run.WaitForScreen("MainSettingSystem/fieldRedeem: AB12CD34");
            run.Send("tap MainSettingSystem.Btn_RedeemSend");

            string screen = run.WaitForScreen("You got 5000 Silver chips!");
            Assert.Contains("HUDSystem/silver: <color=#FFCA43>25,000</color>", screen);
            Assert.Equal("POST axhGiftCode.php session_id=s-1001 member_id=1001 serial_code=AB12CD34 ", Assert.Single(run.ServerLines, line => line.StartsWith("POST axhGiftCode.php")).Split("platformId")[0]);
        }
    }

    public class ContactUs
    {
        /// <summary>Nothing is sent until both the subject and the message are filled in.</summary>
        [Fact]
        public void SendsTheMessageOnceBothFieldsAreFilled()
        {
            using GameRun run = StartInSetting();

            run.Send("tap MainSettingSystem.Btn_ContactUsOpen", "type MainSettingSystem.fieldSubject Help", "tap MainSettingSystem.Btn_ContactUsSend",
                "type MainSettingSystem.fieldMessage Where are my chips?", "tap MainSettingSystem.Btn_ContactUsSend");

            run.WaitForScreen("Thank you, your message has been sent.");
            Assert.Equal("POST axhContactUs.php mailTitle=Help mailBody=Where are my chips? ", Assert.Single(run.ServerLines, line => line.StartsWith("POST axhContactUs.php")).Split("platformId")[0]);
        }
    }

    public class LogOut
    {
        /// <summary>A linked player's button; confirmed, it ends the session on the server and here, and goes to Login, where Escape asks to quit.</summary>
        [Fact]
        public void EndsTheSessionAndGoesToLogin()
        {
            using GameRun run = StartInSetting();

            Assert.DoesNotContain("buttonLogIn/", run.WaitForScreen("buttonLogOut/settingBtnLogout: Log out"));
            run.Send("tap MainSettingSystem.Btn_LogOut");
            run.WaitForScreen("Do you want to log out?");
            run.Send("tap PokerGlobalConfirm.BtnYes");

            run.WaitForServer("POST axhStopActivity.php memberId=1001 ");
            run.WaitForScreen("loginTitleLogin: Login");
            run.Send("key escape");
            run.WaitForScreen("Do you want to exit the game?");
            Assert.Contains("\"sessionId\":\"\"", LobbyTests.StoppedPlayerPrefs(run));
        }
    }

    public class Tutorial
    {
        [Fact]
        public void IsReplayedAfterTheQuestion()
        {
            using GameRun run = StartInSetting();

            run.Send("tap MainSettingSystem.Btn_Tutorial");
            run.WaitForScreen("Do you want to replay the tutorial?");
            run.Send("tap PokerGlobalConfirm.BtnYes");

            Assert.StartsWith("screen Poker Tutorial\n", run.WaitForScreen("Welcome to the poker tutorial!"));
        }
    }

    public class FaqTeaserAndExit
    {
        /// <summary>The FAQ panel opens and closes; the teaser banner is downloaded with the scene; the game quits when confirmed.</summary>
        [Fact]
        public void ShowTheirPanelsAndQuit()
        {
            using GameRun run = StartInSetting();

            run.Send("tap MainSettingSystem.Btn_OpenFAQ");
            run.WaitForScreen("popUpFAQ/faq: How do I get chips?");
            run.Send("tap MainSettingSystem.Btn_CloseFAQ", "tap MainSettingSystem.ShowTeaser", "tap MainSettingSystem.CloseBanner");
            Assert.DoesNotContain("popUpFAQ", run.WaitForScreen("screen Setting"));
            Assert.Equal(2, run.ServerLines.Count(line => line == "GET /casino/image/banner.png"));
            run.Send("tap MainSettingSystem.Btn_ExitGame");
            run.WaitForScreen("Do you want to exit the game?");
            run.Send("tap PokerGlobalConfirm.BtnYes");

            Assert.True(run.PlayerExited());
        }
    }

    public class ProfileAndConnect
    {
        /// <summary>The link button is the one a player with no linked sign-in sees.</summary>
        [Fact]
        public void OpenTheirScenes()
        {
            using GameRun run = new GameRun();
            run.Reply("axhLoginEmail.php", json => json.Replace("{{email}}", ""));
            StartInSetting(run);
            Assert.DoesNotContain("buttonLogOut/", run.WaitForScreen("buttonLogIn/settingBtnLogin: Link account"));

            run.Send("tap MainSettingSystem.Btn_Profile");
            run.WaitForScene("Profile Player");
            run.Send("tap HUDSystem.btn_Back");
            run.WaitForScene("Setting");
            run.Send("tap MainSettingSystem.Btn_LoginWith");

            run.WaitForScene("Connect");
        }
    }
}
