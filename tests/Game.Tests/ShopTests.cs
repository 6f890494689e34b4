using Xunit;

/// <summary>
/// The Shop Big jobs (JOBS.md 2.15, the purchase of 2.16), each run as a player runs the game from
/// the Lobby (GameRun.StartInLobby). The paid purchase, which only a test's own call allows, is in
/// ShopPurchaseTests. One class a job, so that the runs go in parallel.
/// </summary>
public class ShopTests
{
    /// <summary>The Lobby's store button opens the shop on its convert tab; the buy tab lists the SKUs.</summary>
    static void OpenBuyTab(GameRun run)
    {
        run.StartInLobby();
        run.Send("tap LobbySystem.OpenStore");
        run.WaitForScreen("titleConvert: Convert Chips");
        run.Send("type PokerIngameShop.togConvert false", "type PokerIngameShop.togBuy true", "tap PokerIngameShop.toggleBuyChip");
    }

    public class BuyList
    {
        [Fact]
        public void ShowsTheServersSkusWithTheStoresPrices()
        {
            using GameRun run = new GameRun();
            OpenBuyTab(run);

            string screen = run.WaitForScreen("titleBuy: Buy Chips");

            Assert.Contains("parentList/prefabBuyChip(Clone)/txtChip: 10\n", screen);
            Assert.Contains("parentList/prefabBuyChip(Clone)/txtValue: $1.00\n", screen);
            Assert.Contains("parentList/prefabBuyChip(Clone)/txtChip: 50\n", screen);
            Assert.Contains("parentList/prefabBuyChip(Clone)/txtValue: $5.00\n", screen);
            Assert.DoesNotContain("txtChipOrigin", screen);
        }
    }

    public class Buying
    {
        /// <summary>The billing stand-in answers unpaid: the purchase is canceled and nothing is sent to the server.</summary>
        [Fact]
        public void AnUnpaidPurchaseIsCanceledAndNeverReachesTheServer()
        {
            using GameRun run = new GameRun();
            OpenBuyTab(run);
            run.WaitForScreen("txtValue: $1.00");

            run.Send("tap ButtonBuyChip.btn_PressShopScene");

            run.WaitForScreen("txtMessage: Transaction canceled.");
            run.Send("tap PokerGlobalSingleButton.BtnSingle", "wait 0.5");
            Assert.DoesNotContain("Transaction canceled.", run.WaitForScene("Shop Big"));
            Assert.DoesNotContain(run.ServerLines, line => line.Contains("axhBuyChip"));
        }
    }

    public class Converting
    {
        /// <summary>From the HUD's gold: less than a whole diamond covers that Convert button, an emptied amount both; 100 gold become 10,000 silver.</summary>
        [Fact]
        public void PreviewsWholeChipsConvertsAndShowsTheServersBalances()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap HUDSystem.btn_Gold");
            run.WaitForScreen("nameRight: Diamond");

            run.Send("type PokerShopConvert.txtChipOrigin 50", "tap PokerShopConvert.inputChipOrigin");
            string screen = run.WaitForScreen("txtChipValueRight: N/A");
            Assert.Contains("txtChipValueLeft: 5,000\n", screen);
            Assert.Contains("btnConvertLeft/shopBtnConvertL: Convert\n", screen);
            Assert.Contains("btnConvertRightCover/shopBtnConvertCoverR: Convert\n", screen);
            Assert.DoesNotContain("btnConvertRight/", screen);

            run.Send("type PokerShopConvert.txtChipOrigin", "tap PokerShopConvert.inputChipOrigin");
            screen = run.WaitForScreen("txtChipOrigin: \n");
            Assert.Contains("txtChipValueLeft: \n", screen);
            Assert.DoesNotContain("btnConvertLeft/", screen);

            run.Send("type PokerShopConvert.txtChipOrigin 100", "tap PokerShopConvert.inputChipOrigin", "tap PokerShopConvert.converLeft");
            screen = run.WaitForScreen("pokershopAskConvert: Do you want to convert your chips?");
            Assert.Contains("PokerShopConvertConfirm/txtChipValue1: 10,000\n", screen);
            run.Send("tap PokerShopConvertConfirm.BtnYes");

            run.WaitForScreen("ShopSystem/PokerShopSuccess/chipValue: 10000");
            run.WaitForServer("POST axhConvertChips.php memberId=1001 originCurId=2 resultCurId=1 value=100 ");
            run.Send("tap PokerShopSuccess.btnOKShop");
            screen = run.WaitForScreen("HUDSystem/silver: 30,000");
            Assert.Contains("HUDSystem/gold: 0\n", screen);
            Assert.DoesNotContain("PokerShopSuccess", screen);
        }

        [Fact]
        public void AFailureShowsTheFailPanel()
        {
            using GameRun run = new GameRun();
            run.Reply("axhConvertChips.php", json => "{\"status\": 0, \"message\": \"Not enough chips\"}");
            run.StartInLobby();
            run.Send("tap LobbySystem.OpenStore");
            run.WaitForScreen("titleConvert: Convert Chips");

            run.Send("type PokerShopConvert.txtChipOrigin 1000", "tap PokerShopConvert.inputChipOrigin", "tap PokerShopConvert.converLeft", "tap PokerShopConvertConfirm.BtnYes");

            string screen = run.WaitForScreen("popFail/shopConvertFail: The chips could not be converted.");
            Assert.Contains("HUDSystem/silver: <color=#FFCA43>20,000</color>", screen);
            Assert.DoesNotContain("PokerShopSuccess", screen);
        }
    }

    public class Leaving
    {
        /// <summary>
        /// The HUD's back returns to the Lobby. Then the store button opens the silver converter,
        /// named so whatever currency was opened before; Escape first closes an open popup, then
        /// goes back to the Lobby.
        /// </summary>
        [Fact]
        public void EscapeAndTheHudsBackReturnToTheLobby()
        {
            using GameRun run = new GameRun();
            run.StartInLobby();
            run.Send("tap HUDSystem.btn_Diamond");
            run.WaitForScreen("nameLeft: Silver");
            run.Send("tap HUDSystem.btn_Back");
            run.WaitForScene("Lobby");

            run.Send("tap LobbySystem.OpenStore");
            Assert.Contains("nameRight: Diamond\n", run.WaitForScreen("nameLeft: Gold\n"));
            run.Send("type PokerShopConvert.txtChipOrigin 100", "tap PokerShopConvert.inputChipOrigin", "tap PokerShopConvert.converLeft");
            run.WaitForScreen("Do you want to convert your chips?");

            run.Send("key escape");
            Assert.DoesNotContain("Do you want to convert your chips?", run.WaitForScene("Shop Big"));
            run.Send("key escape");
            run.WaitForScene("Lobby");
        }
    }
}
