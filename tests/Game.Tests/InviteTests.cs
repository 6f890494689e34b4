using Xunit;

/// <summary>
/// The invite jobs (JOBS.md 2.10), run from the Lobby's invite button. The scene's reward tiers
/// are "1 friend" and "5 friends".
/// </summary>
public class InviteTests
{
    public class ReferralCode
    {
        /// <summary>The code is shown, copied, and shared on Facebook by a player signed in with e-mail; Google+ answers it cannot; Escape closes, then leaves.</summary>
        [Fact]
        public void IsShownCopiedAndShared()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenInvite");

            Assert.Contains("prefabListInvite(Clone)/textRequirement: 5 friends", run.WaitForScreen("InviteSystem/referralCodePlayer: AB12CD34"));
            run.Send("tap InviteSystem.CopyReferralText");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Your referral code was copied.");

            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap InviteSystem.BtnPopShareOpen", "tap InviteSystem.BtnFacebook");
            run.WaitForOutput("My referral code is AB12CD34");
            run.Send("tap InviteSystem.BtnGooglePlus");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Sharing on Google+ is not available.");
            run.Send("key escape");
            Assert.DoesNotContain("PokerGlobalSingleButton", run.WaitForScene("Invite"));
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }

        /// <summary>
        /// A guest (back on a stored session of an account with no link) is sent to Connect by
        /// Facebook. Without a code the screen shows dashes and copying does nothing.
        /// </summary>
        [Fact]
        public void OfAGuestWithoutOneIsDashesAndFacebookGoesToConnect()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Reply("axhCheckSession.php", json => json.Replace("alice@example.com", ""));
            run.Reply("axhGetReferralCode.php", json => json.Replace("AB12CD34", ""));
            LobbyTests.RunAgain(run);
            run.Send("tap LobbySystem.OpenInvite");

            run.WaitForScreen("InviteSystem/referralCodePlayer: --------");
            run.Send("tap InviteSystem.CopyReferralText");
            Assert.DoesNotContain("PokerGlobalSingleButton", run.WaitForScene("Invite"));
            run.Send("tap InviteSystem.BtnFacebook");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Link your account to Facebook to share.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Connect");
        }
    }
}
