using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The QR reward job (JOBS.md 2.12), run from the Lobby's promo popup. The scanner's fixed host is
/// sent to the server stand-in (GAME_HOSTS); the camera stand-in sees GAME_CAMERA_TEXT.
/// </summary>
public class QrTests
{
    public class Scan
    {
        /// <summary>The code the camera sees goes signed with the session and time; the answer is shown, then the Lobby.</summary>
        [Fact]
        public void SendsTheSeenCodeSignedAndShowsTheAnswer()
        {
            using GameRun run = new GameRun();
            run.PlayerEnvironment["GAME_CAMERA_TEXT"] = "REWARD-42";
            run.StartInLobby();
            run.Send("tap LobbySystem.BtnPopPromoQR");

            string request = run.WaitForServer("POST qrlogin.php qrEncoded=REWARD-42 sessUser=s-1001 ");
            string time = Regex.Match(request, "time=(\\d+)").Groups[1].Value;
            Assert.Contains(" sign=" + NetworkUtility.Md5Sum("REWARD-42" + "s-1001" + time + StaticData.MD5KeySecret) + " ", request);
            string answer = run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Reward claimed");
            Assert.Contains("PokerGlobalSingleButton/txtNotice: Success", answer);
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Lobby");
        }

        /// <summary>The built-in test code gets the server's refusal, shown as an error; Escape leaves the scanner.</summary>
        [Fact]
        public void ShowsARefusalAsAnErrorAndLeavesWithEscape()
        {
            using GameRun run = new GameRun();
            run.Reply("qrlogin.php", json => "{\"code\": 101, \"status\": \"Code already used\"}");
            run.StartInLobby();
            run.Send("tap LobbySystem.BtnPopPromoQR");
            run.WaitForScene("QR Scene");

            run.Send("tap BarcodeControllerSystem.SendQRCodeBtnTest");
            run.WaitForServer("POST qrlogin.php qrEncoded=TW96aWxsYS81LjAg");
            Assert.Contains("PokerGlobalSingleButton/txtNotice: Error", run.WaitForScreen("PokerGlobalSingleButton/txtMessage: Code already used"));
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Lobby");

            run.Send("tap LobbySystem.BtnPopPromoQR");
            run.WaitForScene("QR Scene");
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }
    }
}
