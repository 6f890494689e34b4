using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The sign-in and account jobs (JOBS.md 2.2 and 2.3): Login's ways in, the Connect scene's links
/// and Create Character, each run as a player runs the game. One class a job, so that the runs go
/// in parallel.
/// </summary>
public class SignInTests
{
    /// <summary>A first run up to the Login screen, with the first install's welcome closed.</summary>
    static GameRun AtLogin(GameRun run = null)
    {
        run = run ?? new GameRun();
        run.StartPlayer();
        run.WaitForScene("Language Selection");
        run.Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
        run.WaitForScreen("txtMessage: Welcome!");
        run.Send("tap PokerGlobalSingleButton.BtnSingle");
        return run;
    }

    /// <summary>From the Lobby to Connect, as the Lobby's link-account button goes.</summary>
    static GameRun AtConnect()
    {
        GameRun run = new GameRun();
        run.StartInLobby();
        run.Send("tap LobbySystem.BtnPopGuestLogin");
        run.WaitForScene("Connect");
        return run;
    }

    static void RegisterByEmail(GameRun run, string email)
    {
        run.Send("tap LoginSystem.Btn_Ixmezo", "type IxmezoRegister.registerEmail " + email,
            "type IxmezoRegister.registerPassword pw1", "type IxmezoRegister.registerConfirmPassword pw1", "tap IxmezoRegister.Btn_Register");
    }

    public class Guest
    {
        /// <summary>The warning's labels show only while it is open; OK signs in and goes on to a character with no referral field.</summary>
        [Fact]
        public void SignsInAfterTheWarningAndCreatesACharacter()
        {
            using GameRun run = AtLogin();
            Assert.DoesNotContain("PopupGuestWarningContent", run.WaitForScreen("loginTitleLogin: Login"));

            run.Send("tap LoginSystem.Btn_Guest");
            run.WaitForScreen("popupGuestWarning/PopupGuestWarningContent: Progress of a guest account is lost");
            run.Send("tap LoginSystem.Btn_OK");

            Assert.DoesNotContain("createcharReferralCode", run.WaitForScreen("createcharBtnBrowse: Browse"));
            run.WaitForServer("POST axhLoginGuest.php login_type=guest platform_id=2 sosmed_id= sosmed_name= url_avatar= email= ");
        }
    }

    public class PhoneRegistration
    {
        /// <summary>An empty number is refused; the code panel resends once per countdown and takes a code of 4 characters or more.</summary>
        [Fact]
        public void SendsTheCodeResendsItAndVerifiesIt()
        {
            using GameRun run = AtLogin();
            run.Send("tap LoginSystem.Btn_OKPhone");
            Assert.DoesNotContain("loginPopupVerifTitle", run.WaitForScreen("Please fill in your phone number."));

            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type LoginSystem.phoneNumber 0812345678", "tap LoginSystem.Btn_OKPhone");
            Assert.Contains("popupVerification/loginVerifPhone: Verify your phone number", run.WaitForScreen("popupVerification/loginPopupVerifTitle: Verification"));
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap LoginSystem.PopVerifBtnResend");
            run.WaitForScreen("verifResendCover/verifResendText: 1");
            run.Send("tap LoginSystem.PopVerifBtnResend", "type LoginSystem.verificationCode 123", "tap LoginSystem.PopVerifBtnOK");
            run.WaitForScreen("Please enter the verification code.");
            run.Send("type LoginSystem.verificationCode 1234", "tap LoginSystem.PopVerifBtnOK");

            run.WaitForScene("Create Character");
            run.WaitForServer("POST axhCodeVerify.php codeVerify=1234 mobileNo=0812345678 ");
            Assert.Equal(2, run.ServerLines.Count(line => line.StartsWith("POST axhRegisterSMS.php mobileNo=0812345678 ")));
        }
    }

