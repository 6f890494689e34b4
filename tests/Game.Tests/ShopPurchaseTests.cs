using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Buying chips in the Shop Big scene of the host's table, run in this process so that the test
/// itself can set the billing stand-in to paid, which nothing else does. The backend is the server
/// stand-in.
/// </summary>
[Collection("Game static state")]
public class ShopPurchaseTests
{
    static ShopPurchaseTests()
    {
        Scenes.Register();
    }

    static ButtonBuyChip[] Rows()
    {
        Transform list = PokerIngameShop.instance.parentList;
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<ButtonBuyChip>()).ToArray();
    }

    static void RunUntil(Func<bool> condition, string what)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, what + " not seen");
            EngineLoop.RunFrame();
        }
    }

    /// <summary>
    /// The shop as a signed-in player opens it (the shop flag and SKUs Loading reads, one of them not
    /// sold by the store; the store set up as the Lobby sets it up), then one tap on its only row
    /// while the test has the store answer paid.
    /// </summary>
    [Fact]
    public void PaidPurchaseSendsTheReceiptSetsTheServersDiamondsOnOkAndStartsTheTenSecondDelay()
    {
        using GameRun server = new GameRun();
        string backend = NetworkConfig.backendIPAddress;
        NetworkConfig.backendIPAddress = "127.0.0.1:" + server.Port;
        try
        {
            if (GlobalSystem.instance == null)
            {
                EngineLoop.Start("Splash");
                EngineLoop.RunFrame();
            }
            if (GlobalSystem.instance.listIconCurrency.Count == 0)
            {
                // Made by another test's scene: the first scene file holds one icon set per currency.
                GlobalSystem.instance.listIconCurrency.AddRange(new[] { new IconCurrency(), new IconCurrency(), new IconCurrency() });
            }
            StaticData.isShopEnable = true;
            StaticData.apiSession = "s-1001";
            StaticData.listStaticCurrency[2].value = 10;
            StaticData.initialData.listSKU.Add(new SKUData { skuID = "1", skuNumber = "com.example.poker.diamond_10", skuName = "10", skuCurrencyID = 3, skuChipStackID = 1, skuPrice = 1 });
            StaticData.initialData.listSKU.Add(new SKUData { skuID = "9", skuNumber = "com.example.poker.not_in_store", skuName = "99", skuCurrencyID = 3, skuChipStackID = 1, skuPrice = 9 });
            GlobalSystem.instance.SetupIAP();
            SceneUtility.ChangeScene("Shop Big");
            RunUntil(() => ShopSystem.instance != null && PokerIngameShop.instance != null && Application.loadedLevelName == "Shop Big", "the shop");
            PokerIngameShop.instance.togConvert.isOn = false;
            PokerIngameShop.instance.togBuy.isOn = true;
            PokerIngameShop.instance.toggleBuyChip();
            ButtonBuyChip row = Assert.Single(Rows());
            Assert.Equal("10", row.txtChip.text);
            Assert.Equal("$1.00", row.txtValue.text);
            PokerGlobalSingleButton popup = GlobalSystem.instance.singleGlobal;

            UM_InAppPurchaseManager.SetPurchasesPaid(true);
            try
            {
                row.btn_PressShopScene();
            }
            finally
            {
                UM_InAppPurchaseManager.SetPurchasesPaid(false);
            }
            float tapped = Time.time;
            RunUntil(() => popup.txtMessage.text.StartsWith("You have bought"), "the purchase popup");

            Assert.Equal("You have bought 10 Diamond", popup.txtMessage.text);
            Assert.True(popup.gameObject.activeInHierarchy);
            string sent = server.WaitForServer("POST axhBuyChip.php");
            Assert.Contains("skuNumber=com.example.poker.diamond_10 transactionStatus=1 receiptNo={\"orderId\":\"GPA.", sent);
            Assert.Contains("\"productId\":\"com.example.poker.diamond_10\"", sent);
            Assert.Equal(10, StaticData.listStaticCurrency[2].value);
            popup.BtnSingle();
            Assert.Equal(20, StaticData.listStaticCurrency[2].value);

            Assert.True(GlobalSystem.instance.GetIsBuyDelay());
            Assert.NotSame(row, Assert.Single(Rows()));
            Time.timeScale = 10;
            try
            {
                RunUntil(() => !GlobalSystem.instance.GetIsBuyDelay(), "the end of the purchase delay");
            }
            finally
            {
                Time.timeScale = 1;
            }
            Assert.InRange(Time.time - tapped, 9.5f, 11.5f);
        }
        finally
        {
            NetworkConfig.backendIPAddress = backend;
        }
    }
}
