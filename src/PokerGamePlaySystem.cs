using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table's state and turn logic between the socket handlers (PokerGameplaySocketManager, on
/// the same object) and the screen (PokerSystem): who sits where, the cards and the pot, whose
/// turn it is with its timer, the local player's choices and pre-selected action, the winners and
/// the hand history.
/// </summary>
public class PokerGamePlaySystem : MonoBehaviour
{
    public static PokerGamePlaySystem instance;

    /// <summary>
    /// Seconds a player has for a move before the seated clients report a fold for them.
    /// </summary>
    public float turnTime = 20f;

    [HideInInspector] public int TotalPlayer;
    [HideInInspector] public int ActionNumber;

    [HideInInspector] public bool isSit;
    [HideInInspector] public bool isPlaying;
    [HideInInspector] public bool isFold;
    [HideInInspector] public bool isAllIn;
    [HideInInspector] public bool isActionChosen;
    [HideInInspector] public bool isStartOfGame;
    [HideInInspector] public bool isUpdateTable;
    [HideInInspector] public bool isOkToRestart;
    [HideInInspector] public bool isShowBtnSitHere = true;
    [HideInInspector] public bool isLoadSeat;
    [HideInInspector] public bool isLoadCard;

    /// <summary>
    /// PokerSystem draws the local player on playerFrame at this seat index while seated.
    /// </summary>
    private const int localSeatIndex = 6;

    private PokerSystem pokerUI;
    private PokerGameplaySocketManager socketManager;

    private List<PokerPlayerData> listPlayerData = new List<PokerPlayerData>();
    private List<int> listActivePlayerId = new List<int>();
    private List<PokerPlayerData> listNonFoldedPlayer = new List<PokerPlayerData>();
    private List<PokerPlayerCard> listPlayerCard = new List<PokerPlayerCard>();

    private int localSeatPosition;
    private int turnPlayerId;
    private bool isShowDown;
    private bool isGameRunning;
    private bool isStartRequested;

