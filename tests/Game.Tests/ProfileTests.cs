using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The profile jobs (JOBS.md 2.9), each run from the Lobby's profile button. The profile reply
/// is Alice's (1001) with one title; the scene's frames are one for sale and one in use.
/// </summary>
public class ProfileTests
{
    static GameRun OpenProfile(GameRun run)
    {
        run.StartInLobby();
        run.Send("tap LobbySystem.OpenProfileQuick");
        run.WaitForScreen("PlayerProfileRecordSystem/playerID: ID1001");
        return run;
    }

    public class RecordAndHistory
    {
        /// <summary>The reply here holds no title list and no custom section, which the screen does without.</summary>
        [Fact]
        public void ShowTheStatisticsThenTheGameRecords()
        {
            using GameRun run = new GameRun();
            run.Reply("axhProfile.php", json => Regex.Replace(Regex.Replace(json, ",\\s*\"titleList\": \\[[^\\]]*\\]", ""), ",\\s*\"custom\": \\{\\}", ""));
            OpenProfile(run);

            string record = run.WaitForScreen("PlayerProfileRecordSystem/bestCard: Full House");
            Assert.Contains("PlayerProfileRecordSystem/sngWinRatio: 30%", record);
            Assert.Contains("PlayerProfileRecordSystem/chipSilver: 15000", record);

            run.Send("type PlayerProfileSystem.togHistory true");
            string history = run.WaitForScreen("prefabHistoryAction(Clone)/txtRecord: Won 500 at table 12");
            Assert.Contains("prefabHistoryEmoticon(Clone)/txtCounter: 3", history);
            Assert.DoesNotContain("PlayerProfileRecordSystem/", history);
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }
    }

    public class Edit
    {
        /// <summary>
        /// A nickname under 4 characters is refused; a new one alone goes with the shown (cached)
        /// avatar and, a title picked and its popup closed, the shown title; then one goes with the
        /// gallery's picture and the chosen title.
        /// </summary>
        [Fact]
        public void SendsTheNicknamePictureAndTitle()
        {
            using GameRun run = new GameRun();
            run.Reply("axhProfile.php", json => json.Replace("\"titleId\": 1,", "\"titleId\": 2,").Replace("\"achievementTitle\": \"Rookie\"", "\"achievementTitle\": \"Winner\"").Replace("\"is_used\": 1", "\"is_used\": 0"));
            OpenProfile(run);

            run.Send("tap PlayerProfileRecordSystem.BtnOpenEditProfile", "type PlayerProfileRecordSystem.EditUsername Bo", "tap PlayerProfileRecordSystem.BtnOKPopup");
            run.WaitForScreen("PokerGlobalSingleButton/txtMessage: A nickname needs at least 4 characters.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "type PlayerProfileRecordSystem.EditUsername Maximilian");
            run.Send("tap PlayerProfileRecordSystem.BtnOpenTitlePopUpRecord", "type ProfileCustomizeTitleList.toggleThis true", "tap ProfileCustomizeTitleList.ToggleSelected", "tap PlayerProfileRecordSystem.BtnCloseTitlePopUpRecord");
            run.Send("tap PlayerProfileRecordSystem.BtnOKPopup");
            run.WaitForServer("POST axhUpdateAvatar.php nickName=Maximilian titleId=1 ");
            Assert.DoesNotContain("EditUsername", run.WaitForScreen("PlayerProfileRecordSystem/playerUsername: Maximilian"));

            run.Send("tap PlayerProfileRecordSystem.BtnOpenEditProfile", "type PlayerProfileRecordSystem.EditUsername Alicia", "tap PlayerProfileRecordSystem.BtnChangePopup");

            run.Send("tap PlayerProfileRecordSystem.BtnOpenTitlePopUpRecord", "type ProfileCustomizeTitleList.toggleThis true", "tap ProfileCustomizeTitleList.ToggleSelected", "tap PlayerProfileRecordSystem.BtnOKTitlePopUpRecord");
            run.WaitForScreen("popEditProfile/titleNamePopUp: Winner");
            run.Send("tap PlayerProfileRecordSystem.BtnOKPopup");

            // The gallery's picture is 64 x 64.
            run.WaitForServer("POST axhUpdateAvatar.php nickName=Alicia titleId=2 platformId=2 key=YOUR_API_KEY sessionId=s-1001 fileImage=<12288 bytes>");
            run.WaitForScreen("PlayerProfileRecordSystem/playerUsername: Alicia");
        }
    }

    public class Customize
    {
        /// <summary>The built-in titles are listed; a frame for sale asks before it is "bought", then needs no asking and its popup closes.</summary>
        [Fact]
        public void ListsTheTitlesAndAsksBeforeBuyingAFrame()
        {
            using GameRun run = OpenProfile(new GameRun());

            run.Send("type PlayerProfileSystem.togCustomize true", "tap PlayerProfileCustomizeSystem.BtnOpenTitle");
            Assert.Contains("titleText: Hooohhhhh", run.WaitForScreen("titleText: Bad"));

            const string ask = "ProfileCustomizeFrameConfirm/txtConfirm: <color=#FFCA43>ARE YOU SURE YOU WANT TO BUY THIS ITEM?</color>";
            run.Send("tap PlayerProfileCustomizeSystem.BtnOpenFrame", "tap PlayerProfileCustomizeSystem.BtnOKFrame");
            run.WaitForScreen(ask);
            run.Send("tap ProfileCustomizeFrameConfirm.BtnNo");
            Assert.DoesNotContain(ask, run.WaitForScreen("prefabListFrame(Clone)"));
            run.Send("tap PlayerProfileCustomizeSystem.BtnOKFrame", "tap ProfileCustomizeFrameConfirm.BtnYes");
            run.WaitForScene("Profile Player");

            run.Send("tap PlayerProfileCustomizeSystem.BtnOpenFrame", "tap PlayerProfileCustomizeSystem.BtnOKFrame");
            run.WaitForOutput("Frame OK 0");
            string closed = run.WaitForScene("Profile Player");
            Assert.DoesNotContain(ask, closed);
            Assert.DoesNotContain("prefabListFrame(Clone)", closed);
        }
    }
}
