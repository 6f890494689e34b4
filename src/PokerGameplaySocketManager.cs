/*
 * Runs the client side of a poker table over a Socket.IO connection. It subscribes one handler per
 * server event and turns each JSON payload into PokerPlayerData and card lists. It then pushes
 * those into the PokerGamePlaySystem and PokerSystem components on the same GameObject. Start
 * wires those components and calls Init, which begins either the regular join flow (connect, log
 * in if there is no session, then join or reconnect) or the sit-and-go join. Shared fields such as
 * gameId, token, seatPosition and the cached call, raise and all-in values carry state from server
 * events into later requests like SendAction. counterTimeOut, reset by most handlers, drives a
 * disconnect popup when the server goes quiet, and OnDestroy removes every subscription and closes
 * the socket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CasinoMiniJSON;
using SocketIO;
using UnityEngine;
using Random = UnityEngine.Random;

public class PokerGameplaySocketManager : MonoBehaviour
{
	/// <summary>
	/// Id of the current table or sit-and-go, kept as a string because it is copied straight into
	/// outgoing payloads. SaveGameId only overwrites it with an id above zero, so it stays "0"
	/// until the server sends one.
	/// </summary>
	[HideInInspector]
	public string gameId = "0";

	/// <summary>
	/// Latest token from the server. It is replaced on join, reconnect, start and winner events and
	/// is sent back with start and winner requests.
	/// </summary>
	[HideInInspector]
	public string token = string.Empty;

	/// <summary>
	/// Last instance whose Start ran. OnDestroy sets it back to null.
	/// </summary>
	public static PokerGameplaySocketManager instance;

	private PokerSystem pokerUI;

	private PokerGamePlaySystem pokerGameplay;

	private SocketManager socketManager;

	[HideInInspector]
	public EnumData.PokerType gameType;

	/// <summary>
	/// Value sent as "gameState" when a start is requested. SetGameState sets it, and the join,
	/// seat, winner and restart handlers set it to 1; UpdateGameState also reads it.
	/// </summary>
	private int gameState;

	/// <summary>
	/// Seat of the local player as reported by the server. It is set when a join, reconnect or seat
	/// event places the local player, and it is passed to every FillPlayerSeat call and to stand-up
	/// requests.
	/// </summary>
	private int seatPosition;

	public int SeatPosition
	{
		get { return seatPosition; }
	}

	/// <summary>
	/// Position from the last RequestASeat call, kept so the seat can be requested again after a
	/// join or reconnect when isRestartAndSeat is set.
	/// </summary>
	private int temporarySeatPosition;

	/// <summary>
	/// Extra delay of 0.5 to 2 seconds, picked once in Start and added to the one second
	/// UpdateGameState waits before RequestStartGame.
	/// </summary>
	private float randomExtraTime;

	/// <summary>
	/// Players from the last SeatSuccess. UpdateGameState counts the ones with non-zero chips
	/// before it schedules a start.
	/// </summary>
	private List<PokerPlayerData> dataPlayer = new List<PokerPlayerData>();

	/// <summary>
	/// Player list used by DelayShowBtnSitHere to redraw the seats after a short delay. It is
	/// refreshed by the seat, stand-up, exit and remove-player handlers.
	/// </summary>
	private List<PokerPlayerData> playingPlayersGlobal = new List<PokerPlayerData>();

	/// <summary>
	/// True while a join or login request is in flight. It blocks JoinAGame, LoginToServer and
	/// CheckSocketConnection from sending a second one.
	/// </summary>
	private bool isLogginIn;

	/// <summary>
	/// Set by the join and reconnect success handlers and cleared on socket close or join failure.
	/// SocketConnected and JoinAGame use it to skip a repeat join.
	/// </summary>
	private bool isGameJoined;

	/// <summary>
	/// When set, a join or reconnect success re-requests the seat stored in temporarySeatPosition.
	/// </summary>
	private bool isRestartAndSeat;

	private bool isReconnectedToSocket;

	/// <summary>
	/// Tells the stand-up flow whether a finished stand-up should also leave the table. Join and
	/// reconnect clear it, and StandUpAndExit sets it.
	/// </summary>
	[HideInInspector]
	public bool isGoingToExit = true;

	private Coroutine pingCoroutine;

	/// <summary>
	/// Picks the scene after an exit: true loads the lobby, false loads the table selection.
	/// ExitTableWhenFailSocket sets it to false.
	/// </summary>
	[HideInInspector]
	public bool isExitToLobby = true;

	/// <summary>
	/// Gate for incoming action events and for SendOtherPlayerAction. The winner handlers turn it
	/// off, and StartGameSuccess and RestartGameSNGSuccess turn it back on.
	/// </summary>
	private bool isAcceptAction = true;

	/// <summary>
	/// Keeps the failure and expiry popups from stacking. Nothing in this class sets it back to
	/// false, so each guarded popup appears at most once per instance.
	/// </summary>
	private bool isPopupRematchmakingIsOn;

	/// <summary>
	/// Values cached from the latest action or reconnect event. SendAction uses them for the
	/// outgoing game id, player id and action type.
	/// </summary>
	private int gameIdTemp, playerIdTemp, actionTypeTemp;

	/// <summary>
	/// Call, all-in and raise bounds cached from the latest nextPlayerChoices. SendAction takes its
	/// call and all-in amounts from here. The community-card handlers hide the action menu when all
	/// four are -1.
	/// </summary>
	private long raiseMinTemp, raiseMaxTemp, callValueTemp, allInValueTemp;

	public bool isStartOfGame;

	private bool isConnectedToSocket = true;

	/// <summary>
	/// Status of the local player as last parsed by GetPlayingPlayerData. The reconnect handlers
	/// use it to set the fold indicator.
	/// </summary>
	public EnumData.PokerPlayerActionType statusPlayer;

	public void setIsStartOfGame(bool isStartOfGame)
	{
		this.isStartOfGame = isStartOfGame;
	}

	public bool getIsStartOfGame()
	{
		return isStartOfGame;
	}

	/// <summary>
	/// Id of the player whose turn it is, as sent on join or reconnect. Zero means no one is to
	/// act: the bet session is not started and the action menu is hidden.
	/// </summary>
	public int currentPlayer;

	public bool isSitAndGoStart;

	/// <summary>
	/// Set once a sit-and-go finish event arrives. It stops the silence watchdog from showing a
	/// disconnect popup after the tournament ends.
	/// </summary>
	private bool isFinishSNG;

	/// <summary>
	/// True once a sit-and-go start or reconnect has been seen. Before that the watchdog stays
	/// quiet for sit-and-go.
	/// </summary>
	private bool isSNGGameStarted;

	/// <summary>
	/// Number of seated players in the last list built by GetPlayingPlayerData. For regular tables
	/// the watchdog only warns when it is above 2.
	/// </summary>
	private int counterPlayer;

	/// <summary>
	/// Id read from the winner payload in ShowWinnerSuccess.
	/// </summary>
	private int gameID;

	/// <summary>
	/// Player ids and chips captured on join and start events. The join handler clears only the id
	/// list, while the start handlers clear both inside their per-player loop.
	/// </summary>
	private List<int> playersIdTempList = new List<int>();

	private List<long> playersCoinTempList = new List<long>();

	/// <summary>
	/// Current sit-and-go round. It is read from the SNG start, restart, action and reconnect
	/// events, shown by SetRoundText and sent with SNG actions.
	/// </summary>
	public int roundSNG = 1;

	/// <summary>
	/// Start grabs the shared SocketManager and the two sibling components before calling Init.
	/// Init needs socketManager to subscribe events and pokerUI for the sit-and-go path, so this
	/// order must stay.
	/// </summary>
	private void Start()
	{
		instance = this;

        isFinishSNG = false;
        isSNGGameStarted = false;

        counterPlayer = 0;

        socketManager = SocketManager.instance;

        randomExtraTime = Random.Range(0.5f, 2f);

		// Keeps the socket and timers running while the app is in the background. OnDestroy turns
		// this back off.
		Application.runInBackground = true;
        pokerUI = gameObject.GetComponent<PokerSystem>();
        pokerGameplay = gameObject.GetComponent<PokerGamePlaySystem>();

        // Starts the silence watchdog for the whole life of this component.
        StartCoroutine(checkConnectSocketTimeOut());

        Init();
    }

    /// <summary>
    /// Subscribes the handler for each server event, then starts the join flow for the selected
    /// game type. For regular tables it calls JoinAGame and arms a five-second join timeout. For
    /// sit-and-go it hides the loading icon and calls JoinGameSitNGo. The tournament type
    /// subscribes the events but sends nothing.
    /// </summary>
    public void Init()
    {
        if (socketManager != null)
        {
            socketManager.RegisterEvent("join poker game success", JoinGameSuccess);
            socketManager.RegisterEvent("join poker game fail", JoinGameFail);

            socketManager.RegisterEvent("poker seat success", SeatSuccess);
            socketManager.RegisterEvent("poker seat fail", SeatFail);

            socketManager.RegisterEvent("start poker game success", StartGameSuccess);
            socketManager.RegisterEvent("start poker game fail", StartGameFail);

            socketManager.RegisterEvent("poker action success", ActionSuccess);
            socketManager.RegisterEvent("poker action fail", ActionFail);

            socketManager.RegisterEvent("poker standup success", StandUpSuccess);
            socketManager.RegisterEvent("poker standup fail", StandUpFail);

            socketManager.RegisterEvent("poker restart success", RestartGameSuccess);
            socketManager.RegisterEvent("poker restart fail", RestartGameFail);

            socketManager.RegisterEvent("poker send emoticon success", EmoticonSuccess);

            // The socket's own open and close events: reopening triggers a join if none is active,
            // and closing marks the game as not joined.
            socketManager.RegisterEvent("open", SocketConnected);
            socketManager.RegisterEvent("close", SocketDisconnected);

            socketManager.RegisterEvent("poker tip success", TipSuccess);
            socketManager.RegisterEvent("poker tip fail", TipFail);

            socketManager.RegisterEvent("kicked", KickToLobby);

            socketManager.RegisterEvent("update community card", updateComCard);
            socketManager.RegisterEvent("show winner", showWinnerNew);
            socketManager.RegisterEvent("disable next player", disableNextPlayer);

            socketManager.RegisterEvent("reconnect poker game success", ReconnectPokerGame);
            socketManager.RegisterEvent("reconnect poker game expired", ReconnectExpired);
            socketManager.RegisterEvent("poker back to lobby", PokerBackToLobby);

            socketManager.RegisterEvent("join poker game sng success", JoinGameSitNGoSuccess);
            socketManager.RegisterEvent("exit table sng success", ExitTableSng);
            socketManager.RegisterEvent("start game sng success", StartGameSNGSuccess);
            socketManager.RegisterEvent("restart game sng success", RestartGameSNGSuccess);
            socketManager.RegisterEvent("poker action sng success", actionSNGSuccess);
            socketManager.RegisterEvent("update community card sng", updateComCardSNG);
            socketManager.RegisterEvent("show winner sng", ShowWinnerSNG);
            socketManager.RegisterEvent("remove player sng", RemovePlayerSNG);
            socketManager.RegisterEvent("reconnect poker game sng", ReconnectPokerGameSNG);
            socketManager.RegisterEvent("reconnect poker game expired sng", ReconnectPokerGameExpiredSNG);

            socketManager.RegisterEvent("finish sng success", FinishSNG);

            if (StaticData.gameType == EnumData.PokerType.regular)
            {
                JoinAGame();
                StartCoroutine(JoinGameTimeOut());
            }
            else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
            {
                pokerUI.loadingTableIcon.SetActive(false);
                JoinGameSitNGo();
            }
            else if (StaticData.gameType == EnumData.PokerType.tournament)
            {
            }
        }
    }

	/// <summary>
	/// Mirrors Init. Each event subscribed there is removed here before the socket is closed, so
	/// handlers on a destroyed component cannot fire. The announcement that join and reconnect
	/// stopped is started again.
	/// </summary>
	private void OnDestroy()
	{
		instance = null;
		if (socketManager != null)
		{
			socketManager.UnregisterEvent("join poker game success", JoinGameSuccess);
			socketManager.UnregisterEvent("join poker game fail", JoinGameFail);

			socketManager.UnregisterEvent("poker seat success", SeatSuccess);
			socketManager.UnregisterEvent("poker seat fail", SeatFail);

			socketManager.UnregisterEvent("start poker game success", StartGameSuccess);
			socketManager.UnregisterEvent("start poker game fail", StartGameFail);

			socketManager.UnregisterEvent("poker action success", ActionSuccess);
			socketManager.UnregisterEvent("poker action fail", ActionFail);

			socketManager.UnregisterEvent("poker standup success", StandUpSuccess);
			socketManager.UnregisterEvent("poker standup fail", StandUpFail);

			socketManager.UnregisterEvent("poker restart success", RestartGameSuccess);
			socketManager.UnregisterEvent("poker restart fail", RestartGameFail);

			socketManager.UnregisterEvent("poker send emoticon success", EmoticonSuccess);

			socketManager.UnregisterEvent("open", SocketConnected);
			socketManager.UnregisterEvent("close", SocketDisconnected);

			socketManager.UnregisterEvent("poker tip success", TipSuccess);
			socketManager.UnregisterEvent("poker tip fail", TipFail);

			socketManager.UnregisterEvent("kicked", KickToLobby);

            socketManager.UnregisterEvent("update community card", updateComCard);
            socketManager.UnregisterEvent("show winner", showWinnerNew);
            socketManager.UnregisterEvent("disable next player", disableNextPlayer);

            socketManager.UnregisterEvent("reconnect poker game success", ReconnectPokerGame);
            socketManager.UnregisterEvent("reconnect poker game expired", ReconnectExpired);
            socketManager.UnregisterEvent("poker back to lobby", PokerBackToLobby);

            socketManager.UnregisterEvent("join poker game sng success", JoinGameSitNGoSuccess);
			socketManager.UnregisterEvent("exit table sng success", ExitTableSng);
			socketManager.UnregisterEvent("start game sng success", StartGameSNGSuccess);
			socketManager.UnregisterEvent("restart game sng success", RestartGameSNGSuccess);
			socketManager.UnregisterEvent("poker action sng success", actionSNGSuccess);
			socketManager.UnregisterEvent("update community card sng", updateComCardSNG);
			socketManager.UnregisterEvent("show winner sng", ShowWinnerSNG);
			socketManager.UnregisterEvent("remove player sng", RemovePlayerSNG);
			socketManager.UnregisterEvent("reconnect poker game sng", ReconnectPokerGameSNG);
			socketManager.UnregisterEvent("reconnect poker game expired sng", ReconnectPokerGameExpiredSNG);
            socketManager.UnregisterEvent("finish sng success", FinishSNG);

            socketManager.Close ();
		}
		Application.runInBackground = false;

		GlobalSystem.instance.StartAnnounce ();
	}

    /// <summary>
    /// Seconds since the last server event, as counted by checkConnectSocketTimeOut. Most incoming
    /// handlers and the join calls reset it to zero.
    /// </summary>
    private int counterTimeOut = 0;

    /// <summary>
    /// Watchdog loop that ticks once a second and caps the counter at 50. The popup fires only on
    /// the tick where the counter reaches exactly 23, so it shows at most once per silent stretch.
    /// For example, with no event for 23 seconds the counter goes 1, 2 … 23 and the popup appears;
    /// it then climbs to 50 and stays there until a handler resets it.
    /// </summary>
    private IEnumerator checkConnectSocketTimeOut()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if(counterTimeOut < 50)
                counterTimeOut++;

            if (counterTimeOut == 23)
            {
                if (StaticData.gameType == EnumData.PokerType.regular)
                {
                    // Only warns when the last parsed table held more than two seated players.
                    if(counterPlayer > 2)
                        GlobalSystem.instance.SetPopupSingleBtn("Whoops", "You have been disconnected, back to lobby", backToLobby);
                }
                else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
                {
                    if (!isFinishSNG && isSNGGameStarted)
                        GlobalSystem.instance.SetPopupSingleBtn("Whoops", "You have been disconnected, back to lobby", backToLobby);
                }
            }
        }
    }
	
	/// <summary>
	/// Shows the expiry popup, which leads back to the lobby, only when the expired session belongs
	/// to the local player.
	/// </summary>
	private void ReconnectPokerGameExpiredSNG(SocketIOEvent e)
	{
		Debug.Log("RECONNECT POKER GAME EXPIRED SNG: " + e.data.ToString());

        counterTimeOut = 0;

        string dataString = e.data.ToString();
		
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		
		int playerId = APIUtility.GetInt(data, "playerId");
		
		if(playerId == StaticData.playerId)
		{
            pokerUI.SetPopupSingleBtn("global_title_whoops", "poker_game_expired", "btn_ok", backToLobby);
        }
	}

    /// <summary>
    /// Rebuilds a sit-and-go table after a reconnect: round, currency sprite, game id, token,
    /// community cards, seats, hole cards and pot. If the local player is in the list and not yet
    /// marked seated, it also restores their chips, the non-folded set and their hole cards. It
    /// then shows the action menu with the server's choices when it is their turn, and the auto
    /// menu otherwise. Last, it syncs fold and all-in flags from each player's status.
    /// </summary>
    private void ReconnectPokerGameSNG(SocketIOEvent e)
    {
        Debug.Log("RECONNECT POKER GAME SNG: " + e.data.ToString());

        counterTimeOut = 0;

        isSNGGameStarted = true;

        string dataString = e.data.ToString();
        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
        isGameJoined = true;
        setIsStartOfGame(true);
        PokerSystem.pokerInstance.isPressSitHere = false;
        long playerChips = default(long);
        int playerID = StaticData.playerId;
        currentPlayer = APIUtility.GetInt(data, "currentPlayer");

        // Coin type 1, 2 and 3 map to silver, gold and diamond. Any other value leaves the new
        // table data's currency at its default.
        int coinType = APIUtility.GetInt(data, "coinTypeId");
        roundSNG = APIUtility.GetInt(data, "round");

        gameIdTemp = APIUtility.GetInt(data, "SNGId");

        SetRoundText(roundSNG);

        string playerCard1 = string.Empty;
        string playerCard2 = string.Empty;

        // A fresh GameTableData replaces the selected table, so older table settings such as zone
        // or blinds are not kept.
        StaticData.selectedTableData = new GameTableData();
        switch (coinType)
        {
            case 1:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
                break;
            case 2:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.gold;
                break;
            case 3:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.diamond;
                break;
        }

        pokerUI.SetTableChipSprite();
        SaveGameId(data);
        GetToken(data);

        // nextPlayer choices: raise is a two-item list of minimum then maximum. The direct casts
        // assume both parsed as whole numbers.
        Dictionary<string, object> playerChoices = data["playerChoices"] as Dictionary<string, object>;
        long check = APIUtility.GetLong(playerChoices, "check");
        long call = APIUtility.GetLong(playerChoices, "call");
        List<object> raiseData = playerChoices["raise"] as List<object>;
        long minRaise = (long)raiseData[0];
        long maxRaise = (long)raiseData[1];
        long fold = APIUtility.GetLong(playerChoices, "fold");
        long all_in = APIUtility.GetLong(playerChoices, "all_in");

        // The payload always holds five slots and "-1" marks an undealt card. For example,
        // ["12","40","7","-1","-1"] gives three visible cards.
        List<object> comCard = data["comCard"] as List<object>;
        List<string> comCardList = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            if (comCard[i].ToString() != "-1")
                comCardList.Add(comCard[i].ToString());
        }
        pokerGameplay.ShowCommunityCard(comCardList);
        
        pokerUI.txtGameID.text = gameId.ToString();
        // Seats are filled once here and again further down, after seatPosition may have been set
        // from the local player.
        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
        pokerGameplay.FillActivePlayers(playingPlayerDataList);
        pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
        List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            PokerPlayerCard tempData = new PokerPlayerCard();
            tempData.playerId = playingPlayerDataList[i].playerID;
            tempData.holeCard.Add(playingPlayerDataList[i].card1);
            tempData.holeCard.Add(playingPlayerDataList[i].card2);
            playerCardList.Add(tempData);
        }
        pokerGameplay.SetHoleCardDisplay(playerCardList);
        int pendingChips = 0;
        long pot = GetPot(data);
        pokerGameplay.UpdatePotValue(pot);
        Debug.Log("SEHABIS UPDATE POT");
        RegisterSession();
        isGoingToExit = false;

        // A non-zero currentPlayer starts that player's turn timer.
        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }
        GlobalSystem.instance.StopAnnounce();

        pokerGameplay.isPlaying = true;
        pokerUI.txtGameID.text = gameId.ToString();

        PokerPlayerData localPlayer = null;

        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            if (StaticData.playerId == playingPlayerDataList[i].playerID)
            {
                localPlayer = playingPlayerDataList[i];
                playerChips = playingPlayerDataList[i].playerChips;
                playerCard1 = localPlayer.card1;
                playerCard2 = localPlayer.card2;
            }
        }

        pokerGameplay.SetPlayerCardData(playerCardList);

        if (!pokerGameplay.isSit)
        {
            if (localPlayer != null)
            {
                if (!pokerGameplay.isSit)
                {
                    seatPosition = localPlayer.seatPosition;
                    pokerGameplay.isSit = true;
                    pokerGameplay.SetPlayerChip(playerChips);

                    PokerGamePlaySystem.instance.clearNonFoldedPlayers();
                    for (int x = 0; x < playingPlayerDataList.Count; x++)
                    {
                        // Players whose status is neither fold nor empty count as still in the
                        // hand.
                        if (playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.fold && playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.empty)
                        {
                            PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayerDataList[x]);
                        }
                    }

                    pokerUI.SetAllPlayerCardHide();
                    pokerUI.SetGlobalChipAnimation();

                    // Only the player on turn gets the server's check, call, raise and all-in
                    // values loaded into the menu. They are also cached here so SendAction uses
                    // the same numbers.
                    if (currentPlayer == StaticData.playerId)
                    {
                        pokerGameplay.setCheckValueTemp(check);
                        pokerGameplay.setCallValueTemp(call);
                        pokerGameplay.setMinRaiseValueTemp(minRaise);
                        pokerGameplay.setMaxRaiseValueTemp(maxRaise);
                        pokerGameplay.setFoldValueTemp(fold);
                        pokerGameplay.setAllInValueTemp(all_in);

                        callValueTemp = pokerGameplay.getCallValueTemp();
                        allInValueTemp = pokerGameplay.getAllInValueTemp();

                        raiseMinTemp = pokerGameplay.getMinRaiseValueTemp();
                        raiseMaxTemp = pokerGameplay.getMaxRaiseValueTemp();

                        pokerGameplay.RefreshPlayerMenuUI();
                    }
                    else
                    {
                        // Off-turn players see the auto-action menu unless the hand is already at
                        // showdown.
                        if (!pokerGameplay.getIsShowDown())
                        {
                            pokerUI.SetMenuAuto(true);
                        }
                        else
                        {
                            pokerUI.HideActionMenu();
                        }
                    }

                    // With no one on turn, the menu is hidden even if the branches above showed
                    // it.
                    if (currentPlayer == 0)
                    {
                        pokerUI.HideActionMenu();
                    }

                    //display player's hole cards
                    PokerGamePlaySystem.instance.SetPlayerHoleCard(playerCard1, playerCard2);

                    pokerUI.SetUIStandUpCondition(false);
                    pokerUI.SetPlayerMenuInit(localPlayer);
                }
            }
        }

        // Second seat fill uses the seatPosition that may have just been taken from the local
        // player.
        pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
        if (playingPlayerDataList.Count >= 2)
        {
            // playerCardList already holds one entry per player from earlier; it is emptied so
            // the list passed on here holds each player once.
            playerCardList.Clear();
            for (int i = 0; i < playingPlayerDataList.Count; i++)
            {
                PokerPlayerCard tempData = new PokerPlayerCard();
                tempData.playerId = playingPlayerDataList[i].playerID;
                tempData.holeCard.Add(playingPlayerDataList[i].card1);
                tempData.holeCard.Add(playingPlayerDataList[i].card2);
                playerCardList.Add(tempData);
            }
            pokerGameplay.SetHoleCardDisplay(playerCardList);
        }

        // statusPlayer was set as a side effect of GetPlayingPlayerData above.
        if (statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.SetPlayerStatusFold(false);
        }
        else
        {
            pokerUI.SetPlayerStatusFold(true);
        }

        // Pushes every player's status to their seat. For the local player it also turns on the
        // fold or all-in flag and hides the action menu, because neither state can act again.
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            pokerUI.SetOtherPlayerStatus(pokerGameplay.GetPlayerSeatIndex(playingPlayerDataList[i].playerID), playingPlayerDataList[i].status, playingPlayerDataList[i].playerID);

            if (playingPlayerDataList[i].playerID == StaticData.playerId)
            {
                if (playingPlayerDataList[i].isFold == 1)
                {
                    pokerGameplay.isFold = true;
                    pokerUI.HideActionMenu();
                }

                if (playingPlayerDataList[i].status == EnumData.PokerPlayerActionType.all_in)
                {
                    pokerGameplay.isAllIn = true;
                    pokerUI.HideActionMenu();
                }
            }
        }
    }

	/// <summary>
	/// Server-initiated return: shows a disconnect popup whose button loads the lobby.
	/// </summary>
	private void PokerBackToLobby(SocketIOEvent e)
	{
		Debug.Log("BACK TO LOBBY: " + e.data.ToString());
        pokerUI.SetPopupSingleBtn("global_title_whoops", "poker_game_disconnect", "btn_ok", backToLobby);
    }

	/// <summary>
	/// Same handling as the sit-and-go expiry: only the local player's expiry shows the popup.
	/// </summary>
	private void ReconnectExpired(SocketIOEvent e)
	{
		Debug.Log("RECONNECT EXPIRED: " + e.data.ToString());

        counterTimeOut = 0;

        string dataString = e.data.ToString();
		
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		
		int playerId = APIUtility.GetInt(data, "playerId");
		
		if(playerId == StaticData.playerId)
		{
            pokerUI.SetPopupSingleBtn("global_title_whoops", "poker_game_expired", "btn_ok", backToLobby);
        }
	}

	/// <summary>
	/// Refreshes the coin balance before loading the lobby scene.
	/// </summary>
	private void backToLobby()
	{
		GlobalSystem.instance.refreshPlayerCoin();
        SceneUtility.ChangeScene ("Lobby");
    }

    /// <summary>
    /// Regular-table counterpart of ReconnectPokerGameSNG. It also shows the jackpot and forces
    /// channel 1 on the new table data. A finished game stops at a popup before any id or token is
    /// saved. A reconnect can also re-request a pending seat and mark the game state as 1 when two
    /// or more players are present and the status is not active.
    /// </summary>
    private void ReconnectPokerGame(SocketIOEvent e)
	{
		Debug.Log("RECONNECT POKER GAME: " + e.data.ToString());

        counterTimeOut = 0;
	    isGameJoined = true;
	    isLogginIn = false;
		setIsStartOfGame(true);
		PokerSystem.pokerInstance.isPressSitHere = false;
		string dataString = e.data.ToString();
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		long playerChips = 0;
		int playerID = StaticData.playerId;
		currentPlayer = APIUtility.GetInt(data, "currentPlayer");

        int coinType = APIUtility.GetInt(data, "coinTypeId");
		long jackpot = APIUtility.GetLong(data, "jackpotValue");

		string playerCard1 = string.Empty;
		string playerCard2 = string.Empty;

        StaticData.selectedTableData = new GameTableData();
		switch (coinType)
		{
		case 1:
			StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
			break;
		case 2:
			StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.gold;
			break;
		case 3:
			StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.diamond;
			break;
		}

        pokerUI.SetTableChipSprite();
		pokerUI.SetTableJackpotInfo (jackpot);
        StaticData.selectedTableData.channelID = 1;

        // Status comes in as an integer and is cast straight to the enum.
        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");

		// A finished table shows the expiry popup and returns before the game id, token or seats
		// are touched.
		if(gameStatus == EnumData.PokerGameStatusType.finish)
		{
			if(playerID == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
			{
				isPopupRematchmakingIsOn = true;
				string msgDisconnect = APIUtility.GetString (data, "message");
				pokerUI.SetPopupSingleBtn("","This table session has expired, please try again." + msgDisconnect, "", ExitTableWhenFailSocket);
                pokerUI.SetPopupSingleBtn("", "poker_table_session_expired", "", ExitTableWhenFailSocket);
            }

			return;
		}

		// The game id is only replaced when the payload holds a positive one.
		SaveGameId(data);
		GetToken(data);
		
		Dictionary<string, object> playerChoices = data["playerChoices"] as Dictionary<string, object>;
		long check = APIUtility.GetLong(playerChoices, "check");
		long call = APIUtility.GetLong(playerChoices, "call");
		List<object> raiseData = playerChoices["raise"] as List<object>;
		long minRaise = (long)raiseData[0];
		long maxRaise = (long)raiseData[1];
		long fold = APIUtility.GetLong(playerChoices, "fold");
		long all_in = APIUtility.GetLong(playerChoices,"all_in");
		
		List<object> comCard = data["comCard"] as List<object>;
		List<string> comCardList = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			if(comCard[i].ToString() != "-1")
				comCardList.Add(comCard[i].ToString());
		}
		pokerGameplay.ShowCommunityCard(comCardList);

		pokerUI.txtGameID.text = gameId.ToString ();
		List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
		pokerGameplay.FillActivePlayers(playingPlayerDataList);
		pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
		List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
            PokerPlayerCard tempData = new PokerPlayerCard();
			tempData.playerId = playingPlayerDataList[i].playerID;
            tempData.holeCard.Add(playingPlayerDataList[i].card1);
            tempData.holeCard.Add(playingPlayerDataList[i].card2);
			playerCardList.Add (tempData);
		}
		pokerGameplay.SetPlayerCardData(playerCardList);
		pokerGameplay.SetHoleCardDisplay(playerCardList);
		int pendingChips = 0;
		long pot = GetPot(data);
		pokerGameplay.UpdatePotValue(pot);
		RegisterSession();
		isGoingToExit = false;

		// Re-requests the seat a restart left pending. RequestASeat is skipped by its own guard if
		// a seat request is still marked in progress, and isPressSitHere is cleared at the top of
		// this handler.
		if(isRestartAndSeat)
		{
			isRestartAndSeat = false;
			RequestASeat(temporarySeatPosition);
		}

		if(currentPlayer != 0)
		{
			PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
		}
		GlobalSystem.instance.StopAnnounce();

		// Sends the analytics event only on mobile platforms.
		if(Application.isMobilePlatform)
		{
			Dictionary<string, string> eventValues = new Dictionary<string, string>();
			
			eventValues.Add("af_success", "1");
			AppsFlyer.trackRichEvent ("af_DAU", eventValues);
		}

		pokerGameplay.isPlaying = true;
		pokerUI.txtGameID.text = gameId.ToString ();
		
		PokerPlayerData localPlayer = null;

		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
			if(StaticData.playerId == playingPlayerDataList[i].playerID)
			{
				localPlayer = playingPlayerDataList[i];
				playerChips = playingPlayerDataList[i].playerChips;
				playerCard1 = localPlayer.card1;
				playerCard2 = localPlayer.card2;
			}
		}
		
		if(!pokerGameplay.isSit)
		{
			if(localPlayer != null)
			{
				if(!pokerGameplay.isSit)
				{
					if(gameStatus == EnumData.PokerGameStatusType.finish)
					{
						if(playerID == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
						{
							isPopupRematchmakingIsOn = true;
							pokerUI.SetPopupSingleBtn("","poker_seat_failed", "", ExitTableAndRejoinGame);
						}
						
						return;
					}
					
					seatPosition = localPlayer.seatPosition;
					pokerGameplay.isSit = true;
					pokerGameplay.SetPlayerChip(playerChips);
					
					PokerGamePlaySystem.instance.clearNonFoldedPlayers();
					for (int x = 0; x < playingPlayerDataList.Count; x++)
					{
						if(playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.fold && playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.empty)
						{
							PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayerDataList[x]);
						}
					}
					
					pokerUI.SetAllPlayerCardHide();
					pokerUI.SetGlobalChipAnimation ();
					
					if(currentPlayer == StaticData.playerId)
					{
						pokerGameplay.setCheckValueTemp(check);
						pokerGameplay.setCallValueTemp(call);
						pokerGameplay.setMinRaiseValueTemp(minRaise);
						pokerGameplay.setMaxRaiseValueTemp(maxRaise);
						pokerGameplay.setFoldValueTemp(fold);
						pokerGameplay.setAllInValueTemp(all_in);

                        callValueTemp = pokerGameplay.getCallValueTemp();
                        allInValueTemp = pokerGameplay.getAllInValueTemp();

						raiseMinTemp = pokerGameplay.getMinRaiseValueTemp();
						raiseMaxTemp = pokerGameplay.getMaxRaiseValueTemp();

						pokerGameplay.RefreshPlayerMenuUI();
					}
					else
					{
						if(!pokerGameplay.getIsShowDown())
						{
							pokerUI.SetMenuAuto(true);
						}
						else
						{
							pokerUI.HideActionMenu();
						}
					}
					
					if(currentPlayer == 0)
					{
						pokerUI.HideActionMenu();
					}
					
					//display player's hole cards
					PokerGamePlaySystem.instance.SetPlayerHoleCard(playerCard1, playerCard2);
					
					pokerUI.SetUIStandUpCondition(false);
					pokerUI.SetPlayerMenuInit(localPlayer);
				}
			}

			// Runs only when the local player was not already seated. Two or more players on a
			// table that is not active puts the next start request in state 1.
			if(playingPlayerDataList.Count >= 2 && gameStatus != EnumData.PokerGameStatusType.active)
			{
				SetGameState(1);
			}
		}
		
		pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
		if(playingPlayerDataList.Count >= 2)
		{
			playerCardList.Clear();
			for (int i = 0; i < playingPlayerDataList.Count; i++)
			{
				PokerPlayerCard tempData = new PokerPlayerCard();
				tempData.playerId = playingPlayerDataList[i].playerID;
				tempData.holeCard.Add(playingPlayerDataList[i].card1);
                tempData.holeCard.Add(playingPlayerDataList[i].card2);
				playerCardList.Add(tempData);
			}
			pokerGameplay.SetHoleCardDisplay(playerCardList);
		}

		if (statusPlayer != EnumData.PokerPlayerActionType.fold)
		{
			pokerUI.SetPlayerStatusFold(false);
		} else
		{
			pokerUI.SetPlayerStatusFold(true);
		}
		
		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
			pokerUI.SetOtherPlayerStatus(pokerGameplay.GetPlayerSeatIndex(playingPlayerDataList[i].playerID), playingPlayerDataList[i].status, playingPlayerDataList[i].playerID);
			
			if(playingPlayerDataList[i].playerID == StaticData.playerId)
			{
				if (playingPlayerDataList[i].isFold == 1) {
					pokerGameplay.isFold = true;
					pokerUI.HideActionMenu();
				}
				if(playingPlayerDataList[i].status == EnumData.PokerPlayerActionType.all_in)
				{
					pokerGameplay.isAllIn = true;
					pokerUI.HideActionMenu();
				}
			}
		}
	}

	/// <summary>
	/// Ends the turn display for every player: timers stop, glows and the action menu go away, and
	/// the table announcement is shown empty.
	/// </summary>
	private void disableNextPlayer(SocketIOEvent e)
	{
		Debug.Log("disable next player: " + e.data.ToString());
		pokerGameplay.StopAllTimer();
		pokerUI.turnAllProfileGlowOff();
		pokerUI.HideActionMenu();
		pokerUI.SetTableAnnouncement (true, string.Empty);
	}

	/// <summary>
	/// Regular-table showdown. It freezes the table and pings "check online", then rebuilds the
	/// non-folded set from isFold. For each entry in winner_detail it sets the winner's chips,
	/// takes their pot share off their bet display and schedules the winner and jackpot animations.
	/// The pot shown is the sum of the winners' shares; for example, two winners with pot 300 each
	/// display 600. Further action events are ignored until isAcceptAction is turned on again.
	/// </summary>
	private void showWinnerNew(SocketIOEvent e)
	{
        pokerGameplay.StopAllTimer();
		pokerGameplay.setIsShowDown(true);
		pokerUI.SetTableAnnouncement (true, string.Empty);
        pokerUI.HideActionMenu();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["isDisconnect"] = "0";
        data["playerId"] = "" + StaticData.playerId;
        // The payload gets the game id, session and player id added by SendDataViaSocket.
        SendDataViaSocket("check online", data);

        counterTimeOut = 0;
		
		Debug.Log("Show Winner New: " + e.data.ToString());
        string dataString = e.data.ToString();
        Dictionary<string, object> showdownData = Json.Deserialize(dataString) as Dictionary<string, object>;

        long pot = 0;

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(showdownData);

        //fill total fold player and non-fold player
        pokerGameplay.clearNonFoldedPlayers();
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            // Here a player counts as not folded only when isFold is 0. The reconnect handlers use
            // the status field instead.
            if (playingPlayerDataList[i].isFold == 0)
            {
                pokerGameplay.addNonFoldedPlayers(playingPlayerDataList[i]);
                
            }
        }
        Debug.Log("NON FOLDED PLAYERS: " + pokerGameplay.getCountNonFoldedPlayers());

        pokerGameplay.StopAllTimer();

        pokerUI.txtGameID.text = gameId.ToString();
		PokerSystem.pokerInstance.isPressSitHere = false;
		isAcceptAction = false;
		List<int> winnerIdList = new List<int>();
		List<object> winnerDetail = showdownData["winner_detail"] as List<object>;
		for (int i = 0; i < winnerDetail.Count; i++)
		{
			
            Dictionary<string, object> winnerData = winnerDetail[i] as Dictionary<string, object>;
            if (winnerData != null)
			{
				long playerChip = APIUtility.GetLong(winnerData, "gameCoin");
                long playerPot = APIUtility.GetLong(winnerData, "pot");
                
				int playerId = APIUtility.GetInt(winnerData, "id");
				string hand = APIUtility.GetString(winnerData, "hand");
				int isJackpot = APIUtility.GetInt(winnerData, "isJackpotWinner");
				
				pot += playerPot;
                int winFlag = APIUtility.GetInt(winnerData, "winFlag");

                long jackpotTotal = APIUtility.GetLong(winnerData, "jackpotTotal");
				
				winnerIdList.Add(playerId);
				pokerGameplay.UpdatePlayerChip(playerId, playerChip);
                pokerGameplay.UpdatePlayerChipAndBet(playerId, -playerPot);
                Debug.Log("winner: " + playerId);

                StartCoroutine(UpdateWinnerDelay(playerId, hand, winFlag, playerPot));

                // Jackpot animation runs 3.5 seconds after its history entry, on top of the
                // one-second winner animation.
                if (isJackpot == 1)
					StartCoroutine(UpdateJackpotWinnerDelay(playerId, jackpotTotal, hand, playerChip));
			}
		}
		
		PokerGamePlaySystem.instance.UpdatePotValue(pot);

		// Cards are only flipped when at least two players are still in; a hand won by everyone
		// else folding keeps them hidden.
		if(pokerGameplay.getCountNonFoldedPlayers() > 1)
		{
			pokerGameplay.FlipAllPlayerCard();
		}
		
		pokerGameplay.HighlightWinnerCard(winnerIdList);

	}

	/// <summary>
	/// New community cards: draws the cards from "communityCard" and hides the bet chips. It also
	/// hides the action menu when the cached choices are all -1.
	/// </summary>
	private void updateComCard(SocketIOEvent e)
	{

		Debug.Log("update community card: " + e.data.ToString());
        counterTimeOut = 0;
		string dataString = e.data.ToString();

		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		List<string> comCardList = GetCommunityCard(data);
		long gamePot = APIUtility.GetLong(data, "gamePot");
		pokerGameplay.ShowCommunityCard(comCardList);
		pokerUI.SetPlayerBetHide();
		if(callValueTemp == -1 && allInValueTemp == -1 && raiseMinTemp == -1 && raiseMaxTemp == -1)
		{
			pokerUI.HideActionMenu();
		}
        Debug.Log("COUNT PLAYERS ID TEMP LIST: " + playersIdTempList.Count);

        pokerGameplay.HideAllPlayersBet();

    }

    /// <summary>
    /// Turns "gameDetail" into one PokerPlayerData per seated player. It skips entries with
    /// seatPosition 0 or below, keeps only the first entry for a repeated player id and sorts the
    /// result by seat, ascending. As side effects it updates statusPlayer for the local player and
    /// counterPlayer to the number kept. A non-empty "card" list must hold at least two items; an
    /// empty one gives two empty card strings.
    /// </summary>
    private List<PokerPlayerData> GetPlayingPlayerData(Dictionary<string, object> gameData)
    {
        List<object> gameDetailData = gameData["gameDetail"] as List<object>;
        List<PokerPlayerData> playingPlayerData = new List<PokerPlayerData>();

        for (int i = 0; i < gameDetailData.Count; i++)
        {
            Dictionary<string, object> playerData = gameDetailData[i] as Dictionary<string, object>;

            //check seatposition
            int seatPosition = APIUtility.GetInt (playerData, "seatPosition");

			if(seatPosition > 0)
			{
	            PokerPlayerData tempPlayerData = new PokerPlayerData();
	            tempPlayerData.playerName = APIUtility.GetString(playerData, "playerName");
	            tempPlayerData.playerID = APIUtility.GetInt(playerData, "playerId");
	            tempPlayerData.seatPosition = seatPosition;
	            tempPlayerData.playerChips = APIUtility.GetLong(playerData, "gameCoin"); 
	
				tempPlayerData.playerURLProfilePicture = APIUtility.GetString(playerData, "avatar");
	            tempPlayerData.profileHighestWin = APIUtility.GetLong(playerData, "highest_win");
	            tempPlayerData.profileTotalGames = APIUtility.GetInt(playerData, "total_play");
	            tempPlayerData.profileWinRatio = APIUtility.GetFloat(playerData, "win_ratio");
	            tempPlayerData.profileBestCard = APIUtility.GetString(playerData, "best_card");
	            tempPlayerData.currentBet = APIUtility.GetLong(playerData, "gameRaiseTemp");
				
	            tempPlayerData.seatPosition = seatPosition;
	            // The "isPlaying" integer is cast to the action-type enum and serves as the
	            // player's status.
	            tempPlayerData.status = (EnumData.PokerPlayerActionType)APIUtility.GetInt(playerData, "isPlaying");
	            
	            tempPlayerData.playerURLIconBadge = APIUtility.GetString(playerData, "titlePath");
	            tempPlayerData.isFold = APIUtility.GetInt(playerData, "isFold");

	            if (StaticData.playerId == tempPlayerData.playerID)
	            {
	                statusPlayer = tempPlayerData.status;
	            }

				tempPlayerData.titleName = APIUtility.GetString(playerData, "titleName");

				tempPlayerData.achievementId = APIUtility.GetInt(playerData, "achievement_id");

				List<object> playerCardData = playerData["card"] as List<object>;

	            if (playerCardData.Count > 0)
	            {
	                tempPlayerData.card1 = playerCardData[0].ToString();
	                tempPlayerData.card2 = playerCardData[1].ToString();
	            }
	            else
	            {
	                tempPlayerData.card1 = string.Empty;
	                tempPlayerData.card2 = string.Empty;
	            }
	
	            if (playingPlayerData.Find(x => x.playerID == tempPlayerData.playerID) == null)
	            {
	                playingPlayerData.Add(tempPlayerData);
	            }
			}
        }

		// Sorting by subtraction is safe here because seat positions are small positive integers.
		playingPlayerData.Sort((x,y) => x.seatPosition - y.seatPosition);

        counterPlayer = playingPlayerData.Count;

        return playingPlayerData;
    }

	/// <summary>
	/// Copies "communityCard" as strings without filtering; unlike the five-slot "comCard" lists,
	/// no "-1" placeholders are removed.
	/// </summary>
	private List<string> GetCommunityCard(Dictionary<string, object> gameData)
	{
		List<object> cCardData = gameData["communityCard"] as List<object>;
		List<string> cardData = new List<string>();
		for (int b = 0; b <cCardData.Count; b++)
		{
			cardData.Add(cCardData[b].ToString());
		}
		
		return cardData;
	}
	
    /// <summary>
    /// Reads "gameId" for regular tables and "SNGId" for sit-and-go. Any other game type returns 0.
    /// </summary>
    private int GetGameId(Dictionary<string, object> data)
    {
        int id = 0;

        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            id = APIUtility.GetInt(data, "gameId");
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            id = APIUtility.GetInt(data, "SNGId");
        }
        
        Debug.Log("ID: " + id);
        return id;
    }

    #region GAME STATE
    /// <summary>
    /// Only stores the value; it is sent later by RequestStartGame and checked by UpdateGameState.
    /// </summary>
    public void SetGameState(int state)
	{
		gameState = state;
	}
	#endregion

    #region COMMON
    /// <summary>
    /// Save Game id, will valid if game id > 0
    /// </summary>
    /// <param name="data">Data.</param>
    private void SaveGameId(Dictionary<string, object> data)
    {
        // A missing or zero id leaves the previous gameId in place.
        int id = GetGameId(data);

        if (id > 0)
        {
            gameId = id.ToString();

            Debug.Log("GAME ID: " + gameId);
        }
    }

    /// <summary>
    /// Compares the payload's id, as text, with the stored gameId. When the key is absent and the
    /// game type adds none, the result is "0", which matches only while gameId is still "0".
    /// </summary>
    private bool isValidGameId(Dictionary<string, object> data)
    {
        if (GetGameId(data).ToString().Equals(gameId))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Always overwrites token, with whatever APIUtility.GetString returns when the key is missing.
    /// </summary>
    private void GetToken(Dictionary<string, object> data)
    {
        token = APIUtility.GetString(data, "token");
    }

    private long GetPot(Dictionary<string, object> gameData)
	{
		return APIUtility.GetLong(gameData, "pot");
	}


    /// <summary>
    /// Adds the game id under "gameId" for regular tables or "sngId" for sit-and-go, then sessionId
    /// and playerId. Any playerId the caller already put in the dictionary is replaced with the
    /// local player's id.
    /// </summary>
    private void AddBasicData(Dictionary<string, string> data)
    {
        Debug.Log("GAME ID: " + gameId);

        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            data["gameId"] = gameId; 
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            data["sngId"] = gameId;
        }

        data["sessionId"] = StaticData.apiSession;
        data["playerId"] = StaticData.playerId.ToString();
    }
	#endregion

	#region ADVANCE SOCKET FEATURE
	/// <summary>
	/// On each socket open, joins again unless a join is already active, which covers reconnects
	/// after a close.
	/// </summary>
	private void SocketConnected(SocketIOEvent e)
	{
		if (!isGameJoined)
		{
			JoinAGame();
		}
	}
	
	private void SocketDisconnected(SocketIOEvent e)
	{
		isGameJoined = false;
	}

	#endregion
	
	#region EVENT HANDLING
	//--------1. JOIN A GAME----------
	public void tryReconnect()
	{
		// Points the global connection at the reconnect URL, then sends the reconnect request one
		// second later.
		GlobalSystem.instance.ChangePort(StaticData.reconnectGameUrl);
		
		Invoke("sendDataReconnect", 1f);
	}
    
	public void sendDataReconnect()
	{
		// CancelInvoke with no name drops every pending Invoke on this component, including
		// CheckSocketConnection polling and scheduled starts or restarts.
		CancelInvoke();
        
		Debug.Log("DATA SENT");

		RegisterSession();

        Dictionary<string, string> data = new Dictionary<string, string>();
        // Type "2" is what this path sends. JoinAGame's reconnect branch sends "1".
        data["type"] = "2";
        SendDataViaSocket("reconnect poker game", data);
	}

	/// <summary>
	/// Single path for outgoing requests that need session data. It adds the basic keys and emits
	/// the dictionary as a JSON object.
	/// </summary>
	public void SendDataViaSocket(string eventName, Dictionary<string, string> data)
	{
		AddBasicData(data);
		socketManager.EmitEvent(eventName, new JSONObject(data));
	}
	
	/// <summary>
	/// Polled every half second after JoinAGame starts a connection. Once the socket is up and no
	/// login is in flight, it stops the polling and retries the join.
	/// </summary>
	private void CheckSocketConnection()
	{
		if (socketManager.IsConnected && !isLogginIn)
		{
			CancelInvoke("CheckSocketConnection");
			JoinAGame();
		}
	}
	
	/// <summary>
	/// Restarts the four-second timer each time a ping is noted while playing. If no call comes
	/// within four seconds, the disconnect flag is set. String-based stop and start are used so the
	/// running instance can be found by name.
	/// </summary>
	public void SetPingSession()
	{
		StopCoroutine ("NotReceivedPing");
		if(pokerGameplay.isPlaying)
			StartCoroutine ("NotReceivedPing");
	}
	
	/// <summary>
	/// Fires only if SetPingSession is not called again within four seconds.
	/// </summary>
	private IEnumerator NotReceivedPing()
	{
		yield return new WaitForSeconds(4f);
		GlobalSystem.instance.SetFlagDisconnect ();
		StopCoroutine ("NotReceivedPing");
	}
	
	//--1.1 JOIN A GAME FLOW METHODS--
	private void JoinAGame()
	{
        Debug.Log("JOIN A GAME");
        counterTimeOut = 0;

        if (!socketManager.IsConnected) //connect with socket
        {
            socketManager.Connect();
            Debug.Log("Connecting to socket");
            InvokeRepeating("CheckSocketConnection", 0.5f, 0.5f);
            return;
        }

        if (isGameJoined) // prevent if already joined
        {
            return;
        }

        //join game
        if (string.IsNullOrEmpty(StaticData.apiSession))
        {
            LoginToServer();
        }
        else if(isLogginIn)
        {
            // A join is already in flight; its success or fail handler clears isLogginIn.
            return;
        }
        else
        {
            isLogginIn = true;

            Dictionary<string, string> data = new Dictionary<string, string>();
            if (StaticData.reconnectIsExist == 0)
            {
                data["zoneId"] = StaticData.selectedTableData.zoneID.ToString();
                data["channel"] = StaticData.selectedTableData.channelID.ToString();
                SendDataViaSocket("join poker game", data);
            }
            else
            {
                data["type"] = "1";

                // The stored reconnect id becomes gameId before sending, so AddBasicData puts it
                // in the payload.
                gameId = "" + StaticData.reconnectGameId;

                Debug.Log("SEND DATA FOR RECONNECT");
                Debug.Log("TYPE: " + data["type"]);
                Debug.Log("GAME ID: " + gameId);
                SendDataViaSocket("reconnect poker game", data);
            }
        }
	}

	/// <summary>
	/// Five seconds after the join starts, if no join success has arrived, it frees the login flag
	/// and shows one popup whose button leaves the table.
	/// </summary>
	IEnumerator JoinGameTimeOut()
	{
		yield return new WaitForSeconds(5f);
		if(!isGameJoined)
		{
			isLogginIn = false;
			
			if(SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
			{
				isPopupRematchmakingIsOn = true;
				pokerUI.SetPopupSingleBtn("global_title_whoops", string.Empty, string.Empty, ExitTableWhenFailSocket);
			}
		}
	}
	//--------------------------

	//---------2. JOIN A GAME CALLBACK-----------
	void JoinGameSuccess(SocketIOEvent e)
	{
		Debug.Log("Success join a game " + e.data.ToString());
        counterTimeOut = 0;

        isGameJoined = true;
        isLogginIn = false;
		setIsStartOfGame(true);


		string dataString = e.data.ToString();
		
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        int playerID = APIUtility.GetInt(data, "playerId");

        currentPlayer = APIUtility.GetInt(data, "currentPlayer");

        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");

        if (gameStatus == EnumData.PokerGameStatusType.finish)
		{
			if(playerID == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
			{
				isPopupRematchmakingIsOn = true;
				string msgDisconnect = APIUtility.GetString (data, "message");
                pokerUI.SetPopupSingleBtn ("", "This table session has expired, please try again." + msgDisconnect, "", ExitTableWhenFailSocket);
                pokerUI.SetPopupSingleBtn("", "poker_table_session_expired", "", ExitTableWhenFailSocket);
            }
			
			return;
		}

        SaveGameId(data);
        GetToken(data);

        List<object> comCard = data["comCard"] as List<object>;
        List<string> comCardList = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            if (comCard[i].ToString() != "-1")
                comCardList.Add(comCard[i].ToString());
        }
        pokerGameplay.ShowCommunityCard(comCardList);

        pokerUI.txtGameID.text = gameId.ToString();

		// Falls back when the table data has no blinds: a small blind of 0 becomes 5, and a big
		// blind not above the small one becomes double it. For example, 0/0 becomes 5/10 and 20/10
		// becomes 20/40.
		int blindSmall = StaticData.selectedTableData.blind_Small;
		int blindBig = StaticData.selectedTableData.blind_Big;

		if(blindSmall == 0)
		{
			blindSmall = 5;
		}

		if(blindBig <= blindSmall)
		{
			blindBig = blindSmall * 2;
		}

        pokerGameplay.SetBlindValue(blindSmall, blindBig);

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
		pokerGameplay.FillActivePlayers(playingPlayerDataList);
		pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);

		// Only the id list is cleared here; playersCoinTempList keeps growing across joins.
		playersIdTempList.Clear();
		for(int i=0; i <playingPlayerDataList.Count; i++)
		{
            playersCoinTempList.Add(playingPlayerDataList[i].playerChips);

            playersIdTempList.Add(playingPlayerDataList[i].playerID);
		}

		List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
            PokerPlayerCard tempData = new PokerPlayerCard();
			tempData.playerId = playingPlayerDataList[i].playerID;
            tempData.holeCard.Add(playingPlayerDataList[i].card1);
            tempData.holeCard.Add(playingPlayerDataList[i].card2);
			playerCardList.Add (tempData);
		}
		pokerGameplay.SetHoleCardDisplay(playerCardList);

		int pendingChips = 0;

		long pot = GetPot(data);
		
		pokerGameplay.UpdatePotValue(pot);
		// Resets the manual menu to not folded, not all-in, with no pending chips, and turns off
		// the auto menu before any turn begins.
		pokerUI.SetMenuManual (false, //isFold
		                        false, //isAllIn
		                        0, //pendingChips
		                        true,
		                        false, //emote
		                        false);
		pokerUI.SetMenuAuto (false);
		
		RegisterSession();
		isGoingToExit = false;
		if(isRestartAndSeat)
		{
			isRestartAndSeat = false;
			RequestASeat(temporarySeatPosition);
		}

        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }

			
		GlobalSystem.instance.StopAnnounce();
		if(Application.isMobilePlatform)
		{
			Dictionary<string, string> eventValues = new Dictionary<string, string>();

			eventValues.Add("af_success", "1");
			AppsFlyer.trackRichEvent ("af_DAU", eventValues);
        }
	}
	
	/// <summary>
	/// Failed join. Status 2 hands the event to the socket manager's ban handling and stops. Status
	/// 9 logs the player out and shows the server message, then falls through to the generic popup
	/// like any other status. The generic popup, which exits the table, shows only for the local
	/// player and only once.
	/// </summary>
	void JoinGameFail(SocketIOEvent e)
	{
		Debug.Log("Fail to join a game " + e.data.ToString());
		isGameJoined = false;
		isLogginIn = false;
		setIsStartOfGame(true);
		counterTimeOut = 0;
		string dataString = e.data.ToString();
		
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

		int status = APIUtility.GetInt(data, "status");
		string message = APIUtility.GetString(data, "message");

		if (status == 2)
		{
			socketManager.BanSuccess(e);
			return;
		}
		else if (status == 9)
		{
			GlobalSystem.instance.Logout ();
			GlobalSystem.instance.SetPopupSingleBtn (string.Empty, message, null);
		}
		
        int playerID = APIUtility.GetInt(data, "playerId");
        if (playerID == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
		{
			isPopupRematchmakingIsOn = true;
            string msg = APIUtility.GetString(data, "message");
            pokerUI.SetPopupSingleBtn ("", "poker_join_fail", "", ExitTableWhenFailSocket);
        }
	}

    /// <summary>
    /// Shows the round number and refreshes the game id label. It is called whenever roundSNG
    /// changes.
    /// </summary>
    public void SetRoundText(int round)
    {
        Debug.Log("SET ROUND TEXT TO " + round);
        pokerUI.setTextRoundTitle("Round");
        pokerUI.setTextRound("" + round);
        pokerUI.txtGameID.text = gameId.ToString();
    }

    /// <summary>
    /// Marks the sit-and-go finished, which silences the watchdog. It also shows a win popup when
    /// the local player's entry in rankList has rank 1; other ranks show nothing here.
    /// </summary>
    private void FinishSNG(SocketIOEvent e)
    {
        Debug.Log("FINISH SNG: " + e.data.ToString());

        string dataString = e.data.ToString();

        isFinishSNG = true;

        counterTimeOut = 0;

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        List<object> rankList = data["rankList"] as List<object>;
        int playerId = 0;
        int rank = 0;
        for (int i = 0; i < rankList.Count; i++)
        {
            Dictionary<string, object> rankData = rankList[i] as Dictionary<string, object>;
            playerId = APIUtility.GetInt(rankData, "playerId");
            if(playerId == StaticData.playerId)
            {
                rank = APIUtility.GetInt(rankData, "rank");

                if(rank == 1)
                {
                    GlobalSystem.instance.SetPopupSingleBtn("Congratulations!", "You win this game!", backToLobby);
                }
            }
        }
    }

    /// <summary>
    /// Removes eliminated sit-and-go players listed in "playerLeft". If the local player is among
    /// them, it resets their seat state and shows a game-over popup that returns to the lobby, with
    /// a placement line for ranks 1 to 3 and none for other ranks. Each removed player is logged,
    /// has their hover card and play state cleared, and the seats are redrawn.
    /// </summary>
    private void RemovePlayerSNG(SocketIOEvent e)
	{
		Debug.Log("REMOVE PLAYER SNG: " + e.data.ToString());
        string dataString = e.data.ToString();

        counterTimeOut = 0;

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        int rank = 0;
		int playerId;
        List<object> playerLeft = data["playerLeft"] as List<object>;

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);

        List<object> rankList = data["rank"] as List<object>;
        for (int i = 0; i < rankList.Count; i++)
        {
            Dictionary<string, object> rankData = rankList[i] as Dictionary<string, object>;

            playerId = APIUtility.GetInt(rankData, "playerId");
            if(playerId == StaticData.playerId)
            {
                rank = APIUtility.GetInt(rankData, "rank");
            }
        }

        playingPlayersGlobal = GetPlayingPlayerData(data);

        for (int i = 0; i < playerLeft.Count; i++)
		{
			// playerLeft items are converted through a string so that both numeric and string ids
			// parse.
			if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
			{
                string reason = string.Empty;
                switch (rank)
                {
                    case 3:
                        reason = "Congratulations you got 3rd place";
                        break;
                    case 2:
                        reason = "Congratulations you got 2nd place";
                        break;
                    case 1:
                        reason = "Congratulations you got 1st place";
                        break;
                }

				pokerUI.loadingTableIcon.SetActive(true);
				pokerGameplay.isSit = false;
				pokerGameplay.isPlaying = false;
				pokerUI.SetUIStandUpCondition(true);
                pokerUI.SetAllPlayerCardHide();
				pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
				pokerUI.ChangeAutoAction();
                GlobalSystem.instance.SetPopupSingleBtn("Game Over", "You have been eliminated. "+reason, backToLobby);
			}
			pokerGameplay.HistoryPlayerStandUp(int.Parse("" + playerLeft[i]));
			pokerGameplay.RemoveHoverCard(int.Parse("" + playerLeft[i]));
			pokerGameplay.RemovePlayerFromPlay(int.Parse("" + playerLeft[i]));
            pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
        }
        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }
	}

	/// <summary>
	/// Sit-and-go showdown. It follows showWinnerNew, but flips the cards before the winner loop
	/// rather than after the pot update.
	/// </summary>
	private void ShowWinnerSNG(SocketIOEvent e)
	{
		Debug.Log("SHOW WINNER SNG: " + e.data.ToString());
        string dataString = e.data.ToString();

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
        
        counterTimeOut = 0;

        pokerGameplay.StopAllTimer();

        pokerGameplay.setIsShowDown(true);
		pokerUI.SetTableAnnouncement (true, string.Empty);
		pokerUI.HideActionMenu();
        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas["isDisconnect"] = "0";
        datas["playerId"] = "" + StaticData.playerId;
        SendDataViaSocket("check online", datas);
		
		long pot = 0;

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);

        //fill total fold player and non-fold player
        pokerGameplay.clearNonFoldedPlayers();
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            if (playingPlayerDataList[i].isFold == 0)
            {
                pokerGameplay.addNonFoldedPlayers(playingPlayerDataList[i]);
                
            }
        }
        Debug.Log("NON FOLDED PLAYERS: " + pokerGameplay.getCountNonFoldedPlayers());

        if (pokerGameplay.getCountNonFoldedPlayers() > 1)
        {
            pokerGameplay.FlipAllPlayerCard();
        }
        pokerGameplay.StopAllTimer();
		Debug.Log("AFTER STOP ALL TIMER");

		pokerUI.txtGameID.text = gameId.ToString();
		PokerSystem.pokerInstance.isPressSitHere = false;
		isAcceptAction = false;
		List<int> winnerIdList = new List<int>();
		List<object> winnerDetail = data["winner_detail"] as List<object>;
		for (int i = 0; i < winnerDetail.Count; i++)
		{
			
            Dictionary<string, object> winnerData = winnerDetail[i] as Dictionary<string, object>;
            if (winnerData != null)
			{
				long playerChip = APIUtility.GetLong(winnerData, "gameCoin");
                long playerPot = APIUtility.GetLong(winnerData, "pot");
                
				int playerId = APIUtility.GetInt(winnerData, "id");
				string hand = APIUtility.GetString(winnerData, "hand");
				int isJackpot = APIUtility.GetInt(winnerData, "isJackpotWinner");
				
				pot += playerPot;
                int winFlag = APIUtility.GetInt(winnerData, "winFlag");

                long jackpotTotal = APIUtility.GetLong(winnerData, "jackpotTotal");
				
				winnerIdList.Add(playerId);
				pokerGameplay.UpdatePlayerChip(playerId, playerChip);
                pokerGameplay.UpdatePlayerChipAndBet(playerId, -playerPot);
                Debug.Log("winner: " + playerId);

                StartCoroutine(UpdateWinnerDelay(playerId, hand, winFlag, playerPot));

                if (isJackpot == 1)
					StartCoroutine(UpdateJackpotWinnerDelay(playerId, jackpotTotal, hand, playerChip));
			}
		}
		
		Debug.Log("AFTER WINNER DETAIL");
		PokerGamePlaySystem.instance.UpdatePotValue(pot);
		
		pokerGameplay.HighlightWinnerCard(winnerIdList);
	}

	/// <summary>
	/// Sit-and-go version of updateComCard, with the same rule for hiding the menu.
	/// </summary>
	private void updateComCardSNG(SocketIOEvent e)
	{
		Debug.Log("UPDATE COM CARD SNG: " + e.data.ToString());
        string dataString = e.data.ToString();

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        counterTimeOut = 0;

        List<string> comCardList = GetCommunityCard(data);

		pokerGameplay.ShowCommunityCard(comCardList);
        
		pokerUI.SetPlayerBetHide();
		if(callValueTemp == -1 && allInValueTemp == -1 && raiseMinTemp == -1 && raiseMaxTemp == -1)
		{
			pokerUI.HideActionMenu();
		}
		
		pokerGameplay.HideAllPlayersBet();
	}

	/// <summary>
	/// Sit-and-go action result. It is ignored while isAcceptAction is off. It builds a
	/// PokerPlayerAction from the acting player and the next player's choices, and caches the SNG
	/// id, round and choices for SendAction. It then hands the action to the gameplay system.
	/// </summary>
	private void actionSNGSuccess(SocketIOEvent e)
	{
		Debug.Log("ACTION SNG SUCCESS: " + e.data.ToString());
        string dataString = e.data.ToString();

        if (!isAcceptAction)
            return;

        counterTimeOut = 0;

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;


        PokerPlayerAction playerAction = new PokerPlayerAction();
		playerAction.playerDoingActionId = APIUtility.GetInt(data, "playerId");
		playerAction.nextPlayerId = APIUtility.GetInt(data, "nextPlayer");
        playerAction.actionType = (EnumData.PokerPlayerActionType)APIUtility.GetInt(data, "actionType");
        playerAction.raiseValue = APIUtility.GetLong(data, "raise");

		playerAction.playerId = APIUtility.GetInt(data, "playerId");
        playerAction.playerChip = APIUtility.GetLong(data, "gameCoin");
        playerAction.playerTotalBet = APIUtility.GetLong(data, "gameRaiseTemp");
        playerAction.isSmallBigBlind = APIUtility.GetInt(data, "isSmallBigBlind");
		playerAction.totalPot = APIUtility.GetLong(data, "totalPot");

		
		Dictionary<string, object> playerChoices = data["nextPlayerChoices"] as Dictionary<string, object>;
		playerAction.check = APIUtility.GetLong(playerChoices, "check");
		playerAction.call = APIUtility.GetLong(playerChoices, "call");
		List<object> raiseData = playerChoices["raise"] as List<object>;
		// Raise bounds come as a two-item list, minimum first.
		playerAction.raiseMin = (long)raiseData[0];
		playerAction.raiseMax = (long)raiseData[1];
		playerAction.fold = APIUtility.GetLong(playerChoices, "fold");
		playerAction.all_in = APIUtility.GetLong(playerChoices,"all_in");
		
		gameIdTemp = APIUtility.GetInt(data, "SNGId");	
        roundSNG = APIUtility.GetInt(data, "round");
		callValueTemp = playerAction.call;
		allInValueTemp = playerAction.all_in;
		playerIdTemp = playerAction.playerId;
		raiseMinTemp = playerAction.raiseMin;
		raiseMaxTemp = playerAction.raiseMax;
		actionTypeTemp = APIUtility.GetInt(data, "actionType");
		Debug.Log("NEXT PLAYER: " + playerAction.nextPlayerId);
		Debug.Log("ProsessPlayerAction");
		pokerGameplay.ProcessPlayerAction(playerAction);
	}

	/// <summary>
	/// Starts a sit-and-go hand: it marks the game started, shows the round and fills the seats. It
	/// builds each player's card entry, with isDealer set for the id in "dealerId", and passes it
	/// with an empty community list to UpdateGameTable. "dealerId" is read as a string and parsed,
	/// so a missing or non-numeric value throws.
	/// </summary>
	private void StartGameSNGSuccess(SocketIOEvent e)
	{
		Debug.Log("START SNG SUCCESS: " + e.data.ToString());
        string dataString = e.data.ToString();

        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        roundSNG = APIUtility.GetInt(data, "round");
        int dealerId = int.Parse(APIUtility.GetString(data, "dealerId"));

        counterTimeOut = 0;
        isSNGGameStarted = true;

        SetRoundText(roundSNG);

        Debug.Log("DISPLAY PLAYER CARD");
        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
        pokerGameplay.FillActivePlayers(playingPlayerDataList);
        pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
        List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
		isSitAndGoStart = true;
		PokerGamePlaySystem.instance.UpdatePotValue(0);
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            Debug.Log("COUNT: " + playingPlayerDataList.Count);
            Debug.Log("GETTING CARD");
            List<string> playerHoleCardDatas = new List<string>();

            playerHoleCardDatas.Add(playingPlayerDataList[i].card1);
            playerHoleCardDatas.Add(playingPlayerDataList[i].card2);
            Debug.Log("AFTER GETTING CARD");

            // Both temp lists are cleared inside the loop, so after it they hold only the last
            // player.
            playersIdTempList.Clear();
            playersCoinTempList.Clear();

            playersCoinTempList.Add(playingPlayerDataList[i].playerChips);

            playersIdTempList.Add(playingPlayerDataList[i].playerID);

            PokerPlayerCard tempData = new PokerPlayerCard();
            tempData.playerId = playingPlayerDataList[i].playerID;

            if (tempData.playerId == dealerId)
            {
                tempData.isDealer = true;
            }
            else
            {
                tempData.isDealer = false;
            }
            
            for (int x = 0; x < playerHoleCardDatas.Count; x++)
            {
                tempData.holeCard.Add(playerHoleCardDatas[x].ToString());
            }
            playerCardList.Add(tempData);
        }

		setIsStartOfGame(false);
        Debug.Log("SET HOLE CARD DISPLAY");
        pokerGameplay.SetHoleCardDisplay(playerCardList);

        Debug.Log("SET PLAYER CARD DATA");
        pokerGameplay.SetPlayerCardData(playerCardList);

        List<string> communityCardList = new List<string>();

        pokerGameplay.isStartOfGame = true;


        pokerGameplay.UpdateGameTable(communityCardList, playerCardList);
        
    }
	
	/// <summary>
	/// Resets the sit-and-go table for a new hand: it updates the round, accepts actions again,
	/// clears auto action and table visuals, and restarts through the gameplay system.
	/// </summary>
	private void RestartGameSNGSuccess(SocketIOEvent e)
	{
		Debug.Log("RESTART GAME SNG: " + e.data.ToString());
        string dataString = e.data.ToString();


        Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        counterTimeOut = 0;

        roundSNG = APIUtility.GetInt(data, "round");
        SetRoundText(roundSNG);

        isAcceptAction = true;
        pokerGameplay.isUpdateTable = true;
        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();
        pokerUI.winAnimation.InactiveAnimation();
        pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
		pokerGameplay.isOkToRestart = false;
		pokerGameplay.RestartGame();
	}

	/// <summary>
	/// A player left a sit-and-go table. For the local player it resets the seat state and shows
	/// the sit-here button again after a second. For everyone, the departed player is removed from
	/// history, hover and play, and the seats are redrawn.
	/// </summary>
	private void ExitTableSng(SocketIOEvent e)
	{
		Debug.Log("EXIT TABLE SNG: " + e.data.ToString());
		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		string message = APIUtility.GetString (data, "message");
		int playerId = APIUtility.GetInt (data, "playerId");

        counterTimeOut = 0;
		
		pokerUI.txtGameID.text = gameId.ToString();
		
		List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
		playingPlayersGlobal = GetPlayingPlayerData(data);
		
		if(playerId == StaticData.playerId)
		{
			pokerUI.loadingTableIcon.SetActive(true);
			pokerGameplay.isSit = false;
			pokerGameplay.isPlaying = false;
			pokerUI.SetUIStandUpCondition(true);
            pokerUI.SetAllPlayerCardHide();
			pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
			pokerUI.ChangeAutoAction();
			pokerGameplay.isShowBtnSitHere = false;
			Invoke("DelayShowBtnSitHere", 1f);
		}
		
		pokerGameplay.HistoryPlayerStandUp (playerId);
		pokerGameplay.RemoveHoverCard (playerId);
		pokerGameplay.RemovePlayerFromPlay (playerId);
		
		pokerGameplay.FillPlayerSeat (playingPlayerDataList, seatPosition);
		
		if (!pokerGameplay.isSit)
		{
			pokerUI.SetPlayerMenu (false);
		}
	}

	#endregion

	#region SIT N GO
	
	/// <summary>
	/// Sit-and-go join. Unlike JoinAGame it does not return after starting a connection: it arms
	/// the five-second join timeout and emits the join or reconnect request at once.
	/// </summary>
	private void JoinGameSitNGo()
	{
        counterTimeOut = 0;

        if (!socketManager.IsConnected)
        {
            socketManager.Connect();
            InvokeRepeating("CheckSocketConnection", 0.5f, 0.5f);
        }

        StartCoroutine(JoinGameTimeOut());
        isLogginIn = true;
        if (StaticData.reconnectIsExist == 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Zone comes from the sit-and-go selection rather than the regular table data.
            data["zoneId"] = StaticData.zoneIdSNG.ToString();
            
            Debug.Log("JOIN SNG GAME: " + data["zoneId"]);
            SendDataViaSocket("join poker game sng", data);
        }
        else
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Reconnect sends an otherwise empty payload; the stored reconnect id reaches it as
            // "sngId" through AddBasicData.
            gameId = "" + StaticData.reconnectGameId;
            SendDataViaSocket("reconnect sng", data);
        }
    }

	/// <summary>
	/// Sit-and-go join result. Status 2 means the game is full: the local player gets a popup back
	/// to the lobby and nothing else is set up. Otherwise it shows "Please Wait", saves the id and
	/// fills the seats. It seats the local player with their chips, hidden cards and no action menu
	/// until the start event arrives.
	/// </summary>
	void JoinGameSitNGoSuccess(SocketIOEvent e) 
	{
		string dataString = e.data.ToString();

        counterTimeOut = 0;

        Debug.Log ("SIT N GO SUCCESS: " + dataString);
        isGameJoined = true;
		pokerUI.setTextRoundTitle ("Please");
		pokerUI.setTextRound ("Wait");

		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        int status = APIUtility.GetInt(data, "status");
        int playerId = APIUtility.GetInt(data, "playerId");
        if (status == 2)
        {
            if (playerId == StaticData.playerId)
            {
                GlobalSystem.instance.SetPopupSingleBtn("Whoops", "Game has full, back to lobby", backToLobby);
            }
                
            return;
        }


        isGameJoined = true;
		setIsStartOfGame(true);
		PokerSystem.pokerInstance.isPressSitHere = false;
		
		pokerUI.loadingTableIcon.SetActive(false);
		long playerChips = 0;
		int playerID = StaticData.playerId;

		string playerCard1 = string.Empty;
		string playerCard2 = string.Empty;

        // A blank GameTableData replaces the previous selection before the chip sprite is set.
        StaticData.selectedTableData = new GameTableData();
		pokerUI.SetTableChipSprite();

		SaveGameId(data);

        pokerUI.txtGameID.text = gameId.ToString();

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
        pokerGameplay.FillActivePlayers(playingPlayerDataList);
        pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);

        List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
        for (int i = 0; i < playingPlayerDataList.Count; i++)
        {
            PokerPlayerCard tempData = new PokerPlayerCard();
            tempData.playerId = playingPlayerDataList[i].playerID;
            tempData.holeCard.Add(playingPlayerDataList[i].card1);
            tempData.holeCard.Add(playingPlayerDataList[i].card2);
            playerCardList.Add(tempData);
        }

		int pendingChips = 0;

		long pot = 0;
		pokerGameplay.UpdatePotValue(pot);
        
        RegisterSession();
        isGoingToExit = false;

        GlobalSystem.instance.StopAnnounce();
		if(Application.isMobilePlatform)
		{
			Dictionary<string, string> eventValues = new Dictionary<string, string>();
			
			eventValues.Add("af_success", "1");
			AppsFlyer.trackRichEvent ("af_DAU", eventValues);
        }

        pokerGameplay.isPlaying = true;
		
		pokerUI.txtGameID.text = gameId.ToString();
		
		PokerPlayerData localPlayer = null;

		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
			if(StaticData.playerId == playingPlayerDataList[i].playerID)
			{
				localPlayer = playingPlayerDataList[i];
				playerChips = playingPlayerDataList[i].playerChips;
				playerCard1 = localPlayer.card1;
				playerCard2 = localPlayer.card2;
			}
		}
		
		if(!pokerGameplay.isSit)
		{
			if(localPlayer != null)
			{
				if(!pokerGameplay.isSit)
				{
					seatPosition = localPlayer.seatPosition;
					pokerGameplay.isSit = true;
					pokerGameplay.SetPlayerChip(playerChips);

                    PokerGamePlaySystem.instance.clearNonFoldedPlayers();
                    for (int x = 0; x < playingPlayerDataList.Count; x++)
                    {
                        if (playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.fold && playingPlayerDataList[x].status != EnumData.PokerPlayerActionType.empty)
                        {
                            PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayerDataList[x]);
                        }
                    }

                    pokerUI.SetAllPlayerCardHide();
                    pokerUI.HideActionMenu();
					pokerUI.SetPlayerCard(null, null);
					pokerUI.SetGlobalChipAnimation();
                    pokerUI.SetUIStandUpCondition(false);
                    pokerUI.SetPlayerMenuInit(localPlayer);
                    
				}
			}
		}
		
		pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
	}

	/// <summary>
	/// Builds a failure popup that exits the table.
	/// </summary>
	void JoinGameSitNGoFail(SocketIOEvent e)
	{
		if(SceneUtility.currentScene == "Poker")
		{
			isPopupRematchmakingIsOn = true;
			string dataString = e.data.ToString();	
			Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;	
			string message = APIUtility.GetString (data, "message");

			Debug.Log("FAIL: " + e.data.ToString());
			pokerUI.SetPopupSingleBtn ("","JoinGame Sit & Go Fail. error : " + message, "", ExitTableWhenFailSocket);
		}
	}
	#endregion
	
	//---------3. REQUEST A SEAT-----------
	public void RequestASeat(int position)
	{
		if(PokerSystem.pokerInstance.isPressSitHere)
		{
			return;
		}
		Debug.Log("REQUEST A SEAT!");
		PokerSystem.pokerInstance.isPressSitHere = true;
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["position"] = position.ToString();
		temporarySeatPosition = position;
		Debug.Log ("posisi: " + data["position"]);
		SendDataViaSocket("poker seat", data);
	}
	//---------3. REQUEST A SEAT CALLBACK-----------
	void SeatSuccess(SocketIOEvent e)
	{
		Debug.Log("Seat Selection Success " + e.data.ToString());
		setIsStartOfGame(true);

		string dataString = e.data.ToString();
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        counterTimeOut = 0;

        int seatPlayerId = APIUtility.GetInt(data, "playerId");
		string message = APIUtility.GetString(data, "message");
		// buyIn is read as an int and becomes the local player's starting chips.
		int buyIn = APIUtility.GetInt(data, "buyIn"); 
		int selectedCoinType = APIUtility.GetInt(data, "coinTypeId");

		EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");
        
        if (gameStatus == EnumData.PokerGameStatusType.finish)
        {
            if (seatPlayerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;
                pokerUI.SetPopupSingleBtn("", "poker_seat_failed", "", ExitTableWhenFailSocket);
            }

            return;
        }

        pokerUI.txtGameID.text = gameId.ToString();

        List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
		playingPlayersGlobal = GetPlayingPlayerData(data);

		dataPlayer = playingPlayerDataList;
		PokerPlayerData localPlayer = null;

		for (int i = 0; i < playingPlayerDataList.Count; i++)
		{
			if(StaticData.playerId == playingPlayerDataList[i].playerID)
			{
				localPlayer = playingPlayerDataList[i];
			}
		}

		if(!pokerGameplay.isSit)
		{
			if(localPlayer != null)
			{
				if(!pokerGameplay.isSit)
				{
                    if (gameStatus == EnumData.PokerGameStatusType.finish)
                    {
                        if (seatPlayerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
                        {
                            isPopupRematchmakingIsOn = true;
                            pokerUI.SetPopupSingleBtn("", "poker_seat_failed", "", ExitTableAndRejoinGame);
                        }

                        return;
                    }

                    seatPosition = localPlayer.seatPosition;
					pokerGameplay.isSit = true;
					UpdateJackpot();
					pokerGameplay.SetPlayerChip(buyIn);

                    pokerUI.SetAllPlayerCardHide();
                    pokerUI.SetGlobalChipAnimation();
					pokerUI.HideActionMenu();
					pokerUI.SetPlayerCard(null, null);
                    pokerUI.SetUIStandUpCondition(false);
                    pokerUI.SetPlayerMenuInit(localPlayer);
                }
			}

			// Like the reconnect path, this only runs while the local player was not already
			// marked seated.
			if(playingPlayerDataList.Count >= 2 && gameStatus != EnumData.PokerGameStatusType.active)
			{
				SetGameState(1);
			}
		}
		
		pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
		if(playingPlayerDataList.Count >= 2)
		{
			List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();
			for (int i = 0; i < playingPlayerDataList.Count; i++)
			{
				PokerPlayerCard tempData = new PokerPlayerCard();
				tempData.playerId = playingPlayerDataList[i].playerID;
				tempData.holeCard.Add(playingPlayerDataList[i].card1);
				tempData.holeCard.Add(playingPlayerDataList[i].card2);
				playerCardList.Add(tempData);
			}
			pokerGameplay.SetHoleCardDisplay(playerCardList);
		}
		
		pokerGameplay.HistoryPlayerJoin (seatPlayerId);
    }
	
	/// <summary>
	/// Failed seat request. It first clears the in-progress mark so the player can try again.
	/// </summary>
	void SeatFail(SocketIOEvent e)
	{
		PokerSystem.pokerInstance.isPressSitHere = false;
		setIsStartOfGame(true);
        counterTimeOut = 0;
			string dataString = e.data.ToString();
			Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
			int status = APIUtility.GetInt(data, "status");
			string message = APIUtility.GetString(data, "message");
			int seatPlayerId = APIUtility.GetInt(data, "playerId");
			
			// Status 3 flags a disconnect only when the table has no players; status 4 shows a
			// seat-failed popup.
			if(status == 3 && pokerGameplay.TotalPlayer <= 0)
			{
				GlobalSystem.instance.SetFlagDisconnect();
            }
            else if (status == 4)
			{
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("global_title_whoops", "poker_seat_fail");
			}
			else
			{
				// Any other status: a finished table shows the once-only popup that leaves and
				// rejoins, and otherwise a seat-fail popup with the same exit.
				EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");

				if(gameStatus == EnumData.PokerGameStatusType.finish)
				{
					if(seatPlayerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
					{
						isPopupRematchmakingIsOn = true;
						pokerUI.SetPopupSingleBtn("","poker_seat_failed", "", ExitTableAndRejoinGame);
					}
					
					return;
				}

				pokerUI.SetPopupSingleBtn ("global_title_whoops", "poker_seat_fail", string.Empty, ExitTableAndRejoinGame);
			}
	}
	
	//---------4. START GAME-----------
	public void UpdateGameState()
	{
        pokerUI.winAnimation.InactiveAnimation();
        pokerGameplay.isUpdateTable = true;
		if(isRestartAndSeat)
		{
			isRestartAndSeat = true;
			JoinAGame();
			return;
		}
		
		if(pokerGameplay.TotalPlayer < 2)
		{
			return;
		}

        int playersWithChips = 0;
        for(int i=0; i < dataPlayer.Count; i++)
        {
            if(dataPlayer[i].playerChips != 0)
            {
                playersWithChips++;
            }
        }

		if(gameState == 1 && playersWithChips < 2)
		{
			return;
		}

		CancelInvoke("UpdateGameState");

		Invoke ("RequestStartGame", 1f + randomExtraTime);
	}
	
	/// <summary>
	/// Sends the start request with the current token and gameState and stops any queued
	/// UpdateGameState call. It checks the player count again because it runs after a delay.
	/// </summary>
	public void RequestStartGame()
	{
		if(pokerGameplay.TotalPlayer < 2)
		{
			return;
		}
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["comCard"] = "1";
		data["token"] = token;
		data["gameState"] = gameState.ToString();
		SendDataViaSocket("start poker game", data);
		
		CancelInvoke("UpdateGameState");
		pokerGameplay.isUpdateTable = true;
	}
	
	/// <summary>
	/// Start of a regular hand. Timers, the manual menu and showdown are reset first. A payload for
	/// a different game id is ignored. Otherwise pending start calls are cancelled and the jackpot
	/// and token are refreshed. When the table is marked for update, each player gets a card entry
	/// with the dealer flag and the hand begins on an empty board.
	/// </summary>
	public void StartGameSuccess (SocketIOEvent e)
	{
		pokerGameplay.StopAllTimer();
		pokerUI.SetMenuManual(false, //isFold
		                       false, //isAllIn
		                       0, //pendingChips
		                       true,
		                       false, //emote
		                       false);
		pokerGameplay.setIsShowDown(false);
		Debug.Log("Game successfully started " + e.data.ToString());
		string dataString = e.data.ToString();
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;

        counterTimeOut = 0;

        if (!isValidGameId(data))
        {
            Debug.Log("Game Id given not valid. Start Game Success, but Fail.");
            return;
        }

        CancelInvoke ("RequestStartGame");
		CancelInvoke ("UpdateGameState");

        pokerUI.SetTableJackpotInfo(APIUtility.GetLong(data, "jackpotValue"));
        pokerUI.txtGameID.text = gameId.ToString();

        // The dealer is the player whose id equals the "isDealer" value.
        int dealerId = APIUtility.GetInt(data, "isDealer");

		List<object> gameData = data["gameDetail"] as List<object>;
		token = APIUtility.GetString(data, "token");

		if(pokerGameplay.isUpdateTable)
		{
			isAcceptAction = true;

			int dealerCount = 0;
			PokerGamePlaySystem.instance.UpdatePotValue(0);
			
			List<PokerPlayerCard> playerCardList = new List<PokerPlayerCard>();

			for (int i = 0; i < gameData.Count; i++)
			{
				Dictionary<string, object> playerListData = gameData[i] as Dictionary<string, object>;
				List<object> playerCardData = playerListData["card"] as List<object>;
                List<object> playerHoleCardDatas = playerListData["card"] as List<object>;
                
				playersIdTempList.Clear();
				playersCoinTempList.Clear();
				
				playersCoinTempList.Add(APIUtility.GetLong(playerListData, "gameCoin"));
				
				playersIdTempList.Add(APIUtility.GetInt(playerListData, "playerId"));
				
                PokerPlayerCard tempData = new PokerPlayerCard();

                tempData.playerId = APIUtility.GetInt(playerListData, "playerId");
                
				if(tempData.playerId == dealerId)
                {
					tempData.isDealer = true;
				}
				else
				{
					tempData.isDealer = false;
				}


				if(tempData.isDealer)
				{
					dealerCount++;
				}

                for (int x = 0; x < playerHoleCardDatas.Count; x++)
                {
                    tempData.holeCard.Add(playerHoleCardDatas[x].ToString());
                }
                playerCardList.Add(tempData);
			}

            pokerGameplay.SetPlayerCardData(playerCardList);

			// If no id matched, the first entry becomes the dealer. This happens after
			// SetPlayerCardData, so only UpdateGameTable sees the fallback.
			if(dealerCount == 0)
			{
				playerCardList[0].isDealer = true;
			}

			List<string> communityCardList = new List<string>();

			pokerGameplay.isStartOfGame = true;

            pokerGameplay.UpdateGameTable(communityCardList, playerCardList);

		}
	}

	/// <summary>
	/// Any start failure shows a popup with the server message that exits the table.
	/// </summary>
	public void StartGameFail (SocketIOEvent e)
	{
		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		string message = APIUtility.GetString (data, "message");

		if(SceneUtility.currentScene == "Poker")
		{
			isPopupRematchmakingIsOn = true;
			pokerUI.SetPopupSingleBtn ("","StartGameFail. error: " + message, "", ExitTableWhenFailSocket);
		}
	}
	
	//---------5. SEND ACTION-----------
	public void setActionType(int actionType)
	{
		actionTypeTemp = actionType;
	}

	public int getActionType()
	{
		return actionTypeTemp;
	}

	/// <summary>
	/// Sends the local player's move once per turn, as guarded by isActionChosen. The amount is the
	/// cached call or all-in value, 0 for check and fold, and the given value for a raise. The
	/// "actionType" sent comes from actionTypeTemp, not from the action argument, which only picks
	/// the amount. Regular tables send the cached game id, and sit-and-go sends the SNG id and
	/// round.
	/// </summary>
	public void SendAction(EnumData.PokerPlayerActionType action, long value)
	{
		if(pokerGameplay.isActionChosen)
		{
			return;
		}
		
		pokerGameplay.isActionChosen = true;
		long amount = 0;

		switch(action)
		{
		case EnumData.PokerPlayerActionType.call:
			amount = callValueTemp;
			break;
		case EnumData.PokerPlayerActionType.all_in:
			amount = allInValueTemp;
			break;
		case EnumData.PokerPlayerActionType.check:
			amount = 0;
			break;
		case EnumData.PokerPlayerActionType.fold:
			amount = 0;
			break;
		case EnumData.PokerPlayerActionType.raise:
			amount = value;
			break;
		}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		Debug.Log ("Raise: "+amount);
        data["playerId"] = playerIdTemp.ToString();
        data["actionType"] = actionTypeTemp.ToString();
        data["raise"] = amount.ToString();

        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            data["gameId"] = gameIdTemp.ToString();
            SendDataViaSocket("poker action", data);
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            data["SNGId"] = gameIdTemp.ToString();
            data["round"] = roundSNG.ToString();
            Debug.Log("SNGID: " + gameIdTemp.ToString());
            SendDataViaSocket("poker action sng", data);
        }

        // After sending, the menu switches to auto mode until the next turn.
        pokerUI.SetMenuAuto(true);
	}

	/// <summary>
	/// Emits a fold for another player, with the current seat, action number and token. It goes
	/// straight to the socket manager, so AddBasicData's session and id keys are not added. Nothing
	/// is sent while actions are blocked.
	/// </summary>
	public void SendOtherPlayerAction(int targetPlayerId)
	{
		if (!isAcceptAction)
		{
			return;
		}

		Debug.Log("SEND OTHER PLAYER ACTION");
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["seatPosition"] = seatPosition.ToString();
		data["action"] = ((int)EnumData.PokerPlayerActionType.fold).ToString();
		data["value"] = "0";
		data["gameId"] = gameId;
		data["playerId"] = targetPlayerId.ToString();
		data["originalAction"] = ((int)EnumData.PokerPlayerActionType.fold).ToString();
		data["additionValue"] = "0";
		data["actionNumber"] = pokerGameplay.ActionNumber.ToString();
		data["token"] = token;
		socketManager.EmitEvent("poker action", new JSONObject(data));
	}
	
	/// <summary>
	/// Regular action result. It is ignored while isAcceptAction is off. It cancels any pending
	/// SendOtherPlayerAction invoke and builds a PokerPlayerAction with the current and original
	/// action, values, action number, the actor's chips and bet, and the next player's choices. It
	/// caches the game id and choices for SendAction and passes the action to the gameplay system.
	/// </summary>
	void ActionSuccess (SocketIOEvent e)
	{
		if (!isAcceptAction)
		{
			return;
		}

        pokerUI.txtGameID.text = gameId.ToString();

        counterTimeOut = 0;

        Debug.Log ("Action success " + e.data.ToString());
		
		string dataString = e.data.ToString();
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		CancelInvoke("SendOtherPlayerAction");
		
		PokerPlayerAction playerAction = new PokerPlayerAction();
		playerAction.playerDoingActionId = APIUtility.GetInt(data, "playerId");
		playerAction.currentAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt (data, "action");
        playerAction.originalAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt (data, "originalAction");
        playerAction.additionValue = APIUtility.GetLong (data, "additionValue");
        playerAction.secondValue = APIUtility.GetLong (data, "secondValue");
        playerAction.value = APIUtility.GetLong(data, "value");
        playerAction.nextPlayerId = APIUtility.GetInt(data, "nextPlayer");
		playerAction.actionNumber = APIUtility.GetInt (data, "actionNumber");
		
		playerAction.actionType = (EnumData.PokerPlayerActionType)APIUtility.GetInt(data, "actionType");
		playerAction.raiseValue = APIUtility.GetLong(data, "raise");

		playerAction.playerId = APIUtility.GetInt(data, "playerId");
		playerAction.playerChip = APIUtility.GetLong(data, "gameCoin");
		playerAction.playerTotalBet = APIUtility.GetLong(data, "gameRaiseTemp");
		playerAction.isSmallBigBlind = APIUtility.GetInt(data, "isSmallBigBlind");
		playerAction.totalPot = APIUtility.GetLong(data, "totalPot");
		
		Dictionary<string, object> playerChoices = data["nextPlayerChoices"] as Dictionary<string, object>;
		playerAction.check = APIUtility.GetLong(playerChoices, "check");
		playerAction.call = APIUtility.GetLong(playerChoices, "call");
		List<object> raiseData = playerChoices["raise"] as List<object>;
		playerAction.raiseMin = (long)raiseData[0];
		playerAction.raiseMax = (long)raiseData[1];
		playerAction.fold = APIUtility.GetLong(playerChoices, "fold");
		playerAction.all_in = APIUtility.GetLong(playerChoices,"all_in");
		
		gameIdTemp = APIUtility.GetInt(data, "gameId");	
		callValueTemp = playerAction.call;
		allInValueTemp = playerAction.all_in;
		playerIdTemp = playerAction.playerId;
		raiseMinTemp = playerAction.raiseMin;
		raiseMaxTemp = playerAction.raiseMax;
		actionTypeTemp = APIUtility.GetInt(data, "actionType");
		pokerGameplay.ProcessPlayerAction(playerAction);
	}
	
	void ActionFail (SocketIOEvent e)
	{
		Debug.Log("ACTION FAIL: " + e.data.ToString());
	}

	//---------LAST. SEND TIP-----------
	public void SendTip()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
        data["zoneId"] = StaticData.selectedTableData.zoneID.ToString();
        SendDataViaSocket("poker tip", data);
	}
	
	/// <summary>
	/// Plays the tip animation at the tipper's seat, flagged as local or not. Tips from another
	/// game id are ignored.
	/// </summary>
	void TipSuccess(SocketIOEvent e)
	{
		string dataString = e.data.ToString();
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;	
		int playerId = APIUtility.GetInt(data, "playerId");

        counterTimeOut = 0;

        if (!isValidGameId(data))
        {
            return;
        }

        int playerSeatIndex = pokerGameplay.GetPlayerSeatIndex(playerId);
		
		if(playerId == StaticData.playerId)
		{
			pokerUI.BtnTipSuccess(playerSeatIndex, playerId ,true);
		}
		else
		{
			pokerUI.BtnTipSuccess(playerSeatIndex, playerId ,false);
		}
	}
	
	void TipFail(SocketIOEvent e)
	{
	}
	
	/// <summary>
	/// Only seated players can send an emoticon.
	/// </summary>
	public void SendEmoticon(int toPlayerId, int emoticonId, int emoticonType)
	{
		if(!pokerGameplay.isSit)
		{
			return;
		}

        counterTimeOut = 0;

        Dictionary<string, string> data = new Dictionary<string, string>();
		data["fromPlayerId"] = StaticData.playerId.ToString ();
		data["toPlayerId"] = toPlayerId.ToString ();
		data["emoticonId"] = emoticonId.ToString ();
		data["emoticonType"] = emoticonType.ToString ();
        SendDataViaSocket("poker send emoticon", data);
	}
	
	/// <summary>
	/// Shows an emoticon between two players, with the last argument true when the local player
	/// sent it.
	/// </summary>
	void EmoticonSuccess(SocketIOEvent e)
	{
		Debug.Log("Emoticon " + e.data.ToString ());
		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		int fromPlayerId = APIUtility.GetInt (data, "fromPlayerId");
		int toPlayerId = APIUtility.GetInt (data, "toPlayerId");
		int emoticonId = APIUtility.GetInt (data, "emoticonId");
		int emoticonType = APIUtility.GetInt (data, "emoticonType");

        counterTimeOut = 0;

        if (fromPlayerId == StaticData.playerId)
		{
			pokerGameplay.SendEmoticon(fromPlayerId, toPlayerId, emoticonId, emoticonType, true);
		}
		else
		{
			pokerGameplay.SendEmoticon(fromPlayerId, toPlayerId, emoticonId, emoticonType, false);
		}
	}
	
	//-----------SEND STAND UP----------
	public void StandUp ()
	{
		pokerUI.loadingTableIcon.SetActive(true);
        Debug.Log("is sit: " + pokerGameplay.isSit);
        Debug.Log("is going to exit: " + isGoingToExit);

        if (!pokerGameplay.isSit)
		{
			if(isGoingToExit)
            {
                if (StaticData.gameType == EnumData.PokerType.regular)
                {
                    Debug.Log("EXIT TABLE FOR REGULAR");
                    ExitTable();
                }
                else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
                {
                    Debug.Log("EXIT TABLE FOR SNG");
                    ExitTableForSNG();
                }
            }

            return;
		}

        if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            Debug.Log("EXIT TABLE FOR SNG");
            ExitTableForSNG();
            return;
        }

        Dictionary<string, string> data = new Dictionary<string, string>();
		data["seatPosition"] = seatPosition.ToString();
		SendDataViaSocket("poker standup", data);
		StartCoroutine(StandUpTimeOut());
	}
	
	/// <summary>
	/// If the player is still marked seated after one second, the loading icon is hidden. A pending
	/// exit then proceeds without waiting for the server.
	/// </summary>
	IEnumerator StandUpTimeOut()
	{
		yield return new WaitForSeconds(1f);
		if(pokerGameplay.isSit)
		{
			pokerUI.loadingTableIcon.SetActive(false);
			if(isGoingToExit)
			{
				Debug.Log("stand up time out");
				ExitTable();
			}
		}
	}

	/// <summary>
	/// Shows the loading spinner and reloads the poker scene one second later.
	/// </summary>
	void ClosePopUpSingleBtn()
	{
		GlobalSystem.instance.ShowLoadingRotation ();
		Invoke ("ReLoadTableScene", 1f);
	}
	
	/// <summary>
	/// Stand-up result, possibly listing several players. A finished table shows the once-only
	/// inactive popup. flag 1 for the local player shows a restart notice. When the local player is
	/// listed, their seat state is cleared and the table is exited if that was requested. The
	/// sit-here button is then hidden and redrawn a second later. Each listed player is removed
	/// from history, hover and play before the seats are refilled.
	/// </summary>
	void StandUpSuccess(SocketIOEvent e)
	{
		Debug.Log("StandUp Success " + e.data.ToString());
		
		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		string message = APIUtility.GetString (data, "message");
		int playerId = APIUtility.GetInt (data, "playerId");
		int flag = APIUtility.GetInt (data, "flag");
        List<object> playerLeft = data["playerLeft"] as List<object>;

        counterTimeOut = 0;

        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");
		
		pokerGameplay.isShowBtnSitHere = true;
		if(gameStatus == EnumData.PokerGameStatusType.finish)
		{
			Debug.Log("Game status = 0");
			if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
			{
				isPopupRematchmakingIsOn = true;
				pokerUI.SetPopupSingleBtn ("", "poker_table_inactive", "", ExitTableAndRejoinGame);
			}
			
			return;
		}
		
		pokerUI.txtGameID.text = gameId.ToString();
		
		List<PokerPlayerData> playingPlayerDataList = GetPlayingPlayerData(data);
		playingPlayersGlobal = GetPlayingPlayerData(data);

        for (int i = 0; i < playerLeft.Count; i++)
        {
			if(flag == 1 && int.Parse("" + playerLeft[i]) == StaticData.playerId)
			{
				pokerUI.SetPopupSingleBtn("","poker_restart_game", "btn_ok", pokerUI.SetPopUpDefaultCondition);
			}
			
			if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
			{
				pokerUI.loadingTableIcon.SetActive(true);
				pokerGameplay.isSit = false;
				pokerGameplay.isPlaying = false;
				pokerUI.SetUIStandUpCondition(true);
                pokerUI.SetAllPlayerCardHide();
				pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
				pokerUI.ChangeAutoAction();
				if(isGoingToExit)
				{
					Debug.Log("stand up success");
					ExitTable();
				}
				pokerGameplay.isShowBtnSitHere = false;
				Invoke("DelayShowBtnSitHere", 1f);
			}
			pokerGameplay.HistoryPlayerStandUp (int.Parse("" + playerLeft[i]));
			pokerGameplay.RemoveHoverCard (int.Parse("" + playerLeft[i]));
			pokerGameplay.RemovePlayerFromPlay (int.Parse("" + playerLeft[i]));
            pokerGameplay.FillPlayerSeat(playingPlayerDataList, seatPosition);
        }
        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }
    }
	
	/// <summary>
	/// Shows the sit-here button again and redraws seats from the last stored player list.
	/// </summary>
	void DelayShowBtnSitHere()
	{
		pokerGameplay.isShowBtnSitHere = true;
		pokerGameplay.FillPlayerSeat(playingPlayersGlobal,seatPosition);
	}
	
	/// <summary>
	/// A failed stand-up still exits if the player asked to leave.
	/// </summary>
	void StandUpFail(SocketIOEvent e)
	{
		pokerUI.loadingTableIcon.SetActive(false);
		if(isGoingToExit)
		{
			Debug.Log("stand up fail");
			ExitTable();
		}
	}
	
	//---------RETRIEVER-----------
	public void ShowWinner()
	{
		CancelInvoke("ShowWinner");
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["token"] = token;
		SendDataViaSocket("poker winner", data);
	}
	
	/// <summary>
	/// Winner result with a game-id check. It adds each winner's chips and bet change, and
	/// schedules winner and jackpot animations. It then shows the showdown and queues RestartGame
	/// five seconds later.
	/// </summary>
	void ShowWinnerSuccess(SocketIOEvent e)
	{
		Debug.Log("Winner success " + e.data.ToString());
		string dataString = e.data.ToString();
		
		Dictionary<string, object> data = Json.Deserialize(dataString) as Dictionary<string, object>;
		
		if (!isValidGameId(data))
		{
			return;
		}
        counterTimeOut = 0;
        pokerUI.txtGameID.text = gameId.ToString();
		SetGameState (1);
		isAcceptAction = false;
		gameID = APIUtility.GetInt(data, "gameId");	
		List<object> winnerList = data["winner"] as List<object>;
		token = APIUtility.GetString(data, "token");
		string winnerName = string.Empty;
		List<int> winnerIdList = new List<int>();
		int winnerCount = 0;
		int count = 0;
		// The loop goes through every item in winnerList, but winnerCount counts only the items that are
		// not null. A null entry makes count run past the end and throws.
		while ( winnerCount < winnerList.Count)
		{
			// count indexes the list directly, skipping null items.
			object listData = winnerList[0 + count];
			if (listData != null)
			{
				winnerCount++;
				Dictionary<string, object> winnerData = listData as Dictionary<string, object>;
				int playerId = APIUtility.GetInt (winnerData, "playerId");				
				long winningPot = APIUtility.GetLong(winnerData, "win");
				string hand = APIUtility.GetString(winnerData, "hand");
                int winFlag = APIUtility.GetInt(winnerData, "winnerFlag");
                winnerName += "Player "+ playerId + " won " + winningPot +" | ";
				Debug.Log ("playerID: "+playerId + ", winningPot: "+winningPot);
				pokerGameplay.UpdatePlayerChip(playerId, winningPot);
                pokerGameplay.UpdatePlayerChipAndBet(playerId, -winningPot);
                winnerIdList.Add (playerId);
                StartCoroutine(UpdateWinnerDelay(playerId, hand, winFlag, winningPot));
            }

			count++;
		}
		
		List<object> jackpotList = data["arrJackpot"] as List<object>;
		
		for (int i = 0; i < jackpotList.Count; i++)
		{
			Dictionary<string, object> jackpotData = jackpotList[i] as Dictionary<string, object>;
			int playerId = APIUtility.GetInt(jackpotData, "playerId");
			long winningJackpotValue = APIUtility.GetLong(jackpotData, "jackpotWin");
			string hand = APIUtility.GetString(jackpotData, "hand");
			long totalChip = APIUtility.GetLong(jackpotData, "totalChip");
			StartCoroutine(UpdateJackpotWinnerDelay(playerId, winningJackpotValue, hand, totalChip));
		}

        pokerUI.SetTableAnnouncement(true, string.Empty);
		pokerUI.HideActionMenu();
        pokerGameplay.setIsShowDown(true);

        pokerGameplay.FlipAllPlayerCard();
        pokerGameplay.HighlightWinnerCard(winnerIdList);

        pokerGameplay.StopAllTimer();
		Invoke("RestartGame", 5f);
	}

	/// <summary>
	/// Logs the win right away and plays the winner display a second later.
	/// </summary>
	IEnumerator UpdateWinnerDelay(int playerId, string combination,int winFlag, long winningPot)
	{
		pokerGameplay.HistoryPlayerWin (playerId, winningPot, combination);
		yield return new WaitForSeconds(1f);
		pokerGameplay.UpdateWinner (playerId, combination,winFlag, winningPot);
	}
	
	/// <summary>
	/// Logs the jackpot right away and shows it after 3.5 seconds.
	/// </summary>
	IEnumerator UpdateJackpotWinnerDelay(int playerId, long jackpotValue, string combination, long totalChip)
	{
		pokerGameplay.HistoryJackpotWin(playerId, jackpotValue, combination);
		yield return new WaitForSeconds(3.5f);
		pokerGameplay.UpdateWinnerJackpot(playerId, jackpotValue, totalChip);
	}
	
	private void ShowWinnerFail(SocketIOEvent e)
	{
	}

	/// <summary>
	/// Delayed restart. It always clears the table visuals and any queued restart. It restarts the
	/// hand and sets state 1 only when the gameplay system allows a restart and the local player is
	/// still playing.
	/// </summary>
	private void RestartGame()
	{
		PokerSystem.pokerInstance.isPressSitHere = false;
		pokerUI.winAnimation.InactiveAnimation();
		pokerUI.HideTableCardCover();
		pokerUI.SetAllPlayerCardHide();

		CancelInvoke ("RestartGame");
		if(pokerGameplay.isOkToRestart)
		{
			if(!pokerGameplay.isPlaying)
			{
				return;
			}
			pokerGameplay.isOkToRestart = false;
			pokerGameplay.RestartGame();
			
			SetGameState (1);
		}
	}
	
	/// <summary>
	/// Server confirmed a regular restart. A finished table shows the once-only popup and stops.
	/// Otherwise it saves the new id, clears auto action and visuals, restarts the hand and sets
	/// state 1.
	/// </summary>
	void RestartGameSuccess(SocketIOEvent e)
	{
		PokerSystem.pokerInstance.isPressSitHere = false;
        pokerUI.turnAllProfileGlowOff();

        Debug.Log("Restart success " + e.data.ToString());

        counterTimeOut = 0;

        // Temp lists are emptied so the next start refills them.
        playersCoinTempList.Clear();
		playersIdTempList.Clear();

        Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		string message = APIUtility.GetString(data, "message");
		EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(data, "gameStatus");

		if(gameStatus == EnumData.PokerGameStatusType.finish)
		{
			if(SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
			{
				isPopupRematchmakingIsOn = true;
				pokerUI.SetPopupSingleBtn ("", "Rematchmaking table. Please try again.", "", ExitTableWhenFailSocket);
			}

			return;
		}

        SaveGameId(data);

        pokerUI.txtGameID.text = gameId.ToString();

        pokerGameplay.isUpdateTable = true;
		pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
		pokerUI.ChangeAutoAction();
		pokerUI.winAnimation.InactiveAnimation();
		pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
		pokerGameplay.isOkToRestart = false;
		pokerGameplay.RestartGame();
		SetGameState(1);
	}
	
	/// <summary>
	/// Restart failure shows a popup with the server message that exits the table.
	/// </summary>
	void RestartGameFail(SocketIOEvent e)
	{
		PokerSystem.pokerInstance.isPressSitHere = false;
		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		string message = APIUtility.GetString(data, "message");

		if(SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
		{
			isPopupRematchmakingIsOn = true;
			pokerUI.SetPopupSingleBtn ("","RestartGameFail. error: " + message, "btn_ok", ExitTableWhenFailSocket);
		}
	}
	
	//---------EXIT TABLE-----------
	public void StandUpAndExit(bool isExitToLobby = true)
	{
		isGoingToExit = true;
		this.isExitToLobby = isExitToLobby;
		StandUp();
	}
	
	/// <summary>
	/// Tells the server the player leaves, stops the ping timer and disconnect display, and
	/// refreshes coins. After one second it loads the lobby or the regular table selection,
	/// depending on isExitToLobby.
	/// </summary>
	public void ExitTable()
	{
		Debug.Log("EXIT TABLE");
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["playerId"] = "" + StaticData.playerId;
		SendDataViaSocket("poker exit table", data);
		StopCoroutine ("NotReceivedPing");
		GlobalSystem.instance.isShowDisconnect = false;
		GlobalSystem.instance.ShowLoadingRotation();
		GlobalSystem.instance.refreshPlayerCoin();
        
        if (isExitToLobby)
        {
			Invoke("LoadLobby", 1f);
        }
        else
        {
			Invoke("LoadTableSelection", 1f);
        }
	}
	
	/// <summary>
	/// Sit-and-go exit: the SNG id goes in "sngId", and the fallback scene is the sit-and-go table
	/// selection.
	/// </summary>
	public void ExitTableForSNG()
	{
		Debug.Log("EXIT TABLE FOR SNG");
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["playerId"] = "" + StaticData.playerId;
		data["sngId"] = "" + gameId;
        SendDataViaSocket("exit table sng", data);
		StopCoroutine ("NotReceivedPing");
		GlobalSystem.instance.isShowDisconnect = false;
		GlobalSystem.instance.ShowLoadingRotation();
        GlobalSystem.instance.refreshPlayerCoin();

        if (isExitToLobby)
        {
            Invoke("LoadLobby", 1f);
        }
        else
        {
            Invoke("LoadTableSelectionSNG", 1f);
        }
    }

    private void LoadLobby()
    {
        SceneUtility.ChangeScene("Lobby");
        GlobalSystem.instance.PlayBGM (GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    private void LoadTableSelection()
    {

        SceneUtility.ChangeScene("Table Selection Regular");
        SceneUtility.ClearAllScene ();
        GlobalSystem.instance.PlayBGM (GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    private void LoadTableSelectionSNG()
    {

        SceneUtility.ChangeScene("Table Selection Sit & Go");
		SceneUtility.ClearAllScene ();
        GlobalSystem.instance.PlayBGM (GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    void ReLoadTableScene()
    {
        GlobalSystem.instance.ShowLoadingRotation();
        SceneUtility.ChangeScene("Poker");
        SceneUtility.RemoveLastScene ();
        GlobalSystem.instance.PlayBGM (GlobalSystem.instance.soundUtilityScript.inGameBGM);
    }
	
	/// <summary>
	/// Used as the button action of failure popups. It sends the player to the table selection
	/// rather than the lobby, using the exit that matches the game type.
	/// </summary>
	void ExitTableWhenFailSocket()
	{
		Debug.Log("exit table when fail socket");
		isExitToLobby = false;
        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            ExitTable();
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            ExitTableForSNG();
        }
    }
	
	/// <summary>
	/// Leaves the table with only the basic keys, then reloads the poker scene after a second to
	/// join again.
	/// </summary>
	void ExitTableAndRejoinGame()
	{
        Dictionary<string, string> data = new Dictionary<string, string>();
		SendDataViaSocket("poker exit table", data);
		StopCoroutine ("NotReceivedPing");
		GlobalSystem.instance.ShowLoadingRotation();
		Invoke("ReLoadTableScene", 1f);
	}
	
	/// <summary>
	/// Kicked players see a popup and the lobby loads immediately, without an exit request.
	/// </summary>
	void KickToLobby(SocketIOEvent e)
	{
		Debug.Log("Kicked : ");
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "poker_kick_player");
		
		SceneUtility.ChangeScene ("Lobby");
	}
	
	//-========================================================================================
	//------------------------------------------API--------------------------------------------
	public void UpdateJackpot()
	{
		if(!pokerGameplay.isSit)
		{
			return;
		}
        APIRequest request = new APIRequest();
        request.apiName = "axhJackpot.php";

        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedDataList = new List<SecurityEncryptionData>();
            
            encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.selectedTableData.zoneID.ToString()));

            request.formData.AddField("zoneId", encryptedDataList[0].encrypted);
            request.formData.AddField("ivZoneId", encryptedDataList[0].iv);

            encryptedDataList.Clear();
        }
        else
        {
            request.formData.AddField("zoneId", StaticData.selectedTableData.zoneID.ToString());
        }

        request.callback = JackpotPopupDetailsCallback;
        request.parser = JackpotPopupDetailsResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Copies the parsed jackpot data into StaticData. Card and value lists are replaced only when
	/// the response has entries. The table shows the first value, or 0 when there is none, and the
	/// hand list is then rebuilt.
	/// </summary>
	public void JackpotPopupDetailsCallback(APIResponse response)
	{
		if(response.isError)
		{
			return;
		}

        JackpotPopupDetailsAPIResponse jackpotPopupDetailsAPIResponse = (JackpotPopupDetailsAPIResponse)response;

        JackpotData tempJackpotData = StaticData.jackpotData;
        
        if (jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList.Count > 0)
        {
            tempJackpotData.jackpotCardDataList = jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList;
        }

        if (jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList.Count > 0)
        {
            tempJackpotData.jackpotValueDataList = jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList;
            pokerUI.SetTableJackpotInfo(jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList[0].jackpotValue);
        }else
        {
            pokerUI.SetTableJackpotInfo(0);
        }

        StaticData.jackpotData = tempJackpotData;
        pokerUI.hands.Init();
    }
    /// <summary>
    /// Parses "jackpot" into value entries and "jackpotCard" into card entries. Each card entry's
    /// "card" list is turned into card ids; index i points at the entry just added in the same
    /// pass.
    /// </summary>
    public APIResponse JackpotPopupDetailsResponseParser(string jsonText)
    {
        JackpotPopupDetailsAPIResponse apiResponse = new JackpotPopupDetailsAPIResponse();
        Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

        List<object> jsonJackpotValueDataList = data["jackpot"] as List<object>;

        for (int a = jsonJackpotValueDataList.Count, i = 0; i < a; i++)
        {
            Dictionary<string, object> tempJackpotValueData = jsonJackpotValueDataList[i] as Dictionary<string, object>;
            JackpotValueData tempData = new JackpotValueData();

            tempData.currencyId = APIUtility.GetInt(tempJackpotValueData, "coin_type_id");
            tempData.jackpotValue = APIUtility.GetLong(tempJackpotValueData, "jackpot");
            apiResponse.jackpotData.jackpotValueDataList.Add(tempData);
        }

        List<object> jsonJackpotCardDataList = data["jackpotCard"] as List<object>;

        for (int a = jsonJackpotCardDataList.Count, i = 0; i < a; i++)
        {
            Dictionary<string, object> tempJackpotCardData = jsonJackpotCardDataList[i] as Dictionary<string, object>;
            JackpotCardData tempData = new JackpotCardData();

            tempData.jackpotCardId = APIUtility.GetInt(tempJackpotCardData, "jackpot_card_id");
            tempData.jackpotCardName = APIUtility.GetString(tempJackpotCardData, "jackpot_card");
            tempData.jackpotBonusType = APIUtility.GetInt(tempJackpotCardData, "win_type");
            tempData.bonusConversionRatio = APIUtility.GetFloat(tempJackpotCardData, "ratio");

            apiResponse.jackpotData.jackpotCardDataList.Add(tempData);

            List<object> jsonJackpotCardIDList = tempJackpotCardData["card"] as List<object>;

            for (int x = jsonJackpotCardIDList.Count, y = 0; y < x; y++)
            {
                Dictionary<string, object> tempJackpotCardIDData = jsonJackpotCardIDList[y] as Dictionary<string, object>;
                apiResponse.jackpotData.jackpotCardDataList[i].cardID.Add(APIUtility.GetInt(tempJackpotCardIDData, "card_id"));
            }
        }

        return apiResponse;
    }

	#region LOGIN TO SERVER
	/// <summary>
	/// Guest login used when JoinAGame finds no API session. The isLogginIn guard keeps a second
	/// call from sending another request.
	/// </summary>
	void LoginToServer()
	{
		if(isLogginIn)
		{
			return;
		}

		isLogginIn = true;

		APIRequest request = new APIRequest();
		request.apiName = StaticData.apiLoginGuest;

		// Each field goes out encrypted with its own IV field when encryption is on, and as plain
		// form data otherwise.
		if (NetworkConfig.IsUsingEncryption)
		{
			List<SecurityEncryptionData> encryptedDataList = new List<SecurityEncryptionData>();

			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.loginType.ToString()));
			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt("2"));
			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
			encryptedDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));

			request.formData.AddField("login_type", encryptedDataList[0].encrypted);
			request.formData.AddField("platform_id", encryptedDataList[1].encrypted);
			request.formData.AddField("sosmed_id", encryptedDataList[2].encrypted);
			request.formData.AddField("sosmed_name", encryptedDataList[3].encrypted);
			request.formData.AddField("url_avatar", encryptedDataList[4].encrypted);
			request.formData.AddField("email", encryptedDataList[5].encrypted);

			request.formData.AddField("ivLogin_type", encryptedDataList[0].iv);
			request.formData.AddField("ivPlatform_id", encryptedDataList[1].iv);
			request.formData.AddField("ivSosmed_id", encryptedDataList[2].iv);
			request.formData.AddField("ivSosmed_name", encryptedDataList[3].iv);
			request.formData.AddField("ivUrl_avatar", encryptedDataList[4].iv);
			request.formData.AddField("ivEmail", encryptedDataList[5].iv);

			encryptedDataList.Clear();
		}
		else
		{
			request.formData.AddField("login_type", StaticData.loginType.ToString());
			request.formData.AddField("platform_id", 2);
			request.formData.AddField("sosmed_id", string.Empty);
			request.formData.AddField("sosmed_name", string.Empty);
			request.formData.AddField("url_avatar", string.Empty);
			request.formData.AddField("email", string.Empty);
		}

		request.callback = LoginCallback;
		request.parser = LoginResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Stores the session, player id, name and first currency, clears the login flag and retries
	/// the join. An error response returns at once.
	/// </summary>
	private void LoginCallback(APIResponse response)
	{
		if(response.isError)
		{
			return;
		}
		
		LoginAPIResponse loginAPIResponse = (LoginAPIResponse)response;
		
		StaticData.apiSession = loginAPIResponse.sessionId;
		StaticData.playerId = loginAPIResponse.userId;
		StaticData.userName = loginAPIResponse.inGameName;
		StaticData.listStaticCurrency[0].value = loginAPIResponse.listCurrency[0].value;
		
		isLogginIn = false;
		JoinAGame();
	}
	
	/// <summary>
	/// Builds the login response with a single currency of id 1 taken from "memberCoin".
	/// </summary>
	public APIResponse LoginResponseParser(string jsonText)
	{
		LoginAPIResponse apiResponse = new LoginAPIResponse();
		Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

		apiResponse.sessionId = APIUtility.GetString(data, "sessionId");
		apiResponse.inGameName = APIUtility.GetString(data, "playerName");
		apiResponse.userId = APIUtility.GetInt(data, "playerId");
		
		CurrencyData tempCurrencyData1 = new CurrencyData();
		
		tempCurrencyData1.id = 1;
		tempCurrencyData1.value = APIUtility.GetLong(data, "memberCoin");
		apiResponse.listCurrency.Add(tempCurrencyData1);
		
		return apiResponse;
	}
	
	#endregion
	
	/*REGISTER SESSION*/
	private void RegisterSession()
	{
		SocketManager.instance.RegisterSession();
        Debug.Log("REGISTER SESSION");
	}


}
