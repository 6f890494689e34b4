using Xunit;

/// <summary>
/// The table jobs (JOBS.md 2.13 and 2.14), each run as a player runs the game from a log-in
/// (GameRun.StartInLobby) through Game Type and table selection, against the server stand-in's
/// scripted table: the player is Alice (1001), Bob (1002) sits at seat 2. One class a job, so
/// that the runs go in parallel.
/// </summary>
public class PokerTests
{
    const string ManualCall = "playerMenuManual/txtMenuManualCallChip: <color=#FFCA43>";

    /// <summary>From the Lobby through Game Type to the list of that type's tables.</summary>
    static void ShowTables(GameRun run, string gameTypeButton)
    {
        run.Send("tap LobbySystem.OpenPlay");
        run.WaitForScene("Game Type");
        run.Send("tap GameTypeSelectionSystem." + gameTypeButton);
        run.WaitForScreen("tableName: Beginner");
    }

    /// <summary>From a log-in to the regular table "Beginner", channel 3, joined.</summary>
    static GameRun AtRegularTable(GameRun run = null)
    {
        run = run ?? new GameRun();
        run.StartInLobby(false);
        ShowTables(run, "Btn_REG");
        return EnterTable(run);
    }

    /// <summary>From the regular table selection, once its list has come, to the table's channel 3, joined.</summary>
    static GameRun EnterTable(GameRun run)
    {
        run.WaitForScreen("tableName: Beginner");
        run.Send("tap ListRegular.btnSelf");
        run.WaitForScreen("textChannelName: Channel 3");
        run.Send("tap ListChannelRegular.BtnSelf");
        run.WaitForScreen("txtGameID: 555");
        return run;
    }

    public class RegularHand
    {
        /// <summary>
        /// Seated at the first seat, the player calls the big blind with check chosen beforehand,
        /// which checks the flop once: the turn opens the menu, where the player raises half way;
        /// check chosen again takes the river. The showdown gives the pot to the player. The next
        /// hand starts by itself; the player folds it to Bob.
        /// </summary>
        [Fact]
        public void IsPlayedToItsWinnerAndTheNextHandFollows()
        {
            using GameRun run = AtRegularTable();

            run.Send("tap PokerSystem.SetSelectedSeat 0");
            run.WaitForServer("socket in start poker game {\"comCard\":\"1\",\"token\":\"t1\"");
            run.WaitForScreen(ManualCall + "5</color>");
            run.Send("tap PokerSystem.BtnManualCall", "tap PokerSystem.BtnAutoCheck");
            run.WaitForServer("socket in poker action {\"playerId\":\"1001\",\"actionType\":\"2\",\"raise\":\"5\"");
            run.WaitForServer("socket out update community card {\"communityCard\":[3,18,33,47]");
            run.WaitForScreen(ManualCall + "-1</color>");
            run.Send("tap PokerSystem.BtnManualRaise", "tap PokerSystem.SetRaiseHandlerTo 0.5", "tap PokerSystem.SetRaiseScroll");
            run.WaitForScreen("popUpRaise/txtRaiseChip: 250");
            run.Send("tap PokerSystem.BtnRaiseConfirm", "tap PokerSystem.BtnAutoCheck");

            string screen = run.WaitForScreen("txtWinnerAnnouncement: <color=#FFCA43>Alice wins 520 One Pair</color>");
            run.WaitForScreen("playerMenu/txtPlayerChip: 760");
            run.WaitForServer("socket in poker action {\"playerId\":\"1001\",\"actionType\":\"3\",\"raise\":\"250\",\"gameId\":\"555\"");
            run.WaitForServer("socket in poker action {\"playerId\":\"1001\",\"actionType\":\"1\",\"raise\":\"0\",\"gameId\":\"555\"", 2);

            run.WaitForServer("socket in start poker game {\"comCard\":\"1\",\"token\":\"t2\",\"gameState\":\"1\",\"gameId\":\"556\"");
            run.WaitForScreen(ManualCall + "5</color>");
            run.Send("tap PokerSystem.BtnManualFold");
            run.WaitForScreen("Bob wins 15");
        }
    }