    public class PhoneLogin
    {
        [Fact]
        public void NeedsBothFieldsThenGoesToTheLobby()
        {
            using GameRun run = AtLogin();
            run.Send("tap LoginSystem.Btn_LoginPhoneNumber", "type IxmezoLoginPhone.phoneNumber 0812345678", "tap IxmezoLoginPhone.Btn_Login");
            run.WaitForScreen("Please fill in all fields.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoLoginPhone.phonePassword secret", "tap IxmezoLoginPhone.Btn_Login");

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhLoginPhoneNumber.php userPass=secret mobileNo=0812345678 ");
        }
    }

    public class PhonePassword
    {
        /// <summary>
        /// A reset shows the server's message; a change needs matching passwords and goes to the
        /// server: refused, the form stays with its message; taken, it is confirmed and closes.
        /// </summary>
        [Fact]
        public void ResetShowsTheServersMessageAndChangeIsConfirmed()
        {
            using GameRun run = AtLogin();
            run.Send("tap LoginSystem.Btn_LoginPhoneNumber", "tap IxmezoLoginPhone.Btn_ForgotPassword",
                "type IxmezoPhoneForgot.phoneNumber 0812345678", "tap IxmezoPhoneForgot.Btn_Send");
            run.WaitForScreen("txtMessage: A new password was sent to 0812345678");

            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap IxmezoLoginPhone.Btn_ChangePassword",
                "type IxmezoPhoneChange.phoneNumber 0812345678", "type IxmezoPhoneChange.oldPassword old",
                "type IxmezoPhoneChange.newPassword new1", "type IxmezoPhoneChange.confirmPassword new2", "tap IxmezoPhoneChange.Btn_Change");
            run.WaitForScreen("The passwords do not match.");
            run.Reply("axhChangePassword.php", json => "{\"status\": 2, \"message\": \"The old password is wrong.\"}");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoPhoneChange.confirmPassword new1", "tap IxmezoPhoneChange.Btn_Change");
            Assert.Contains("prefabPopPhoneChangePass(Clone)/oldPassword: old\n", run.WaitForScreen("txtMessage: The old password is wrong."));
            run.Reply("axhChangePassword.php", json => json);
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap IxmezoPhoneChange.Btn_Change");
            // The confirmation's button has no key of its own: it reads OK.
            Assert.Contains("PokerGlobalSingleButton/txtButton: OK\n", run.WaitForScreen("Your password was changed."));
            run.WaitForServer("POST axhChangePassword.php mobileNo=0812345678 oldPassword=old newPassword=new1 ");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            Assert.DoesNotContain("prefabPopPhoneChangePass", run.WaitForScreen("loginTitleLogin: Login"));
        }
    }

    public class EmailRegistration
    {
        [Fact]
        public void RefusesABadAddressThenGoesToCreateCharacter()
        {
            using GameRun run = AtLogin();
            RegisterByEmail(run, "alice@example");
            run.WaitForScreen("Please enter a valid e-mail address.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.Send("type IxmezoRegister.registerEmail alice@example.com", "tap IxmezoRegister.Btn_Register");
            run.WaitForScreen("Your e-mail was registered.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScreen("CreateCharacterSystem/textReferalCode/createcharReferralCode: Referral code");
            run.WaitForServer("POST axhRegisterEmail.php email=alice@example.com userEmailPass=pw1 ");
        }
    }

    public class EmailLogin
    {
        /// <summary>The server's refusal of a wrong password shows the game's own text.</summary>
        [Fact]
        public void RefusesAWrongPasswordThenGoesToTheLobby()
        {
            using GameRun run = AtLogin();
            run.Send("tap LoginSystem.Btn_Ixmezo", "tap IxmezoRegister.Btn_Login",
                "type IxmezoLogin.loginEmail alice@example.com", "type IxmezoLogin.loginPassword wrong", "tap IxmezoLogin.Btn_Login");
            run.WaitForScreen("Wrong e-mail or password.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoLogin.loginPassword secret", "tap IxmezoLogin.Btn_Login");

            run.WaitForScene("Lobby");
        }
    }

    public class EmailLink
    {
        /// <summary>
        /// The form's checks (a valid address once checked does not let a later bad one through); a
        /// new e-mail links at once, one of another account after the replace question.
        /// </summary>
        [Fact]
        public void LinksANewAddressAndReplacesATakenOne()
        {
            using GameRun run = AtConnect();
            run.Send("tap LoginSystem.Btn_IxmezoLink", "tap IxmezoEmailLink.Btn_Link");
            run.WaitForScreen("Please fill in all fields.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoEmailLink.userEmail bob@example.com",
                "type IxmezoEmailLink.linkPassword pw1", "type IxmezoEmailLink.linkConfirmPassword pw2", "tap IxmezoEmailLink.Btn_Link");
            run.WaitForScreen("The passwords do not match.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoEmailLink.userEmail bob@example", "tap IxmezoEmailLink.Btn_Link");
            run.WaitForScreen("Please enter a valid e-mail address.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type IxmezoEmailLink.userEmail bob@example.com",
                "type IxmezoEmailLink.linkConfirmPassword pw1", "tap IxmezoEmailLink.Btn_Link");
            run.WaitForScreen("Your account is now linked to bob@example.com.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Lobby");

            run.Send("tap LobbySystem.BtnPopGuestLogin");
            run.WaitForScene("Connect");
            run.Send("tap LoginSystem.Btn_IxmezoLink", "type IxmezoEmailLink.userEmail taken@example.com",
                "type IxmezoEmailLink.linkPassword pw1", "type IxmezoEmailLink.linkConfirmPassword pw1", "tap IxmezoEmailLink.Btn_Link");
            run.WaitForScreen("This e-mail is linked to another account. Replace it?");
            run.Send("tap PokerGlobalConfirm.BtnYes");
            run.WaitForScreen("Your account is linked to your e-mail.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhLinkEmailWrite.php email=taken@example.com userEmailPass=pw1 action=1 ");
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhLinkEmail.php email=bob@example"));
        }
    }

    public class FacebookLogin
    {
        /// <summary>A Facebook user the server does not know yet creates a character, pre-filled with the first name.</summary>
        [Fact]
        public void ANewPlayerCreatesACharacterWithTheFacebookName()
        {
            using GameRun run = new GameRun();
            run.PlayerEnvironment["GAME_FB_USER"] = "100002:Fiona Facebook";
            AtLogin(run);
            run.Send("tap LoginSystem.Btn_Facebook");

            run.WaitForScreen("CreateCharacterSystem/fieldNickname: Fiona");
            run.WaitForServer("POST axhLoginFacebook.php facebookId=100002 userName=Fiona Facebook ");
        }
    }

    public class GoogleLogin
    {
        /// <summary>A Google user the server does not know yet, with no picture, creates a character with the default one and reaches the Lobby.</summary>
        [Fact]
        public void ANewPlayerCreatesACharacterAndGoesToTheLobby()
        {
            using GameRun run = new GameRun();
            run.PlayerEnvironment["GAME_GOOGLE_USER"] = "g100002:Gina Google";
            AtLogin(run);
            run.Send("tap LoginSystem.Btn_Google_Plus");
            run.WaitForScreen("CreateCharacterSystem/fieldNickname: Gina Google");
            run.Send("tap CreateCharacterSystem.Btn_OK");

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhLoginGoogle.php googleId=g100002 userName=Gina Google ");
            run.WaitForServer("POST axhUpdateAvatar.php nickName=Gina Google ");
        }
    }

    public class FacebookLink
    {
        /// <summary>A refused link's retry signs in to Facebook again; the account of another player is replaced after the question.</summary>
        [Fact]
        public void RetriesAfterARefusalThenReplacesTheLink()
        {
            using GameRun run = AtConnect();
            run.Reply("axhLinkFacebook.php", json => json.Replace("\"playerId\": 1001", "\"playerId\": 0"));
            run.Send("tap LoginSystem.Btn_FacebookLink");
            run.WaitForScreen("Login failed, please try again.");
            run.Reply("axhLinkFacebook.php", json => json);
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScreen("This Facebook account is linked to another account. Replace it?");
            run.Send("tap PokerGlobalConfirm.BtnYes");
            run.WaitForScreen("Your account is linked to Facebook.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhLinkFacebookWrite.php facebookId=100001 action=1 ");
            Assert.Equal(2, run.ServerLines.Count(line => line.StartsWith("POST axhLinkFacebook.php facebookId=100001 ")));
        }
    }

    public class GoogleLink
    {
        /// <summary>Back as guest returns to the Lobby; the Google link signs in and replaces the other account's link.</summary>
        [Fact]
        public void GoesBackOrReplacesTheLink()
        {
            using GameRun run = AtConnect();
            run.Send("tap LoginSystem.Btn_BackAsGuest");
            run.WaitForScene("Lobby");
            run.Send("tap LobbySystem.BtnPopGuestLogin");
            run.WaitForScene("Connect");

            run.Send("tap LoginSystem.Btn_GoogleLink");
            run.WaitForScreen("This Google account is linked to another account. Replace it?");
            run.Send("tap PokerGlobalConfirm.BtnYes");
            run.WaitForScreen("Your account is linked to Google.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhLinkGoogleWrite.php googleId=g100001 action=1 ");
        }
    }

    public class FirstInstall
    {
        /// <summary>The first run reports the install and welcomes the player; a later run does neither. The terms open the support page.</summary>
        [Fact]
        public void IsReportedOnce()
        {
            using GameRun run = AtLogin();
            run.WaitForServer("POST axhFirstInstall.php Imei=Test from Editor ");
            run.Send("tap LoginSystem.Btn_EULA");
            run.WaitForOutput("OpenURL: http://www.gamestudio.example/poker/support/");
            run.StopPlayer();

            run.StartPlayer();
            run.WaitForScene("Language Selection");
            run.Send("tap LanguageSystem.Btn_ENG", "tap LanguageSystem.Btn_OK");
            run.WaitForScene("Login");
            run.Send("tap LoginSystem.Btn_Guest", "tap LoginSystem.Btn_OK");

            Assert.DoesNotContain("Welcome!", run.WaitForScene("Create Character"));
            Assert.Single(run.ServerLines, line => line.StartsWith("POST axhFirstInstall.php"));
        }
    }

    public class CreateCharacter
    {
        /// <summary>
        /// A short nickname and a friend code of other than 8 characters are refused (the code is
        /// cleared); a failed upload is told; the picked picture and name go up and the Lobby follows.
        /// </summary>
        [Fact]
        public void UploadsThePictureAndNameThenGoesToTheLobby()
        {
            using GameRun run = AtLogin();
            RegisterByEmail(run, "alice@example.com");
            run.WaitForScreen("Your e-mail was registered.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type CreateCharacterSystem.fieldNickname Ali", "tap CreateCharacterSystem.Btn_OK");
            run.WaitForScreen("A nickname needs at least 4 characters.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type CreateCharacterSystem.fieldNickname Alice2",
                "type CreateCharacterSystem.fieldReferralCode AB12", "tap CreateCharacterSystem.Btn_OK");
            Assert.Contains("CreateCharacterSystem/fieldReferralCode: \n", run.WaitForScreen("A referral code has 8 characters."));
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap CreateCharacterSystem.Btn_Upload");
            run.WaitForScreen("Your picture was changed.");
            run.Reply("axhUpdateAvatar.php", json => "");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap CreateCharacterSystem.Btn_OK");
            run.WaitForScreen("The picture could not be uploaded, please try again.");
            run.Reply("axhUpdateAvatar.php", json => json);
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap CreateCharacterSystem.Btn_OK");

            run.WaitForScene("Lobby");
            Assert.Matches("POST axhUpdateAvatar.php nickName=Alice2 .* fileImage=<[1-9][0-9]* bytes>", run.WaitForServer("POST axhUpdateAvatar.php nickName=Alice2 "));
            run.WaitForServer("POST axhUpdatePCU.php memberId=1001 ");
            string prefs = File.ReadAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json"));
            Assert.Contains("\"userName\":\"Alice2\"", prefs);
            Assert.Contains("\"playerAvatar\":\"http://127.0.0.1:" + run.Port + "/casino/image/avatar/1001.png\"", prefs);
        }
    }
}
