using Xunit;

/// <summary>
/// The mail jobs (JOBS.md 2.7), each run from the Lobby's inbox button. The inbox reply holds a
/// welcome mail and a gift mail with a reward.
/// </summary>
public class MailTests
{
    const string MailCall = "POST axhMail.php";

    static GameRun OpenInbox(GameRun run)
    {
        run.StartInLobby();
        run.Send("tap LobbySystem.OpenInbox");
        run.WaitForScreen("MailSystem/mailAvailable/parentMail/prefabMail(Clone)/txtTitle: Admin");
        return run;
    }

    public class ReadAndDelete
    {
        /// <summary>A row opens its mail and marks it read on the server; its delete reloads the inbox; Escape closes, then leaves.</summary>
        [Fact]
        public void OpensTheMailThenDeletesItAndLeavesWithEscape()
        {
            using GameRun run = OpenInbox(new GameRun());

            run.Send("tap ListMail.BtnRead");
            string mail = run.WaitForScreen("MailPopUp/openMail/txtMailContent: <color=#FFFFFF>Welcome to the tables!</color>");
            Assert.Contains("MailPopUp/openMail/txtMailSender: <color=#FFFFFF>Admin</color>", mail);
            Assert.DoesNotContain("btnClaim", mail);
            run.WaitForServer("POST axhActionMail.php playerId=1001 mailId=7 typeId=1 ");

            run.Send("tap MailPopUp.BtnOpenMailClose", "tap ListMail.BtnDelete");
            run.WaitForServer("POST axhActionMail.php playerId=1001 mailId=7 typeId=2 ");
            run.WaitForServer(MailCall, 2);

            run.Send("key escape");
            run.WaitForScene("Mail");
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }
    }

    public class DeleteAll
    {
        [Fact]
        public void AsksFirstThenShowsTheEmptyInbox()
        {
            using GameRun run = OpenInbox(new GameRun());

            run.Send("tap MailSystem.BtnDeleteAll");
            run.WaitForScreen("PokerGlobalConfirm/txtConfirm: Delete all mail?");
            run.Reply("axhMail.php", json => "{\"status\": 1, \"mail\": []}");
            run.Send("tap PokerGlobalConfirm.BtnYes");

            run.WaitForServer("POST axhActionMail.php playerId=1001 mailId= typeId=3 ");
            Assert.DoesNotContain("prefabMail", run.WaitForScreen("MailSystem/mailUnavailable/mailUnavailble: There is no mail."));
        }
    }

    public class Write
    {
        /// <summary>A blank body is refused; a sent mail shows the server's answer, then the form is cleared and the inbox reloaded.</summary>
        [Fact]
        public void NeedsARecipientAndABody()
        {
            using GameRun run = OpenInbox(new GameRun());

            run.Send("tap MailSystem.BtnSendMessage", "type MailPopUp.inputFieldMailTitle Bob", "tap MailPopUp.BtnWriteMailSend");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Please fill in all fields.");

            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type MailPopUp.inputFieldMailContent See you at the table", "tap MailPopUp.BtnWriteMailSend");
            run.WaitForServer("POST axhSendMail.php playerId=1001 mailBody=See you at the table recipient=Bob ");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Mail sent");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForServer(MailCall, 2);
            Assert.DoesNotContain("inputFieldMailTitle", run.WaitForScreen("screen Mail"));
        }
    }

    public class ClaimReward
    {
        /// <summary>The gift mail, the second row, shows a claim button; the claim tells the amount and sets the balance.</summary>
        [Fact]
        public void TellsTheAmountAndSetsTheBalance()
        {
            using GameRun run = OpenInbox(new GameRun());

            run.Send("tap ListMail#2.BtnRead");
            run.WaitForScreen("MailPopUp/openMail/claimButton/btnClaim: Claim");
            run.Send("tap MailPopUp.BtnClaimReward");
            run.WaitForServer("POST axhMailClaimed.php mailId=8 ");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: You got 5000 Silver.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            Assert.Matches("HUDSystem/silver: .*25,000", run.WaitForScreen("25,000"));
            run.WaitForServer(MailCall, 2);
        }
    }
}