    public class TableTheBalanceCannotPay
    {
        /// <summary>A buy-in above the silver balance (15,000) is refused; no channel is asked for.</summary>
        [Fact]
        public void IsRefused()
        {
            using GameRun run = new GameRun();
            run.Reply("axhOpenGame.php", json => json.Replace("\"buyin\": 500,", "\"buyin\": 50000,"));
            run.StartInLobby(false);
            ShowTables(run, "Btn_REG");
            run.Send("tap ListRegular.btnSelf");

            run.WaitForScreen("Your chips are not enough for this table");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("POST axhOpenChannel.php"));
        }
    }

    /// <summary>From the Lobby through the entry confirmation of the Sit & Go table to round 1.</summary>
    static GameRun InSitAndGo()
    {
        GameRun run = new GameRun();
        run.StartInLobby(false);
        ShowTables(run, "Btn_SITnGO");
        run.Send("tap ListRegular.btnSelf");
        run.WaitForScreen("SitAndGoTableSelectionPopup/txtConfirmSmallBlind: <color=#FFFFFF>5</color>");
        run.Send("tap SitAndGoTableSelectionPopup.BtnTableConfirmEnter");
        run.WaitForServer("socket in join poker game sng {\"zoneId\":\"12\"");
        run.WaitForScreen("PokerSystem/txtRound: 1");
        run.WaitForScreen("PokerSystem/txtTableName: <color=#FFCA43>Beginner</color>");
        return run;
    }

    public class SitAndGo
    {
        /// <summary>
        /// Seated by the server, the player may neither stand up nor go to the Lobby. Round 1
        /// goes to the player when Bob folds; in round 2 Bob goes all in, the player too, and wins
        /// the game, which goes back to the Lobby.
        /// </summary>
        [Fact]
        public void IsPlayedToItsWinAndBackToTheLobby()
        {
            using GameRun run = InSitAndGo();
            run.Send("tap PokerSystem.BtnSettingStandUp");
            run.WaitForScreen("You can not stand up in sit and go mode");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "tap PokerSystem.BtnSettingLobby");
            run.WaitForScreen("You can not go to lobby during sit and go session");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");

            run.WaitForScreen("PokerSystem/txtRound: 2");
            run.WaitForScreen(ManualCall + "1,480</color>");
            run.Send("tap PokerSystem.BtnManualAllin");
            run.WaitForScreen("You win this game!");
            run.WaitForServer("socket in poker action sng {\"playerId\":\"1001\",\"actionType\":\"5\",\"raise\":\"1480\",\"SNGId\":\"77\",\"round\":\"2\"");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("socket in exit table sng") || line.StartsWith("socket in poker standup"));
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Lobby");
            run.WaitForServer("POST axhReceiveCoin.php memberId=1001");
        }
    }

    public class SitAndGoElimination
    {
        /// <summary>Folding to Bob's all in puts the player out in second place, shown before the Lobby.</summary>
        [Fact]
        public void ShowsThePlaceAndGoesBackToTheLobby()
        {
            using GameRun run = InSitAndGo();
            run.WaitForScreen(ManualCall + "1,480</color>");
            run.Send("tap PokerSystem.BtnManualFold");

            run.WaitForScreen("You have been eliminated. Congratulations you got 2nd place");
            run.Send("tap PokerGlobalSingleButton.BtnSingle");
            run.WaitForScene("Lobby");
        }
    }

    public class SeatRefused
    {
        /// <summary>A seat the table refuses (status 4) is told in the player's language.</summary>
        [Fact]
        public void IsToldInTheLanguage()
        {
            using GameRun run = new GameRun();
            run.Reply("socket/poker seat", json => "[[{\"event\":\"poker seat fail\",\"data\":{\"status\":4,\"message\":\"\"}}]]");
            AtRegularTable(run);
            run.Send("tap PokerSystem.SetSelectedSeat 0");

            Assert.Contains("PokerGlobalSingleButton/txtNotice: Whoops", run.WaitForScreen("PokerGlobalSingleButton/txtMessage: The seat could not be taken."));
        }
    }

    public class LeavingTheTable
    {
        /// <summary>
        /// Standing up (confirmed) leaves the seat; changing table (confirmed) goes back to the
        /// table selection, and from another table back to the Lobby (confirmed), each exit with
        /// the balances fetched again.
        /// </summary>
        [Fact]
        public void StandsUpChangesTableAndGoesBackToTheLobby()
        {
            using GameRun run = AtRegularTable();
            run.Send("tap PokerSystem.SetSelectedSeat 0");
            run.WaitForScreen("PokerIngamePlayerFrame/txtName: <color=#FFCA43>Alice</color>");

            run.Send("tap PokerSystem.BtnSettingStandUp");
            run.WaitForScreen("PokerIngameConfirm/txtConfirm: Do you want to stand up?");
            run.Send("tap PokerIngameConfirm.BtnYes");
            run.WaitForServer("socket in poker standup {\"seatPosition\":\"1\"");
            run.WaitForScreen("listParentSeat 0/prefabPlayer(Clone)/txtSitHere: Sit here");

            run.Send("tap PokerSystem.BtnSettingChangeTable");
            run.WaitForScreen("PokerIngameConfirm/txtConfirm: Do you want to change table?");
            run.Send("tap PokerIngameConfirm.BtnYes");
            run.WaitForScene("Table Selection Regular");
            run.WaitForServer("socket in poker exit table");
            run.WaitForServer("POST axhReceiveCoin.php memberId=1001");

            EnterTable(run);
            run.Send("tap PokerSystem.BtnSettingLobby");
            run.WaitForScreen("PokerIngameConfirm/txtConfirm: Do you want to go back to the lobby?");
            run.Send("tap PokerIngameConfirm.BtnYes");
            run.WaitForScene("Lobby");
            run.WaitForScreen("HUDSystem/silver: <color=#FFCA43>15,000</color>");
        }
    }

    public class TableServices
    {
        /// <summary>
        /// Seated, the player tips the dealer (the tip comes off the silver balance), sends
        /// themself an emoticon, opens Bob's profile card from his seat and sends him its gift,
        /// and reads the table's history.
        /// </summary>
        [Fact]
        public void TipEmoticonsGiftsAndHistory()
        {
            using GameRun run = AtRegularTable();
            run.Send("tap PokerSystem.SetSelectedSeat 0");
            run.WaitForScreen("PokerIngamePlayerFrame/txtName: <color=#FFCA43>Alice</color>");

            run.Send("tap PokerSystem.BtnTip");
            run.WaitForScreen("PokerSystem/txtChipSilver: <color=#FFCA43>14,990</color>");
            run.WaitForServer("socket in poker tip {\"zoneId\":\"12\",\"gameId\":\"555\"");

            run.Send("tap PokerSystem.BtnEmo", "tap ListEmot.BtnEmot");
            run.WaitForServer("socket out poker send emoticon success {\"fromPlayerId\":1001,\"toPlayerId\":1001,\"emoticonId\":1,\"emoticonType\":1}");

            // The table takes one emoticon every two seconds.
            run.Send("wait 2", "tap PokerPlayer.BtnProfile", "tap PokerIngameEmotRound.BtnMore");
            string card = run.WaitForScreen("PokerIngameProfile/txtName: <color=#FFCA43>Bob</color>");
            Assert.Contains("PokerIngameProfile/txtID: <color=#FFCA43>1002</color>", card);
            run.Send("tap ListEmot.BtnEmot");
            run.WaitForServer("socket out poker send emoticon success {\"fromPlayerId\":1001,\"toPlayerId\":1002,\"emoticonId\":1,\"emoticonType\":2}");

            run.Send("tap PokerSystem.BtnHistory");
            run.WaitForScreen("popUpHistory/parentHistory/prefabHistoryText(Clone): Alice sits down");
            run.Send("tap PokerSystem.BtnHistoryClose");
            Assert.DoesNotContain("Alice sits down", run.WaitForScreen("txtGameID"));
        }
    }

    public class TableSettings
    {
        /// <summary>
        /// Seated, the table's jackpot hands are shown, fetched for its zone. Sound is turned off
        /// there and music, which the Lobby's first visit turned off, on again; both are kept.
        /// </summary>
        [Fact]
        public void JackpotHandsSoundAndMusic()
        {
            using GameRun run = AtRegularTable();
            run.Send("tap PokerSystem.SetSelectedSeat 0");
            run.WaitForServer("POST axhJackpot.php zoneId=12 ");

            run.Send("tap PokerSystem.BtnSetting", "tap PokerSystem.BtnSettingHands");
            run.WaitForScreen("PokerIngameHands/jackpotRoyal: WIN 50% JACKPOT");
            run.Send("tap PokerSystem.BtnSettingHandClose");
            string settings = run.WaitForScreen("popUpSetting/txtMusic: Off");
            Assert.Contains("popUpSetting/txtSound: On", settings);
            Assert.DoesNotContain("jackpotRoyal", settings);
            run.Send("tap PokerSystem.BtnSettingSound", "tap PokerSystem.BtnSettingMusic");
            Assert.Contains("popUpSetting/txtSound: Off", run.WaitForScreen("popUpSetting/txtMusic: On"));
            string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataFolder, "PlayerPrefs.json"));
            Assert.Contains("\"settingSFX\":0", prefs);
            Assert.Contains("\"settingBGM\":1", prefs);
        }
    }

    public class InGameShop
    {
        /// <summary>
        /// Standing, the silver button opens the shop on the converter: 1,000 silver shows the
        /// gold it gives; No on the confirmation keeps the shop, a refused conversion shows the
        /// fail panel, and a confirmed one what was received and the new balances. Closed, the
        /// shop opens again from the diamond button; on its buy tab a pack is bought, which the
        /// store answers unpaid.
        /// </summary>
        [Fact]
        public void ConvertsSilverIntoGoldAndBuysUnpaid()
        {
            using GameRun run = new GameRun();
            run.Reply("axhConvertChips.php", json => "{\"status\":0,\"message\":\"Not enough chips\"}");
            AtRegularTable(run);
            run.Send("tap PokerSystem.BtnCurrencySilver", "type PokerShopConvert.txtChipOrigin 1000", "tap PokerShopConvert.inputChipOrigin");
            run.WaitForScreen("PokerShopConvert/txtChipValueLeft: 10\n");
            run.Send("tap PokerShopConvert.converLeft");
            run.WaitForScreen("PokerShopConvertConfirm/txtChipValue1: 10\n");
            run.Send("tap PokerShopConvertConfirm.BtnNo");
            Assert.DoesNotContain("PokerShopConvertConfirm/", run.WaitForScreen("PokerShopConvert/txtChipValueLeft: 10\n"));
            run.Send("tap PokerShopConvert.converLeft", "tap PokerShopConvertConfirm.BtnYes");
            run.WaitForScreen("popFail/shopConvertFail: The chips could not be converted.");

            run.Reply("axhConvertChips.php", json => "{\"status\":1,\"playerCoin\":[{\"currencyID\":1,\"chip\":14000},{\"currencyID\":2,\"chip\":110},{\"currencyID\":3,\"chip\":10}]}");
            run.Send("tap PokerSystem.BtnCurrencySilver", "type PokerShopConvert.txtChipOrigin 1000", "tap PokerShopConvert.inputChipOrigin",
                "tap PokerShopConvert.converLeft", "tap PokerShopConvertConfirm.BtnYes");
            run.WaitForScreen("PokerShopSuccess/chipValue: 10\n");
            run.WaitForServer("POST axhConvertChips.php memberId=1001 originCurId=1 resultCurId=2 value=1000", 2);
            run.Send("tap PokerShopSuccess.btnOK");
            run.WaitForScreen("PokerSystem/txtChipSilver: 14,000");
            run.WaitForScreen("PokerSystem/txtChipGold: 110");

            run.Send("tap PokerSystem.BtnCurrencySilver", "tap PokerIngameShop.BtnClose", "tap PokerSystem.BtnCurrencyDiamond", "type PokerIngameShop.togConvert false", "type PokerIngameShop.togBuy true", "tap PokerIngameShop.toggleBuyChip");
            run.WaitForScreen("frameBuyChip/parentList/prefabBuyChip(Clone)/txtValue: $1.00");
            run.Send("tap ButtonBuyChip.btn_PressShopScene");
            run.WaitForScreen("Transaction canceled.");
            Assert.DoesNotContain(run.ServerLines, line => line.StartsWith("POST axhBuyChip.php"));
        }
    }

    public class Rejoin
    {
        /// <summary>A table left running is found from the Lobby and rejoined, seated, on the player's turn.</summary>
        [Fact]
        public void ARunningTableFromTheLobby()
        {
            using GameRun run = new GameRun();
            run.Reply("axhGetPlayerGameDetail.php", json => "{\"status\":1,\"message\":\"\",\"isExist\":1,\"data\":[{\"type\":1,\"game_id\":555,\"game_url\":\"ws://{{host}}/socket.io/?EIO=4&transport=websocket\",\"game_port\":0}]}");
            run.StartInLobby(false);

            run.WaitForScene("Poker");
            run.WaitForServer("socket in reconnect poker game {\"type\":\"1\",\"gameId\":\"555\"");
            run.WaitForScreen(ManualCall + "-1</color>");
            run.WaitForScreen("playerMenu/txtPlayerChip: 490");
        }
    }

    public class GuestLogInAtTheTable
    {
        /// <summary>
        /// A log-in answered without a session: the table logs in as a guest first, then joins at
        /// once; back in the Lobby all three balances are fetched again.
        /// </summary>
        [Fact]
        public void JoinsAfterItAndKeepsTheThreeBalances()
        {
            using GameRun run = new GameRun();
            run.Reply("axhLoginEmail.php", json => json.Replace("\"sessionId\": \"s-1001\"", "\"sessionId\": \"\""));
            run.Reply("axhReceiveCoin.php", json => json.Replace("\"coin_gold\": 100", "\"coin_gold\": 200"));
            AtRegularTable(run);
            run.WaitForServer("POST axhLoginGuest.php");
            run.WaitForServer("socket in join poker game {\"zoneId\":\"12\",\"channel\":\"3\",\"gameId\":\"0\",\"sessionId\":\"s-1001\"");
            // Joined before the join's 5-second time-out, which would say "Whoops".
            Assert.DoesNotContain("PokerGlobalSingleButton/txtNotice: Whoops", run.WaitForScreen("txtGameID: 555"));

            run.Send("tap PokerSystem.BtnSettingLobby", "tap PokerIngameConfirm.BtnYes");
            run.WaitForScene("Lobby");
            run.WaitForScreen("HUDSystem/gold: <color=#FFCA43>200</color>");
        }
    }
}