    private long checkValueTemp, callValueTemp, minRaiseValueTemp, maxRaiseValueTemp, foldValueTemp, allInValueTemp;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pokerUI = gameObject.GetComponent<PokerSystem>();
        socketManager = gameObject.GetComponent<PokerGameplaySocketManager>();
    }

    void OnDestroy()
    {
        instance = null;
    }

    #region SEATS
    /// <summary>
    /// The players taking part in the running hand: those with a status or with cards.
    /// </summary>
    public void FillActivePlayers(List<PokerPlayerData> playingPlayerDataList)
    {
        listActivePlayerId.Clear();
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            if (playingPlayerDataList[i].status != EnumData.PokerPlayerActionType.empty || !string.IsNullOrEmpty(playingPlayerDataList[i].card1))
            {
                listActivePlayerId.Add(playingPlayerDataList[i].playerID);
            }
        }
        isGameRunning = listActivePlayerId.Count > 0;
    }

    /// <summary>
    /// Draws every seat from the seated players; seatPosition is the local player's seat. An
    /// empty seat offers "sit here" on a regular table while the local player stands. Once the
    /// local player sits with another player and no hand runs, a start is asked for.
    /// </summary>
    public void FillPlayerSeat(List<PokerPlayerData> playingPlayerDataList, int seatPosition)
    {
        listPlayerData = new List<PokerPlayerData>(playingPlayerDataList);
        if (TotalPlayer != listPlayerData.Count)
        {
            // A start is asked for again whenever someone sits down or leaves.
            isStartRequested = false;
        }
        TotalPlayer = listPlayerData.Count;
        localSeatPosition = seatPosition;

        PokerPlayerData[] seats = new PokerPlayerData[pokerUI.listPlayer.Count];
        for (int i = 0; i < listPlayerData.Count; i++)
        {
            if (!(isSit && listPlayerData[i].playerID == StaticData.playerId))
            {
                seats[GetSeatIndex(listPlayerData[i].seatPosition)] = listPlayerData[i];
            }
        }

        bool isShowSitHere = !isSit && isShowBtnSitHere && StaticData.gameType == EnumData.PokerType.regular;
        for (int i = 0; i < seats.Length; i++)
        {
            pokerUI.listPlayer[i].SetPlayerData(seats[i], isShowSitHere);
            if (seats[i] == null)
            {
                continue;
            }

            if (listActivePlayerId.Contains(seats[i].playerID))
            {
                pokerUI.listPlayer[i].SetStatus(seats[i].status);
            }
            else
            {
                pokerUI.listPlayer[i].SetWaitForGameBegin();
            }
        }

        RequestGameStart();
    }

    /// <summary>
    /// Seat positions are 1-based. While seated, the seats turn so that the local player's seat
    /// is localSeatIndex; standing, position p is index p - 1 (as PokerSystem.SetSelectedSeat
    /// asks for index + 1).
    /// </summary>
    private int GetSeatIndex(int seatPosition)
    {
        if (isSit && localSeatPosition > 0)
        {
            int count = pokerUI.listPlayer.Count;
            return (seatPosition - localSeatPosition + localSeatIndex + count) % count;
        }

        return seatPosition - 1;
    }

    /// <summary>
    /// -1 when the player is not seated, which the PokerSystem seat methods ignore.
    /// </summary>
    public int GetPlayerSeatIndex(int playerID)
    {
        PokerPlayerData data = GetPlayerData(playerID);
        if (data == null)
        {
            return -1;
        }

        return GetSeatIndex(data.seatPosition);
    }

    public string GetPlayerNameById(int playerID)
    {
        PokerPlayerData data = GetPlayerData(playerID);
        return data == null ? string.Empty : data.playerName;
    }

    private PokerPlayerData GetPlayerData(int playerID)
    {
        return listPlayerData.Find(x => x.playerID == playerID);
    }

    /// <summary>
    /// Regular tables only: Sit & Go hands are started by the server.
    /// </summary>
    private void RequestGameStart()
    {
        if (isSit && !isGameRunning && !isStartRequested && TotalPlayer >= 2 && StaticData.gameType == EnumData.PokerType.regular)
        {
            isStartRequested = true;
            socketManager.UpdateGameState();
        }
    }

    /// <summary>
    /// The local player has sat down with chip chips: the player menu is shown with them.
    /// </summary>
    public void SetPlayerChip(long chip)
    {
        pokerUI.SetPlayerMenu(true);
        pokerUI.SetPlayerChip(chip);
    }

    public void UpdatePlayerChip(int playerId, long playerChip)
    {
        PokerPlayerData data = GetPlayerData(playerId);
        if (data != null)
        {
            data.playerChips = playerChip;
        }
        ShowPlayerChip(playerId, playerChip);
    }

    /// <summary>
    /// Clears the player's bet and shows their chips changed by chipChange; a winner is shown
    /// without the won share until UpdateWinner hands it over.
    /// </summary>
    public void UpdatePlayerChipAndBet(int playerId, long chipChange)
    {
        PokerPlayerData data = GetPlayerData(playerId);
        if (data == null)
        {
            return;
        }
        data.currentBet = 0;
        SetPlayerBet(playerId, 0);
        ShowPlayerChip(playerId, data.playerChips + chipChange);
    }

    private void ShowPlayerChip(int playerId, long chip)
    {
        int seatIndex = GetPlayerSeatIndex(playerId);
        if (playerId == StaticData.playerId && isSit)
        {
            pokerUI.SetPlayerChip(chip);
        }
        else if (seatIndex >= 0)
        {
            pokerUI.listPlayer[seatIndex].SetChip(chip);
        }
    }

    private void SetPlayerBet(int playerId, long bet)
    {
        int seatIndex = GetPlayerSeatIndex(playerId);
        if (playerId == StaticData.playerId && isSit)
        {
            if (bet > 0)
            {
                pokerUI.SetPlayerBetShow(bet);
            }
            else
            {
                pokerUI.SetPlayerBetHide();
            }
        }
        else if (seatIndex >= 0)
        {
            pokerUI.listPlayer[seatIndex].SetBet(bet);
        }
    }

    public void HideAllPlayersBet()
    {
        for (int i = 0; i < listPlayerData.Count; i++)
        {
            listPlayerData[i].currentBet = 0;
        }
        for (int i = 0; i < pokerUI.listPlayer.Count; i++)
        {
            pokerUI.listPlayer[i].SetBet(0);
        }
        pokerUI.SetPlayerBetHide();
    }

    public void RemoveHoverCard(int playerId)
    {
        pokerUI.SetPlayerCardHide(GetPlayerSeatIndex(playerId));
    }

    public void RemovePlayerFromPlay(int playerId)
    {
        listActivePlayerId.Remove(playerId);
        listNonFoldedPlayer.RemoveAll(x => x.playerID == playerId);
        listPlayerCard.RemoveAll(x => x.playerId == playerId);
    }
    #endregion

    #region CARDS AND POT
    private Sprite GetCardSprite(string cardId)
    {
        return string.IsNullOrEmpty(cardId) ? null : GlobalSystem.instance.GetCardSprite(cardId);
    }

    /// <summary>
    /// The dealt cards fill the table slots in order; the other slots are hidden.
    /// </summary>
    public void ShowCommunityCard(List<string> comCardList)
    {
        for (int i = 0; i < pokerUI.listCardTable.Count; i++)
        {
            pokerUI.SetTableCard(i, i < comCardList.Count ? GetCardSprite(comCardList[i]) : null);
        }
    }

    /// <summary>
    /// The local player's own cards, face up; an empty id hides that card.
    /// </summary>
    public void SetPlayerHoleCard(string playerCard1, string playerCard2)
    {
        pokerUI.SetPlayerCard(GetCardSprite(playerCard1), GetCardSprite(playerCard2));
    }

    /// <summary>
    /// Keeps each player's hole cards for the showdown.
    /// </summary>
    public void SetPlayerCardData(List<PokerPlayerCard> playerCardList)
    {
        listPlayerCard = new List<PokerPlayerCard>(playerCardList);
    }

    /// <summary>
    /// Puts the backs of two cards at the seat of each listed player still in the hand.
    /// </summary>
    public void SetHoleCardDisplay(List<PokerPlayerCard> playerCardList)
    {
        ShowHoleCards(playerCardList, false);
    }

    private void ShowHoleCards(List<PokerPlayerCard> playerCardList, bool isAnimated)
    {
        pokerUI.SetAllPlayerCardHide();
        for (int i = 0; i < playerCardList.Count; i++)
        {
            PokerPlayerData data = GetPlayerData(playerCardList[i].playerId);
            if (listActivePlayerId.Contains(playerCardList[i].playerId) && data != null && data.isFold == 0)
            {
                pokerUI.SetShareCardToPlayer(GetSeatIndex(data.seatPosition));
            }
        }

        if (isAnimated)
        {
            pokerUI.ShowShareCardAnimation();
        }
        else
        {
            pokerUI.ShowShareCardWithoutAnimation();
        }
    }

    /// <summary>
    /// A new hand: the listed players take part, the dealer gets the icon and the cards are dealt,
    /// with the deal animation when isStartOfGame is set.
    /// </summary>
    public void UpdateGameTable(List<string> communityCardList, List<PokerPlayerCard> playerCardList)
    {
        StopAllTimer();
        isGameRunning = true;
        isStartRequested = false;
        isUpdateTable = false;
        isShowDown = false;
        isFold = false;
        isAllIn = false;
        isActionChosen = false;

        listActivePlayerId.Clear();
        listNonFoldedPlayer.Clear();
        for (int i = 0; i < playerCardList.Count; i++)
        {
            listActivePlayerId.Add(playerCardList[i].playerId);
            PokerPlayerData data = GetPlayerData(playerCardList[i].playerId);
            if (data != null)
            {
                data.isFold = 0;
                data.status = EnumData.PokerPlayerActionType.empty;
                listNonFoldedPlayer.Add(data);
            }
        }

        ShowCommunityCard(communityCardList);
        HideAllPlayersBet();
        pokerUI.turnAllProfileGlowOff();
        pokerUI.HideAllDealerIcon();
        for (int i = 0; i < listPlayerData.Count; i++)
        {
            int seatIndex = GetSeatIndex(listPlayerData[i].seatPosition);
            if (listActivePlayerId.Contains(listPlayerData[i].playerID))
            {
                pokerUI.SetOtherPlayerUIGameBegin(seatIndex);
            }
            else
            {
                pokerUI.SetOtherPlayerWaitForGameBegin(seatIndex);
            }
        }

        PokerPlayerCard dealer = playerCardList.Find(x => x.isDealer);
        if (dealer != null)
        {
            pokerUI.ShowDealerIcon(GetPlayerSeatIndex(dealer.playerId));
        }

        ShowHoleCards(playerCardList, isStartOfGame);
        isStartOfGame = false;

        PokerPlayerCard own = playerCardList.Find(x => x.playerId == StaticData.playerId);
        if (own != null && isSit)
        {
            isPlaying = true;
            pokerUI.SetPlayerUIGameBegin();
            if (own.holeCard.Count >= 2)
            {
                SetPlayerHoleCard(own.holeCard[0], own.holeCard[1]);
            }
            pokerUI.SetMenuAuto(true);
        }
    }

    public void UpdatePotValue(long pot)
    {
        pokerUI.SetTablePot(pot);
    }

    public void SetBlindValue(int blindSmall, int blindBig)
    {
        pokerUI.txtTableBlindValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, GlobalUtility.CurrencyFormater(blindSmall) + "/" + GlobalUtility.CurrencyFormater(blindBig));
    }

    /// <summary>
    /// Shows the cards of every player left in the hand at the showdown; the local player's are
    /// already face up.
    /// </summary>
    public void FlipAllPlayerCard()
    {
        for (int i = 0; i < listNonFoldedPlayer.Count; i++)
        {
            PokerPlayerData data = listNonFoldedPlayer[i];
            PokerPlayerCard card = listPlayerCard.Find(x => x.playerId == data.playerID);
            if ((isSit && data.playerID == StaticData.playerId) || card == null || card.holeCard.Count < 2)
            {
                continue;
            }
            pokerUI.AnimatePlayerCardFlip(GetPlayerSeatIndex(data.playerID), GetCardSprite(card.holeCard[0]), GetCardSprite(card.holeCard[1]));
        }
    }

    public void HighlightWinnerCard(List<int> winnerIdList)
    {
        pokerUI.turnAllProfileGlowOff();
        for (int i = 0; i < winnerIdList.Count; i++)
        {
            int seatIndex = GetPlayerSeatIndex(winnerIdList[i]);
            if (seatIndex >= 0)
            {
                pokerUI.turnProfileGlowOn(seatIndex);
            }
        }
    }

    public void clearNonFoldedPlayers()
    {
        listNonFoldedPlayer.Clear();
    }

    public void addNonFoldedPlayers(PokerPlayerData player)
    {
        listNonFoldedPlayer.Add(player);
    }

    public int getCountNonFoldedPlayers()
    {
        return listNonFoldedPlayer.Count;
    }

    public bool getIsShowDown()
    {
        return isShowDown;
    }

    public void setIsShowDown(bool isShowDown)
    {
        this.isShowDown = isShowDown;
    }
    #endregion

    #region TURN
    /// <summary>
    /// currentPlayer is to act: their seat glows and their time runs. On the local player's turn
    /// the pre-selected action is taken, or else the action menu opens; the other seated players
    /// report a fold for a player whose time runs out.
    /// </summary>
    public void SetActiveBetSession(int currentPlayer)
    {
        CancelInvoke("TurnTimeOut");
        // Stopping the local player's timer ends it and empties the bar SetPlayerTimer fills; as
        // it also stops the sounds, it is left alone between other players' turns.
        if (turnPlayerId == StaticData.playerId || currentPlayer == StaticData.playerId)
        {
            pokerUI.SetPlayerTimerStop();
        }
        turnPlayerId = currentPlayer;

        pokerUI.turnAllProfileGlowOff();
        int seatIndex = GetPlayerSeatIndex(currentPlayer);
        if (seatIndex >= 0)
        {
            pokerUI.turnProfileGlowOn(seatIndex);
        }

        if (currentPlayer == StaticData.playerId && isSit)
        {
            isActionChosen = false;
            pokerUI.SetPlayerTimer(turnTime, TurnTimeOut);
            if (!TakeAutoAction())
            {
                RefreshPlayerMenuUI();
            }
            return;
        }

        Invoke("TurnTimeOut", turnTime);
        if (isSit && isPlaying && !isFold && !isAllIn && !isShowDown)
        {
            pokerUI.SetMenuAuto(true);
        }
        else
        {
            pokerUI.HideActionMenu();
        }
    }

    private void TurnTimeOut()
    {
        if (turnPlayerId == StaticData.playerId)
        {
            isActionChosen = true;
            pokerUI.HideActionMenu();
        }

        if (isSit)
        {
            socketManager.SendOtherPlayerAction(turnPlayerId);
        }
    }

    public void StopAllTimer()
    {
        CancelInvoke("TurnTimeOut");
        pokerUI.SetPlayerTimerStop();
        turnPlayerId = 0;
    }

    /// <summary>
    /// Draws one player's move (chips, bet, status, fold), the pot, and hands the turn on with
    /// the next player's choices.
    /// </summary>
    public void ProcessPlayerAction(PokerPlayerAction playerAction)
    {
        StopAllTimer();
        ActionNumber = playerAction.actionNumber;

        int playerId = playerAction.playerId;
        int seatIndex = GetPlayerSeatIndex(playerId);
        bool isLocalPlayer = playerId == StaticData.playerId && isSit;
        PokerPlayerData data = GetPlayerData(playerId);
        if (data != null)
        {
            if (playerAction.playerTotalBet > data.currentBet)
            {
                pokerUI.AnimateChips(seatIndex);
            }
            data.playerChips = playerAction.playerChip;
            data.currentBet = playerAction.playerTotalBet;
            data.status = playerAction.actionType;
        }

        ShowPlayerChip(playerId, playerAction.playerChip);
        SetPlayerBet(playerId, playerAction.playerTotalBet);
        pokerUI.SetOtherPlayerStatus(seatIndex, playerAction.actionType, playerId);

        if (playerAction.actionType == EnumData.PokerPlayerActionType.fold)
        {
            listNonFoldedPlayer.RemoveAll(x => x.playerID == playerId);
            if (data != null)
            {
                data.isFold = 1;
            }

            if (isLocalPlayer)
            {
                isFold = true;
                pokerUI.SetPlayerStatusFold(true);
            }
            else
            {
                pokerUI.SetPlayerCardHide(seatIndex);
            }
        }
        else if (playerAction.actionType == EnumData.PokerPlayerActionType.all_in && isLocalPlayer)
        {
            isAllIn = true;
        }

        UpdatePotValue(playerAction.totalPot);

        setCheckValueTemp(playerAction.check);
        setCallValueTemp(playerAction.call);
        setMinRaiseValueTemp(playerAction.raiseMin);
        setMaxRaiseValueTemp(playerAction.raiseMax);
        setFoldValueTemp(playerAction.fold);
        setAllInValueTemp(playerAction.all_in);

        // Choices all -1 leave the next player no move (as for a blind the server posts), so no
        // turn starts for them.
        bool isNoMoveOpen = callValueTemp == -1 && allInValueTemp == -1 && minRaiseValueTemp == -1 && maxRaiseValueTemp == -1;
        if (playerAction.nextPlayerId != 0 && !isNoMoveOpen)
        {
            SetActiveBetSession(playerAction.nextPlayerId);
        }
    }

    /// <summary>
    /// Choices hold -1 for a move that is not open. Check is open only when there is nothing to
    /// call.
    /// </summary>
    private bool IsCallOpen()
    {
        return callValueTemp > 0;
    }

    private bool IsCheckOpen()
    {
        return !IsCallOpen() && checkValueTemp >= 0;
    }

    /// <summary>
    /// Opens the manual action menu with the moves the server's choices allow.
    /// </summary>
    public void RefreshPlayerMenuUI()
    {
        bool isRaiseActive = minRaiseValueTemp > 0 && maxRaiseValueTemp >= minRaiseValueTemp;
        pokerUI.SetMenuManual(true, IsCallOpen(), callValueTemp, isRaiseActive, allInValueTemp > 0, IsCheckOpen());
    }

    /// <summary>
    /// Takes the action pre-selected in the auto menu: call any (call, else check, else all in),
    /// check (when open), check or fold, fold. False when none applies. A pre-selection is used
    /// once: after it is sent, the choice goes back to none.
    /// </summary>
    private bool TakeAutoAction()
    {
        EnumData.PokerPlayerActionType action = EnumData.PokerPlayerActionType.empty;
        switch (pokerUI.autoAction)
        {
            case EnumData.PokerAutoActionType.call_all:
                action = IsCallOpen() ? EnumData.PokerPlayerActionType.call : (IsCheckOpen() ? EnumData.PokerPlayerActionType.check : EnumData.PokerPlayerActionType.all_in);
                break;
            case EnumData.PokerAutoActionType.check:
                if (IsCheckOpen())
                {
                    action = EnumData.PokerPlayerActionType.check;
                }
                break;
            case EnumData.PokerAutoActionType.check_fold:
                action = IsCheckOpen() ? EnumData.PokerPlayerActionType.check : EnumData.PokerPlayerActionType.fold;
                break;
            case EnumData.PokerAutoActionType.fold:
                action = EnumData.PokerPlayerActionType.fold;
                break;
        }

        if (action == EnumData.PokerPlayerActionType.empty)
        {
            return false;
        }

        // The action type numbers sent are those of PokerSystem's buttons: check 1, call 2,
        // fold 4, all in 5.
        socketManager.setActionType((int)action);
        socketManager.SendAction(action, 0);
        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();
        return true;
    }

    /// <summary>
    /// Maps the raise slider (0 to 1) onto the raise limits: 0 is the minimum raise, 1 the
    /// maximum; values outside are held to the ends.
    /// </summary>
    public long GetRaiseValue(float value)
    {
        double share = System.Math.Max(0f, System.Math.Min(1f, value));
        return minRaiseValueTemp + (long)System.Math.Round((maxRaiseValueTemp - minRaiseValueTemp) * share);
    }

    public void setCheckValueTemp(long check)
    {
        checkValueTemp = check;
    }

    public void setCallValueTemp(long call)
    {
        callValueTemp = call;
    }

    public long getCallValueTemp()
    {
        return callValueTemp;
    }

    public void setMinRaiseValueTemp(long minRaise)
    {
        minRaiseValueTemp = minRaise;
    }

    public long getMinRaiseValueTemp()
    {
        return minRaiseValueTemp;
    }

    public void setMaxRaiseValueTemp(long maxRaise)
    {
        maxRaiseValueTemp = maxRaise;
    }

    public long getMaxRaiseValueTemp()
    {
        return maxRaiseValueTemp;
    }

    public void setFoldValueTemp(long fold)
    {
        foldValueTemp = fold;
    }

    public void setAllInValueTemp(long all_in)
    {
        allInValueTemp = all_in;
    }

    public long getAllInValueTemp()
    {
        return allInValueTemp;
    }
    #endregion

    #region WINNER AND RESTART
    private EnumData.CardCombination GetCardCombination(string combination)
    {
        switch (combination)
        {
            case "Royal Flush": return EnumData.CardCombination.royalStraightFlush;
            case "Straight Flush": return EnumData.CardCombination.straightFlush;
            case "Four of a Kind": return EnumData.CardCombination.fourOfKind;
            case "Full House": return EnumData.CardCombination.fullHouse;
            case "Flush": return EnumData.CardCombination.flush;
            case "Straight": return EnumData.CardCombination.straight;
            case "Three of a Kind": return EnumData.CardCombination.threeOfkind;
            case "Two Pair": return EnumData.CardCombination.twoPair;
            case "One Pair": return EnumData.CardCombination.pair;
            case "High Card": return EnumData.CardCombination.highCard;
            default: return EnumData.CardCombination.winnerBig;
        }
    }

    /// <summary>
    /// The pot share flies to the winner, whose chips then show their new total; the local
    /// player's win plays the animation of the hand.
    /// </summary>
    public void UpdateWinner(int playerId, string combination, int winFlag, long winningPot)
    {
        isOkToRestart = true;
        int seatIndex = GetPlayerSeatIndex(playerId);
        pokerUI.AnimateChipsToPlayer(seatIndex, winningPot);
        PokerPlayerData data = GetPlayerData(playerId);
        if (data != null)
        {
            ShowPlayerChip(playerId, data.playerChips);
        }

        pokerUI.SetWinnerAnnouncement(true, (GetPlayerNameById(playerId) + " wins " + GlobalUtility.CurrencyFormater(winningPot) + " " + combination).TrimEnd());
        if (playerId == StaticData.playerId && isSit)
        {
            pokerUI.winAnimation.ShowWinAnimation(GetCardCombination(combination));
        }
        else if (seatIndex >= 0)
        {
            pokerUI.ShowOtherPlayerWin(seatIndex);
        }
    }

    public void UpdateWinnerJackpot(int playerId, long jackpotValue, long totalChip)
    {
        int seatIndex = GetPlayerSeatIndex(playerId);
        PokerPlayerData data = GetPlayerData(playerId);
        if (data != null)
        {
            data.playerChips = totalChip;
        }

        pokerUI.AnimateJackpotChipsToPlayer(seatIndex, jackpotValue, totalChip);
        pokerUI.SetWinnerAnnouncement(true, GetPlayerNameById(playerId) + " wins the jackpot " + GlobalUtility.CurrencyFormater(jackpotValue));
        if (playerId == StaticData.playerId && isSit)
        {
            pokerUI.winAnimation.ShowWinAnimation(EnumData.CardCombination.winnerBigJackpot);
        }
        else if (seatIndex >= 0)
        {
            pokerUI.ShowOtherPlayerJackpot(seatIndex);
        }
    }

    /// <summary>
    /// Clears the table for the next hand and asks for its start when the local player sits with
    /// another player.
    /// </summary>
    public void RestartGame()
    {
        StopAllTimer();
        isGameRunning = false;
        isStartRequested = false;
        isShowDown = false;
        isFold = false;
        isAllIn = false;
        listActivePlayerId.Clear();
        listNonFoldedPlayer.Clear();
        listPlayerCard.Clear();

        ShowCommunityCard(new List<string>());
        UpdatePotValue(0);
        HideAllPlayersBet();
        pokerUI.HideAllDealerIcon();
        pokerUI.turnAllProfileGlowOff();
        pokerUI.SetWinnerAnnouncement(false);
        pokerUI.SetPlayerCard(null, null);
        pokerUI.HideActionMenu();

        RequestGameStart();
    }
    #endregion

    #region HISTORY AND EMOTICON
    public void HistoryPlayerJoin(int seatPlayerId)
    {
        pokerUI.SetHistory(GetPlayerNameById(seatPlayerId) + " sits down");
    }

    public void HistoryPlayerStandUp(int playerId)
    {
        pokerUI.SetHistory(GetPlayerNameById(playerId) + " stands up");
    }

    public void HistoryPlayerWin(int playerId, long winningPot, string combination)
    {
        pokerUI.SetHistory((GetPlayerNameById(playerId) + " wins " + GlobalUtility.CurrencyFormater(winningPot) + " " + combination).TrimEnd());
    }

    public void HistoryJackpotWin(int playerId, long jackpotValue, string combination)
    {
        pokerUI.SetHistory((GetPlayerNameById(playerId) + " wins the jackpot " + GlobalUtility.CurrencyFormater(jackpotValue) + " " + combination).TrimEnd());
    }

    /// <summary>
    /// Plays the emoticon or gift one player sent to another (or to themself).
    /// </summary>
    public void SendEmoticon(int fromPlayerId, int toPlayerId, int emoticonId, int emoticonType, bool isFromLocalPlayer)
    {
        EmoticonData emot = StaticData.listEmotItem.Find(x => x.id == emoticonId && (int)x.emotType == emoticonType);
        int indexFrom = GetPlayerSeatIndex(fromPlayerId);
        int indexTo = GetPlayerSeatIndex(toPlayerId);
        if (emot != null && indexFrom >= 0 && indexTo >= 0)
        {
            pokerUI.ShowEffectEmot(indexFrom, indexTo, emot);
        }
    }
    #endregion
}
