/*
 * Tests drive the poker table's scripts directly, without a server. LoadTable builds a tournament
 * Poker scene once and keeps it, so the tests share one static table and must set the state they
 * check. They call PokerGamePlaySystem.instance for seating, actions and raise values, then read
 * PokerSystem's UI player frames and currency texts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The table rules the poker jobs rest on, through the table's scripts as the scene holds them:
/// PokerSystem, PokerGameplaySocketManager and PokerGamePlaySystem on one object. The table is a
/// tournament one, so the socket manager joins nothing.
/// </summary>
[Collection("Game static state")]
public class PokerTableTests
{
    /// <summary>
    /// This is the local player's id. It is written to StaticData.playerId, and seated seat mapping
    /// turns this id's seat to index 6.
    /// </summary>
    const int localId = 10;

    /// <summary>
    /// The table is loaded once and kept: unloading it would start the lobby announcements.
    /// </summary>
    static PokerSystem LoadTable()
    {
        StaticData.playerId = localId;
        // Only the first call builds the scene. Later calls reuse it, so raise limits, seats and
        // balances left by an earlier test remain.
        if (PokerSystem.pokerInstance == null)
        {
            // The game type is set before the scene starts, so the table's scripts see tournament
            // when they start.
            StaticData.gameType = EnumData.PokerType.tournament;
            EngineLoop.AddScene("Poker", scene =>
            {
                scene.Add<GlobalSystem>();
                scene.Add<LanguageManager>();
                scene.Add<PokerSystem>(table =>
                {
                    // The table has seven seats, indices 0 to 6, and five community cards. The
                    // slots are left null.
                    table.listParentSeat = new List<Transform>(new Transform[7]);
                    table.listParentPlay = new List<Transform>(new Transform[7]);
                    table.listParentWinEffect = new List<Transform>(new Transform[7]);
                    table.listCardTable = new List<UnityEngine.UI.Image>(new UnityEngine.UI.Image[5]);
                    table.gameObject.AddComponent<PokerGameplaySocketManager>();
                    table.gameObject.AddComponent<PokerGamePlaySystem>();
                });
            });
            EngineLoop.Start("Poker");
            // The scene file holds one sound per EnumData.SfxType.
            GlobalSystem.instance.soundUtilityScript.sfxClip = new AudioClip[13];
            EngineLoop.RunFrame();
        }
        // Tests seat the player with isSit = true, so each load goes back to standing.
        PokerGamePlaySystem.instance.isSit = false;
        return PokerSystem.pokerInstance;
    }

    /// <summary>
    /// seatPosition is 1-based here: seat 2 becomes index 1 when standing.
    /// </summary>
    static PokerPlayerData Player(int id, int seatPosition)
    {
        return new PokerPlayerData { playerID = id, playerName = "P" + id, seatPosition = seatPosition, playerChips = 500, card1 = "", card2 = "" };
    }

    [Fact]
    public void RaiseSliderMapsOntoTheRaiseLimitsAndStopsAtTheEnds()
    {
        LoadTable();
        PokerGamePlaySystem table = PokerGamePlaySystem.instance;
        table.setMinRaiseValueTemp(20);
        table.setMaxRaiseValueTemp(480);

        Assert.Equal(20, table.GetRaiseValue(0f));
        // The slider maps linearly: with limits 20 and 480, 0.5 gives 20 + 0.5 × 460 = 250. Values
        // below 0 or above 1 stop at the limits.
        Assert.Equal(250, table.GetRaiseValue(0.5f));
        Assert.Equal(480, table.GetRaiseValue(1f));
        Assert.Equal(20, table.GetRaiseValue(-0.5f));
        Assert.Equal(480, table.GetRaiseValue(1.5f));
    }

    [Fact]
    public void SeatIndexIsSeatPositionLessOneStandingAndTurnsTheLocalSeatToSixSeated()
    {
        PokerSystem pokerUI = LoadTable();
        PokerGamePlaySystem table = PokerGamePlaySystem.instance;
        List<PokerPlayerData> players = new List<PokerPlayerData> { Player(11, 2), Player(12, 5) };

        // When standing, the index is seatPosition − 1: seat 2 → 1, seat 5 → 4. An id not seated
        // gives −1.
        table.FillPlayerSeat(players, 0);
        Assert.Equal(1, table.GetPlayerSeatIndex(11));
        Assert.Equal(4, table.GetPlayerSeatIndex(12));
        Assert.Equal(-1, table.GetPlayerSeatIndex(99));
        Assert.Contains("P12", pokerUI.listPlayer[4].txtName.text);

        players.Add(Player(localId, 3));
        table.isSit = true;
        // Seated at seat 3, the seats rotate by 4 so that the local seat lands on 6: seat 2 → (1 +
        // 4) mod 7 = 5, seat 5 → (4 + 4) mod 7 = 1. Index 4 is now empty, so its name is hidden.
        table.FillPlayerSeat(players, 3);
        Assert.Equal(6, table.GetPlayerSeatIndex(localId));
        Assert.Equal(5, table.GetPlayerSeatIndex(11));
        Assert.Equal(1, table.GetPlayerSeatIndex(12));
        Assert.Contains("P12", pokerUI.listPlayer[1].txtName.text);
        Assert.False(pokerUI.listPlayer[4].txtName.gameObject.activeSelf);
    }

    [Fact]
    public void ActionShowsTheChipsAndBetAndHandsTheTurnOnWithItsChoices()
    {
        PokerSystem pokerUI = LoadTable();
        PokerGamePlaySystem table = PokerGamePlaySystem.instance;
        table.isSit = true;
        // With the same rotation, player 11 at seat 4 lands on (3 + 4) mod 7 = 0.
        table.FillPlayerSeat(new List<PokerPlayerData> { Player(localId, 3), Player(11, 4) }, 3);
        PokerPlayer other = pokerUI.listPlayer[table.GetPlayerSeatIndex(11)];

        // Player 11's call hands the turn to the local player. A call of 10 shows the call button,
        // and check −1 hides the check button. The raise range 20 to 490 puts 0.5 at 20 + 235 =
        // 255.
        table.ProcessPlayerAction(new PokerPlayerAction
        {
            playerId = 11, actionType = EnumData.PokerPlayerActionType.call, playerChip = 490, playerTotalBet = 10,
            totalPot = 20, nextPlayerId = localId, check = -1, call = 10, raiseMin = 20, raiseMax = 490, all_in = 490
        });

        Assert.Equal(GlobalUtility.CurrencyFormater(490), other.txtChip.text);
        Assert.Equal(GlobalUtility.CurrencyFormater(10), other.txtBet.text);
        Assert.True(other.txtBet.gameObject.activeSelf);
        Assert.True(pokerUI.playerMenuManual.activeSelf);
        Assert.True(pokerUI.menuManualCall.gameObject.activeSelf);
        Assert.False(pokerUI.menuManualCheck.gameObject.activeSelf);
        Assert.Equal(255, table.GetRaiseValue(0.5f));

        // The local player's own action closes the manual menu, and the glow moves to the next
        // player, 11.
        table.ProcessPlayerAction(new PokerPlayerAction
        {
            playerId = localId, actionType = EnumData.PokerPlayerActionType.call, playerChip = 490, playerTotalBet = 10,
            totalPot = 30, nextPlayerId = 11, check = 0, call = -1, raiseMin = 10, raiseMax = 490, all_in = 490
        });

        Assert.False(pokerUI.playerMenuManual.activeSelf);
        Assert.True(other.iconGlow.enabled);
        // This stops the turn timers the two actions started.
        table.StopAllTimer();
    }

    /// <summary>A table whose scene has no mascot, which Start allows, still takes a tip off the balance.</summary>
    [Fact]
    public void ATipWithoutAMascotIsTakenOffTheBalance()
    {
        PokerSystem pokerUI = LoadTable();
        pokerUI.mascotGameObject = null;
        StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
        StaticData.selectedTableData.tip_Value = 10;
        StaticData.listStaticCurrency[0].value = 1000;

        // The tip of 10 comes off the silver balance, index 0 of listStaticCurrency, even with no
        // mascot: 1000 − 10 = 990.
        pokerUI.BtnTipSuccess(0, localId, true);

        Assert.Equal(990, StaticData.listStaticCurrency[0].value);
        Assert.Contains(GlobalUtility.CurrencyFormater(990), pokerUI.txtChipSilver.text);
    }
}
