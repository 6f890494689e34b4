/*
 * Drives the poker lobby screen. On Start it registers itself as the shared instance and sets up
 * the store if the server has not yet filled it. It then either asks about the tutorial or claims
 * the daily reward and shows the guest warning, loads the avatar and badge, and starts the chip
 * bag countdown for players with a linked identity. Every server call here builds an APIRequest
 * with a callback and a parser and runs CoreAPI's send coroutine; the parser turns JSON into a
 * typed response and the callback updates StaticData and the UI. Popups share one overlay and the
 * StaticData.popupState flag, which Escape handling and banner and teaser closing all read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CasinoMiniJSON;
using Facebook.Unity;
using Singleton = SA.Common.Pattern.Singleton<UM_GameServiceManager>;

/// <summary>
/// Lobby controller kept on a scene object; most public methods are button handlers or request
/// callbacks wired to the UI and to CoreAPI.
/// </summary>
public class LobbySystem : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so until this Start runs it holds whatever was assigned
	/// before, or null.
	/// </summary>
	public static LobbySystem instance;

	/// <summary>
	/// Filled from GlobalSystem.instance in Start and used for the tap and chip sounds in ChipBag
	/// and chipBagSound.
	/// </summary>
	public GlobalSystem GS;
	public LobbyChat chat;
	public LobbyEvent lobbyEvent;
	public PokerProfileData data;

	//popup management
	public GameObject overlay;
	public GameObject popupJackpot;
	public GameObject popupReward;
	public GameObject popupEvent;
	public GameObject popupGuest;
	public GameObject popupPromo;
	public GameObject popupAchievement;
	public GameObject popupReview;

	public GameObject panelDailyLogin;
	public GameObject panelTournament;
	public GameObject panelAchievement;
	public GameObject panelEvent;

	//ui references
	public Text jackpotTextChipSilver;
	public Text jackpotTextChipGold;
	public Text jackpotTextChipDiamond;
	public Text tournamentTimer;

	public Image photoProfile;
	public Image badgeImage;

	//chipbag
	public GameObject chipBagGameobj;
	/// <summary>
	/// Four chip bag stage sprites. ChipBagSpriteChanger shows index 0 to 2 on the bag and the next
	/// index on chipBagAlpha, so all four slots must be filled.
	/// </summary>
	public Sprite[] spritesChipBags = new Sprite [4];
	public Text timerChipBag;
	public GameObject chipBagGlow;
	public Image imageChipbag;
	public GameObject chipBagAlpha;

	//chat
	public Transform parentChatGlobal;
	public Transform parentChatSystem;

	public GameObject prefabChat;
	/// <summary>
	/// Global chat rows in order of creation; index 0 is the oldest and is the one
	/// ManageChatCapacity destroys.
	/// </summary>
	public List<GameObject> listChat = new List<GameObject>();
	/// <summary>
	/// System chat rows, kept the same way as listChat and trimmed by ManageChatSystemCapacity.
	/// </summary>
	public List<GameObject> listChatSystem = new List<GameObject>();

	//jackpot
	public Transform parentJackpotHand;
	public GameObject prefabJackpotHand;

	//sfx
	public AudioClip chipSound;

	//Teaser
	public MediaPlayerCtrl scrMedia;
	public Button btnSkip;
	public GameObject panelTeaser;
	/// <summary>
	/// Set true when the teaser video ends or is skipped.
	/// </summary>
	bool m_bFinish = false;

	//Banner
	public GameObject panelBanner;
	public Image imageBanner;
	public Text textBanner;

	//Loading Banner
	public GameObject loadingBanner;
	public GameObject loadingTeaser;

	public Image achievementBtnGlow;
	public Animator achievementBtnGlowAnimator;
	public Image inboxGlow;
	public Animator inboxGlowAnimator;

	private List<GameObject> listCreatedDailyLogin = new List<GameObject>();
	private List<GameObject> listCreatedGameObj = new List<GameObject>();

	[HideInInspector]
	public int remaining;
	/// <summary>
	/// Full countdown length from the time query. Only GetChipBagTimeRemainingCallback sets it, and
	/// ChipBagSpriteChanger measures elapsed time against it.
	/// </summary>
	private int maxRemaining;
	private int minutes;
	private int seconds;
	[HideInInspector]
	public bool chipTimerIsActive;
	/// <summary>
	/// Cleared when a claim is sent and set again when the claim answer arrives or the countdown
	/// ends, so a second tap while a claim is pending is rejected.
	/// </summary>
	private bool isRedem = true;
	private Image imageTemp;

	private bool hasEventListener;
	/// <summary>
	/// Held per component, so the guest warning appears at most once each time the lobby loads.
	/// </summary>
	private bool hasShownGuestWarning;

	void Start()
	{
		GS = GlobalSystem.instance;
		instance = this;
		GlobalSystem.instance.StartAnnounce ();
		FailSafeSetupIAP ();

		// Until the tutorial prompt has been answered once, the music is turned off and the prompt
		// is shown. The daily reward and the guest warning then wait for the No answer in
		// ConfirmTutorialNo.
		if(!DataUtility.LoadTutorialPopup()) {
			GlobalSystem.instance.soundUtilityScript.turnBGM(false);
			ShowPopUpTutorialShow();
		} else {
			CheckDailyReward();
			ShowPopUpGuestWarning();
		}

		LoadPhotoProfile();

		//disabling chipBag UI from lobby if it's guest player
		chipBagGameobj.SetActive(false);
		// A player counts as linked when any of the four identities is non-empty; only then is the
		// chip bag shown and its time requested. ChipBagSpriteChanger runs here before the server
		// answers, while remaining and maxRemaining are both 0, so elapsed time is 0 and no sprite
		// changes.
		if(!string.IsNullOrEmpty(StaticData.facebookId) || !string.IsNullOrEmpty(StaticData.googleId) || !string.IsNullOrEmpty(StaticData.playerMobile) || !string.IsNullOrEmpty(StaticData.userMail)) {
			chipBagGameobj.SetActive(true);
			GetChipBagTimeRemaining();
			ChipBagSpriteChanger();

			if(chipBagGameobj.activeSelf && !chipTimerIsActive) {
				chipTimerIsActive = true;
			}
		}

		// The glows follow the stored mail and achievement flags; CheckNotification and
		// CheckBanCallBack set them again from server values.
		if(StaticData.statusMail) {
			inboxGlow.enabled = true;
		} else if(!StaticData.statusMail) {
			inboxGlow.enabled = false;
		}
		
		if(StaticData.statusAchievement) {
			achievementBtnGlow.enabled = true;
		} else if(!StaticData.statusAchievement) {
			achievementBtnGlow.enabled = false;
		}
		SceneUtility.ClearAllScene();

		// With isReconnect set, the server is asked for an unfinished game to rejoin.
		if(GlobalSystem.instance.isReconnect){
			checkReconnect();
		}
	}


	void OnDestroy(){

	}

	void Update()
	{
		// Escape is ignored while GlobalSystem reports loading. With a popup open it closes every
		// popup, panel and the chat and marks the state off. With none open it marks the state on
		// and asks to confirm exit, so a second Escape dismisses that confirmation.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(!GlobalSystem.instance.isLoading)
			{
				if(StaticData.popupState == EnumData.PopupState.on){
					StaticData.popupState = EnumData.PopupState.off;
					CloseAllPopupCondition();
					CloseAllPanelCondition();
					chat.PanelChatClose();
					GlobalSystem.instance.CloseAllPopup();
				} else {
					StaticData.popupState = EnumData.PopupState.on;
					GlobalSystem.instance.SetPopupConfirmExitGame();
				}
			}
		}
	}

	void FailSafeSetupIAP()
	{
		Debug.Log("Lobby Shop Enable Initial: " + StaticData.initialData.isShopEnable);
		Debug.Log("Lobby Shop Enable : " + StaticData.isShopEnable);
		// GlobalSystem.Start runs SetupIAP before Loading has read the shop flag; the store is
		// set up here once, until its products have filled the shop.
		if(!StaticData.isShopUpdatedByServer) {
			GlobalSystem.instance.SetupIAP ();
		}
	}

	/// <summary>
	/// The avatar loads in a coroutine into photoProfile. For the badge, id 0 hides it; otherwise
	/// the first badge with a matching id is used. Keyword "0" keeps the current sprite, and when
	/// nothing matches the badge stays enabled with its previous sprite.
	/// </summary>
	public void LoadPhotoProfile() {
		StartCoroutine(CoreAPI.instance.LoadImage(StaticData.playerAvatar, null, photoProfile));

		if(StaticData.achievememtId==0){
			badgeImage.enabled = false;
		}else{
			badgeImage.enabled = true;
			List<BadgeAchievementData> badges = StaticData.badgeList;

			for (int i = 0, count = badges.Count; i < count; i++) {
				if (badges[i].id == StaticData.achievememtId) {
					if (badges[i].keyword != "0") {
						badgeImage.sprite = BadgeManager.instance.LoadSprite(badges[i].keyword);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Shows the spinner and posts playerId; the parser and checkReconnectCallback decide whether
	/// to rejoin.
	/// </summary>
	public void checkReconnect(){
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "axhGetPlayerGameDetail.php";
		request.formData.AddField("playerId", StaticData.playerId);

		Debug.Log("playerID: " + StaticData.playerId);

		request.callback = checkReconnectCallback;
		request.parser = checkReconnectResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Parses the rejoin answer and also writes StaticData.gameType while parsing. The JSON must
	/// hold a data list: a missing key throws from the dictionary indexer, and a value that is not
	/// a list leaves listData null.
	/// </summary>
	public APIResponse checkReconnectResponseParser(string jsonText) {
		Debug.Log("CHECK RECONNECT: " + jsonText);

		CheckReconnectAPIResponse response = new CheckReconnectAPIResponse();
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

		response.status = APIUtility.GetInt(root, "status");
		response.message = APIUtility.GetString(root, "message");
		response.isExist = APIUtility.GetInt(root, "isExist");
		List<object> listData = root["data"] as List<object>;

		// Each entry overwrites the same response fields, so with several entries the last one
		// wins. With none, type, gameId, url and port keep the values the response object was
		// created with.
		for (int i = 0; i < listData.Count; i++) {
			Dictionary<string, object> data = listData[i] as Dictionary<string, object>;

			response.type = APIUtility.GetInt(data, "type");
			
			// Type 1 reads game_id and marks a regular game. Any other type, such as 2, reads
			// sng_id and marks sit and go.
			if (response.type == 1) {
				response.gameId = APIUtility.GetInt(data, "game_id");
				StaticData.gameType =  EnumData.PokerType.regular;
			} else {
				response.gameId = APIUtility.GetInt(data, "sng_id");
				StaticData.gameType =  EnumData.PokerType.sit_n_go;
			}
			
			response.gameUrl = APIUtility.GetString(data, "game_url");
			response.gamePort = APIUtility.GetInt(data, "game_port");
		}

		return response;
	}

	/// <summary>
	/// The spinner is hidden whether the answer is an error, no game or a found game. Only a found
	/// game, with isExist other than 0, leads to a reconnect.
	/// </summary>
	public void checkReconnectCallback(APIResponse response) {
		Debug.Log("ADDRESS: " + NetworkConfig.backendIPAddress);
		if (response.isError) {                                
			Debug.Log("ERROR: " + response.errorMessage);
			GlobalSystem.instance.ShowLoadingRotation(false);
			return;
		}
		
		CheckReconnectAPIResponse cReconnectResponse = (CheckReconnectAPIResponse)response;
		// The loading spinner is hidden on both paths, as on an error response.
		if (cReconnectResponse.isExist == 0) {
			Debug.Log("game not exist");
			GlobalSystem.instance.ShowLoadingRotation(false);
		} else {
			Debug.Log("game exist");
			GlobalSystem.instance.ShowLoadingRotation(false);
			// StaticData fields are static, so these values are still set after the change to the
			// Poker scene.
			StaticData.reconnectStatus  = cReconnectResponse.status;
			StaticData.reconnectMessage  = cReconnectResponse.message;
			StaticData.reconnectGameId  = cReconnectResponse.gameId;
			StaticData.reconnectIsExist  = cReconnectResponse.isExist;
			StaticData.reconnectGameUrl  = cReconnectResponse.gameUrl;
			Debug.Log("GAME URL : " + cReconnectResponse.gameUrl);
			StaticData.reconnectGamePort  = cReconnectResponse.gamePort;
			//			connect game
			GlobalSystem.instance.ChangePort(StaticData.reconnectGameUrl);
			StartCoroutine(reconnectDelay());

		}
			
	}		
	
	/// <summary>
	/// Checks once per second with no limit on tries. On connection StopAllCoroutines stops every
	/// coroutine of this component, including this loop and the chat poll. The scene change on the
	/// next line still runs in the same step, because a coroutine only stops at its next yield.
	/// </summary>
	private IEnumerator reconnectDelay(){
		while(true){
			yield return new WaitForSeconds(1);
			if(SocketManager.instance.IsConnected){
				GlobalSystem.instance.ShowLoadingRotation(false);
				StopAllCoroutines();
				SceneUtility.ChangeScene("Poker");
			}
		}
	}

	#region LobbyReward
	/// <summary>
	/// Gated by StaticData.isShowDailyLogin. LobbyRewardCallback clears that flag on success and on
	/// error, so the claim is tried once until the flag is set again.
	/// </summary>
	public void CheckDailyReward()
	{
		if(!StaticData.isShowDailyLogin) {
			return;
		}

		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request = new APIRequest();
		request.apiName = "axhClaimDailyLogin.php";

		request.callback = LobbyRewardCallback;
		request.parser = LobbyRewardResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	#endregion

	#region SendChat
	/// <summary>
	/// A chat-banned player gets a localized popup instead. The input box is cleared only when the
	/// message was handed to GlobalSystem.
	/// </summary>
	public void SendChatToServer(string chatMessage)
	{
		if(!StaticData.isBannedChat) {
			GlobalSystem.instance.SendChatToServer(chatMessage);
			LobbyChat.instance.ClearChatMessage();
		} else {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "lobby_ban_chat", "btn_ok", null);
		}
	}
	#endregion

	#region DisplayChat
	/// <summary>
	/// Sends StaticData.chatCount as counter. With encryption on, the encrypted value and its IV go
	/// as two separate fields. The callback stores the new counter for the next call.
	/// </summary>
	public void DisplayChat()
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhGetChatMessage.php";

		List<SecurityEncryptionData> apiValues = new List<SecurityEncryptionData>();

		if (NetworkConfig.IsUsingEncryption) {
			apiValues.Add(SecurityEncryptionUtility.Encrypt(StaticData.chatCount.ToString()));

			request.formData.AddField("counter", apiValues[0].encrypted);
			request.formData.AddField("ivCounter", apiValues[0].iv);
		} else {
			request.formData.AddField("counter", StaticData.chatCount.ToString());
		}

		request.callback = DisplayChatCallback;
		request.parser = DisplayChatResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Appends each received message, stores the new counter and restarts the 10-second poll. On
	/// error nothing is shown and the counter is kept.
	/// </summary>
	public void DisplayChatCallback(APIResponse response)
	{
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
		}
		else
		{
			DisplayChatAPIResponse convertedResponse = (DisplayChatAPIResponse)response;

			for (int i = 0, count = convertedResponse.listChat.Count; i < count; i++) {
				SetChat(convertedResponse.listChat[i].userName, convertedResponse.listChat[i].chatMessage);
			}
			StaticData.chatCount = convertedResponse.chatCounter;

			// StopCoroutine with a string stops the coroutines started under that name, so the
			// restart here begins a fresh 10-second wait.
			StopCoroutine("ChatCheck");
			StartCoroutine("ChatCheck");
		}
	}

	/// <summary>
	/// The JSON must hold a chat list. Each entry gives memberName and chatMessage, and counter is
	/// read from the root.
	/// </summary>
	public APIResponse DisplayChatResponseParser(string jsonText)
	{
		Debug.Log("Get Chat: " + jsonText);

		DisplayChatAPIResponse response = new DisplayChatAPIResponse();

		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

		List<object> listChat = root["chat"] as List<object>;

		for (int i = 0, count = listChat.Count; i < count; i++) {
			Dictionary<string, object> chatData = listChat[i] as Dictionary<string, object>;
			ChatData chat = new ChatData();
			
			chat.userName = APIUtility.GetString(chatData, "memberName");
			chat.chatMessage = APIUtility.GetString(chatData, "chatMessage");
			
			response.listChat.Add(chat);
		}

		response.chatCounter = APIUtility.GetInt(root, "counter");

		return response;
	}

	/// <summary>
	/// Waits 10 seconds, requests chat, then starts itself again by name. It must be started by
	/// string so that StopCoroutine("ChatCheck") in DisplayChatCallback can find it.
	/// </summary>
	private IEnumerator ChatCheck() {
		yield return new WaitForSeconds(10);
		DisplayChat();
		StartCoroutine("ChatCheck");
	}

	/// <summary>
	/// SetParent keeps world position by default, so local position, rotation and scale are reset
	/// after parenting to place the row inside the layout. SetAsFirstSibling puts the newest row at
	/// the top.
	/// </summary>
	public void SetChat(string user, string newChatMessage)
	{
		EnumData.ChatType chatType = EnumData.ChatType.player;

		GameObject chat = Instantiate(prefabChat);
		chat.transform.SetParent(parentChatGlobal);
        chat.transform.localPosition = Vector3.zero;
        chat.transform.localEulerAngles = Vector3.zero;
		chat.transform.localScale = Vector3.one;
        chat.transform.SetAsFirstSibling();

        chat.GetComponent<ListChat>().Init(user, newChatMessage, chatType);

		listChat.Add(chat);

		ManageChatCapacity();

		if(chatType == EnumData.ChatType.system) {
			SetChatSystem(user, newChatMessage);
		}
	}

	public void SetChatSystem(string user, string newChatMessage)
	{
		GameObject chat = Instantiate(prefabChat);
        chat.transform.SetParent(parentChatSystem);
        chat.transform.localPosition = Vector3.zero;
        chat.transform.localEulerAngles = Vector3.zero;
        chat.transform.localScale = Vector3.one;
        chat.transform.SetAsFirstSibling();
        
        chat.GetComponent<ListChat>().Init(user, newChatMessage, EnumData.ChatType.system);
        
        listChatSystem.Add(chat);

        ManageChatSystemCapacity();
	}

	/// <summary>
	/// Removes at most one row per call; since each SetChat adds one, the list stays at 50. For
	/// example, the 51st row destroys the oldest, at index 0. Destroy waits for the end of the
	/// frame, while RemoveAt takes effect at once.
	/// </summary>
	private void ManageChatCapacity()
	{
		int count = listChat.Count;

		if(count > 50) {
			Destroy(listChat[0]);
			listChat.RemoveAt(0);
		}
	}

	/// <summary>
	/// Same 50-row rule for the system chat list.
	/// </summary>
	private void ManageChatSystemCapacity()
	{
		int count = listChatSystem.Count;
		
		if(count > 50) {
			Destroy(listChatSystem[0]);
			listChatSystem.RemoveAt(0);
		}
	}
	#endregion

	#region Tournament
	void SetTournamentTimer()
	{
		
	}
	#endregion

	#region ChipBag

	void ChipBagGlowReset()
	{
		chipBagGlow.SetActive(false);
	}

	/// <summary>
	/// Returns the bag to the first stage and sets the text to "Loading...", which ChipBag treats
	/// as not yet timed. The first TimerDown tick replaces that text through InitTime.
	/// </summary>
	void ChipBagSpriteReset()
	{
		imageChipbag.sprite = spritesChipBags[0];
		chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[0];
		timerChipBag.text = "Loading...";
		ChipBagGlowReset();
	}

	/// <summary>
	/// Picks the stage from elapsed seconds, maxRemaining minus remaining. With max 600, halfMax is
	/// 300. Remaining 400 gives 200 elapsed, so sprite 0 on the bag and sprite 1 on the alpha
	/// layer. Remaining 300 gives 300, so sprites 1 and 2. Remaining 0 gives 600, so sprites 2 and
	/// 3. Elapsed 0 matches no branch and leaves the sprites unchanged.
	/// </summary>
	public void ChipBagSpriteChanger()
	{
		int halfMax = maxRemaining / 2;
		int currentTime = (maxRemaining - remaining);

		// halfMax * 2 drops one second when maxRemaining is odd. With 601, halfMax is 300, so the
		// last stage starts at 600 elapsed, with one second still remaining.
		if(currentTime >= (halfMax * 2)) {
			if(currentTime == (halfMax * 2)) {
				chipBagAlpha.SetActive(false);
				chipBagGlow.SetActive(true);
			}
			imageChipbag.sprite = spritesChipBags[2];
			chipBagAlpha.SetActive(true);
			chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[3];
		} else if(currentTime >= halfMax) {
			if(currentTime == halfMax) {
				chipBagAlpha.SetActive(false);
				chipBagGlow.SetActive(true);
			}
			imageChipbag.sprite = spritesChipBags[1];
			chipBagAlpha.SetActive(true);
			chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[2];
		} else if(currentTime > 0) {
			if(currentTime > 0 && currentTime <= 1) {
				chipBagAlpha.SetActive(false);
				chipBagGlow.SetActive(true);
			}
			imageChipbag.sprite = spritesChipBags[0];
			chipBagAlpha.SetActive(true);
			chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[1];
		}
	}

	/// <summary>
	/// Formats remaining as minutes and seconds. For 125 that is 2 and 5, giving "02:05". PadLeft
	/// only pads, so 6000 gives "100:00". At 0 or below the text becomes the formatted chip bag
	/// value with a currency suffix, in green.
	/// </summary>
	void InitTime()
	{
		seconds = remaining;
		minutes = seconds / 60;
		seconds = seconds % 60;

		string remainingTimeStr = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
		timerChipBag.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, remainingTimeStr);

		if(remaining == 0 || (remaining <= 0)) {
			string chipBagValueFormated = GlobalUtility.CurrencyFormater(StaticData.chipBagValue);

			string chipBagCurrencyTypeStr;

			// Gold and diamond have their own suffixes; any other type, silver included, takes the
			// default.
			switch(StaticData.chipBagType) {
				case EnumData.CurrencyType.gold : chipBagCurrencyTypeStr = " GC!!"; break;
				case EnumData.CurrencyType.diamond : chipBagCurrencyTypeStr = " DC!!"; break;
				default : chipBagCurrencyTypeStr = " SC!!"; break;
			}
			remainingTimeStr = chipBagValueFormated + chipBagCurrencyTypeStr;

			timerChipBag.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.green, remainingTimeStr);
		}
	}

	/// <summary>
	/// The first tick comes after one second, then one every second.
	/// </summary>
	public void StartTimerDown()
	{
		InvokeRepeating("TimerDown", 1f, 1f);
	}

	/// <summary>
	/// With remaining 1, a tick makes it 0, updates the sprites and InitTime shows the reward text.
	/// The next tick finds 0, so it re-enables claiming, cancels the repeat and clears
	/// chipTimerIsActive.
	/// </summary>
	void TimerDown()
	{
		if(remaining > 0) {
			remaining--;
			ChipBagSpriteChanger();
		} else {
			isRedem = true;
			CancelInvoke("TimerDown");
			chipTimerIsActive = false;
		}
		
		InitTime();
	}

	/// <summary>
	/// Sends memberId, encrypted with its IV when encryption is on. The answer sets remaining and
	/// maxRemaining.
	/// </summary>
	public void GetChipBagTimeRemaining()
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhGetChipBag.php";

		List<SecurityEncryptionData> apiValues = new List<SecurityEncryptionData>();
		
		if (NetworkConfig.IsUsingEncryption) {
			apiValues.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

			request.formData.AddField("memberId", apiValues[0].encrypted);
			request.formData.AddField("ivMemberId", apiValues[0].iv);
		} else {
			request.formData.AddField("memberId", StaticData.playerId);
		}

		apiValues.Clear();

		request.callback = GetChipBagTimeRemainingCallback;
		request.parser = GetChipBagTimeRemainingResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
		// Set once the request coroutine has started, so the callback finds it true and starts the
		// countdown.
		chipTimerIsActive = true;
	}

	/// <summary>
	/// The claim request carries no form fields here. The callback re-enables claiming and restarts
	/// the countdown.
	/// </summary>
	public void ClaimChipBagToServer()
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhClaimChipBag.php";
		
		request.callback = ClaimChipBagToServerCallback;
		request.parser = ClaimChipBagToServerResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	#endregion

	#region SetActivePopup

	/// <summary>
	/// The four panels are exclusive. Each Btn handler closes them all, marks the popup state on so
	/// Escape can close it, then opens one.
	/// </summary>
	public void CloseAllPanelCondition()
	{
		panelDailyLogin.SetActive(false);
		panelTournament.SetActive(false);
		panelAchievement.SetActive(false);
		panelEvent.SetActive(false);
	}

	public void BtnPanelDailyLogin()
	{
		CloseAllPanelCondition();
		StaticData.popupState = EnumData.PopupState.on;
		panelDailyLogin.SetActive(true);
	}

	public void BtnPanelTournament()
	{
		CloseAllPanelCondition();
		StaticData.popupState = EnumData.PopupState.on;
		panelTournament.SetActive(true);
		SetTournamentTimer();
	}

	public void BtnPanelAchievement()
	{
		CloseAllPanelCondition();
		StaticData.popupState = EnumData.PopupState.on;
		panelAchievement.SetActive(true);
	}

	public void BtnPanelEvent()
	{
		CloseAllPanelCondition();
		StaticData.popupState = EnumData.PopupState.on;
		panelEvent.SetActive(true);
	}

	public void ClosePopupEvent()
	{
		CloseAllPopupCondition();
	}

	public void ClosePopJackpot()
	{
		CloseAllPopupCondition();
	}

	/// <summary>
	/// Closing this popup also refreshes the inbox and achievement glows from the server.
	/// </summary>
	public void ClosePopupAchievement()
	{
		CloseAllPopupCondition();
		CheckNotification();
	}

	public void BtnPopGuestLogin()
	{
		CloseAllPopupCondition();
		SceneUtility.ChangeScene("Connect");
	}

	public void BtnPopGuestCancel()
	{
		CloseAllPopupCondition();
	}

	public void ClosePopPromo()
	{
		CloseAllPopupCondition();
	}

	/// <summary>
	/// Signs a web login: the digest is MD5 over the session, the Unix time in whole seconds and
	/// StaticData.MD5KeySecret concatenated. The URL carries the session, the time and that digest.
	/// The same success is then reported to the game's own tracking, to Facebook app events and, on
	/// mobile only, to the attribution SDK.
	/// </summary>
	public void BtnPopPromoWeb()
	{
		CloseAllPopupCondition();
		int cTimeStamp = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		string keyedHash;
		keyedHash = StaticData.apiSession + cTimeStamp + StaticData.MD5KeySecret;

		Application.OpenURL ("https://api.lobby-web.example/html/weblogin.php?&sessUser=" + StaticData.apiSession + "&time=" + cTimeStamp + "&sign=" + NetworkUtility.Md5Sum(keyedHash));

		GlobalSystem.instance.TrackAPI("Button", "Success Exchange Rewards", "Web", -1);

		Dictionary<string, object> dataFacebook = new Dictionary<string, object>();

		dataFacebook["fb_content_id"] = "open_promo_web";
		dataFacebook["fb_description"] = "Opening web for Reward Exchange";
		dataFacebook["fb_success"] = "1";

		GlobalSystem.instance.TrackEventsViaFacebook("Exchange Rewards via Web", null, dataFacebook);

		// The attribution event is only sent on mobile platforms.
		if (Application.isMobilePlatform) {
			Dictionary<string, string> eventValue = new Dictionary<string, string> ();
			eventValue.Add ("af_success", "1");		
			
			AppsFlyer.trackRichEvent ("af_promo_web", eventValue);
		}
	}

	/// <summary>
	/// Reports the QR choice, then leaves for the QR scene.
	/// </summary>
	public void BtnPopPromoQR()
	{
		CloseAllPopupCondition();

		GlobalSystem.instance.TrackAPI("Button", "Success Exchange Rewards", "QR", -1);

		SceneUtility.ChangeScene("QR Scene");
	}

	//helper method
	void CloseAllPopupCondition()
	{
		// Hides the overlay and every lobby popup except popupReview, which only the review
		// callbacks show and hide. popupState is left for the callers to set.
		overlay.SetActive(false);
		popupJackpot.SetActive(false);
		popupEvent.SetActive(false);
		popupReward.SetActive(false);
		popupGuest.SetActive(false);
		popupPromo.SetActive(false);	
		popupAchievement.SetActive(false);
	}

	/// <summary>
	/// The popup opens right away; the jackpot values and hands fill in when CheckJackpot's answer
	/// arrives.
	/// </summary>
	void ShowJackpotPop()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition();
		overlay.SetActive(true);
		popupJackpot.SetActive(true);
		CheckJackpot();
	}

	/// <summary>
	/// Opens the event popup with the daily login panel selected.
	/// </summary>
	void ShowPopUpEvent()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition();
		overlay.SetActive(true);
		popupEvent.SetActive(true);
		CloseAllPanelCondition();
		panelDailyLogin.SetActive(true);
		if(StaticData.listEventData.Count > 0) {
		}
	}

	void ShowPopUpDailyLogin()
	{
		ShowPopUpEvent();
		CloseAllPanelCondition();
		panelDailyLogin.SetActive(true);
	}

	/// <summary>
	/// Shown only when all four identities are empty and the warning has not appeared yet in this
	/// lobby.
	/// </summary>
	public void ShowPopUpGuestWarning() {
		if (string.IsNullOrEmpty(StaticData.facebookId) && string.IsNullOrEmpty(StaticData.googleId) && string.IsNullOrEmpty(StaticData.playerMobile) && string.IsNullOrEmpty(StaticData.userMail) && !hasShownGuestWarning) {
			StaticData.popupState = EnumData.PopupState.on;
			CloseAllPopupCondition();
			overlay.SetActive(true);
			popupGuest.SetActive(true);
			hasShownGuestWarning = true;
		}
	}

	void ShowPopUpPromo()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition();
		overlay.SetActive(true);
		popupPromo.SetActive(true);
	}

	void ShowPopUpAchievement()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition();
		overlay.SetActive(true);
		popupAchievement.SetActive(true);
	}

	/// <summary>
	/// Uses GlobalSystem's two-button dialog. Both answers save the tutorial flag, so the prompt
	/// does not return.
	/// </summary>
	void ShowPopUpTutorialShow()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition();
		overlay.SetActive(true);
		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "lobby_popup_view_tuto", ConfirmTutorialYes, ConfirmTutorialNo, "poker_btn_yes", "poker_confirm_btn_no");
	}

	/// <summary>
	/// Yes leaves for the tutorial scene without claiming the daily reward here.
	/// </summary>
	void ConfirmTutorialYes()
	{
		CloseAllPopupCondition();
		DataUtility.SaveTutorialPopup(true);
		SceneUtility.ChangeScene("Poker Tutorial");
	}

	/// <summary>
	/// No continues with the steps Start would have run when the prompt had already been answered.
	/// </summary>
	void ConfirmTutorialNo() {
		CloseAllPopupCondition();
		DataUtility.SaveTutorialPopup(true);
		CheckDailyReward();
		ShowPopUpGuestWarning();
	}
	
	/// <summary>
	/// Rating answers sent to the server: 1 for rate now, 0 for later and 2 for no thanks.
	/// </summary>
	public void BtnRateNow()
	{
		UpdateReview(1);
	}

	public void BtnRateLater()
	{
		UpdateReview(0);
	}

	public void BtnNoThanks()
	{
		UpdateReview(2);
	}
	#endregion

	#region ObjectClick

	public void InitToggleChat()
	{
		chat.InitToggle();
	}
	
	public void OpenPlay()
	{
		SceneUtility.ChangeScene("Game Type");
	}

	/// <summary>
	/// The popup state is marked on before the request; the popup itself appears in EventCallback
	/// on either outcome.
	/// </summary>
	public void OpenEvent()
	{
		StaticData.popupState = EnumData.PopupState.on;
		GetEventData();
	}

	/// <summary>
	/// Silver is stored both in StaticData and in PlayerPrefs under chip_type, as the enum name
	/// string.
	/// </summary>
	public void OpenStore()
	{
		StaticData.clickedCurrency = EnumData.CurrencyType.silver;
		PlayerPrefs.SetString("chip_type", ""+EnumData.CurrencyType.silver);
		SceneUtility.ChangeScene("Shop Big");
	}

	/// <summary>
	/// Opening the chat also fetches messages at once, and that fetch's callback starts the
	/// 10-second poll.
	/// </summary>
	public void OpenChat()
	{
		
		CloseAllPopupCondition();
		StaticData.popupState = EnumData.PopupState.on;
		chat.PanelChatOpen();
		DisplayChat();
	}
	
	public void OpenJackpot()
	{
		ShowJackpotPop();
	}

	public void OpenAchievement()
	{	
		SceneUtility.ChangeScene("Achievement");
	}

	public void OpenPromo()
	{
		ShowPopUpPromo();
	}

	public void OpenInvite()
	{
		SceneUtility.ChangeScene("Invite");
	}

	public void OpenLeaderboard()
	{
		SceneUtility.ChangeScene("Leaderboard");
	}

	public void OpenInbox()
	{
		SceneUtility.ChangeScene("Mail");
	}

	public void OpenSwitchGame()
	{
		SceneUtility.ChangeScene("Game Selection");
	}

	public void OpenProfileQuick()
	{
		SceneUtility.ChangeScene("Profile Player");
	}

	/// <summary>
	/// A claim needs all three: no claim pending, the countdown at 0 and a time already loaded
	/// instead of the "Loading..." placeholder. The countdown is cancelled until the claim answer
	/// restarts it. Any other tap only plays the end-tap sound.
	/// </summary>
	public void ChipBag()
	{
		if(isRedem && remaining == 0 && timerChipBag.text != "Loading...") {
			StartCoroutine("chipBagSound");
			ClaimChipBagToServer();
			CancelInvoke("TimerDown");
			isRedem = false;
			GlobalSystem.instance.ShowLoadingRotation(true);
		} else {
			GS.playSoundEndTap();
		}
	}

	/// <summary>
	/// The tap sound plays first, then the chip sound 0.8 seconds later.
	/// </summary>
	private IEnumerator chipBagSound()
	{
		GS.playSoundTap();
		yield return new WaitForSeconds(0.8f);
		GS.playSoundSpesific(chipSound);
	}
	#endregion

	#region JackpotPopup
	/// <summary>
	/// Needs at least three jackpot values, read by position as silver, gold and diamond. Destroy
	/// only takes effect at the end of the frame, so childCount stays fixed during the clearing
	/// loop and every old hand is removed.
	/// </summary>
	public void UpdateJackpotInfo(JackpotData jackpotData)
	{
		jackpotTextChipSilver.text = GlobalUtility.CurrencyFormater(jackpotData.jackpotValueDataList[0].jackpotValue);
		jackpotTextChipGold.text = GlobalUtility.CurrencyFormater(jackpotData.jackpotValueDataList[1].jackpotValue);
		jackpotTextChipDiamond.text = GlobalUtility.CurrencyFormater(jackpotData.jackpotValueDataList[2].jackpotValue);

		//clearing jackpot cards then generating new ones
		for(int i=0; i<parentJackpotHand.childCount; i++) {
			Destroy(parentJackpotHand.GetChild(i).gameObject);
		}

		// One hand object per card entry, each set up from its JackpotCardData.
		for(int i=0; i<jackpotData.jackpotCardDataList.Count; i++) {
			JackpotCardData jackpotCardData = jackpotData.jackpotCardDataList[i];

			GameObject jackpotHand = Instantiate(prefabJackpotHand);
			jackpotHand.transform.SetParent(parentJackpotHand);
			jackpotHand.transform.localScale = Vector3.one;
			jackpotHand.transform.localPosition = Vector3.zero;
			jackpotHand.GetComponent<JackpotHand>().Init(jackpotCardData);
		}
	}
	#endregion

	#region GetChipBagDataCallBack
	/// <summary>
	/// Stores both countdown values and starts TimerDown only while chipTimerIsActive is set; an
	/// error leaves the bag on its current text.
	/// </summary>
	public void GetChipBagTimeRemainingCallback(APIResponse response)
	{
		if (response.isError) {
			Debug.Log(response.errorMessage);
		} else {
			ChipBagTimeRemainingAPIResponse convertedResponse = (ChipBagTimeRemainingAPIResponse)response;

			remaining = convertedResponse.remainSecond;
			maxRemaining = convertedResponse.maxRemainSecond;

			if (chipTimerIsActive) InvokeRepeating("TimerDown", 1f, 1f);
		}
	}
	
	/// <summary>
	/// Reads chipBagTime into remainSecond and chipBagMax into maxRemainSecond.
	/// </summary>
	public APIResponse GetChipBagTimeRemainingResponseParser(string jsonText)
	{
		ChipBagTimeRemainingAPIResponse response = new ChipBagTimeRemainingAPIResponse();

		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

		response.remainSecond = APIUtility.GetInt(root, "chipBagTime");
		response.maxRemainSecond = APIUtility.GetInt(root, "chipBagMax");

		return response;
	}

	#endregion

	#region ClaimChipBagCallBack
	/// <summary>
	/// Claiming is re-enabled on both paths, so a failed claim can be tapped again.
	/// </summary>
	public void ClaimChipBagToServerCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		isRedem = true;

		if (response.isError) {
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "lobby_claim_pouch_fail", "btn_ok", null);
		} else {
			ClaimChipBagAPIResponse convertedResponse = (ClaimChipBagAPIResponse)response;

			// The player's currencies are replaced by the list the claim returned.
			StaticData.listStaticCurrency = convertedResponse.listChip;
			
			if (HUDSystem.instance != null) {
				HUDSystem.instance.SetGlobalChipAnimation();
				HUDSystem.instance.SetChipGlowAnimation(true, (int)StaticData.chipBagType);
			}

			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", "lobby_claim_pouch", "btn_ok", null);

			ChipBagSpriteReset();
			chipTimerIsActive = true;
			// The new countdown length comes from maxChipBag. maxRemaining is not changed here, so
			// the stages keep measuring against the length from the last time query.
			remaining = convertedResponse.maxRemainSecond;
			if (chipTimerIsActive == true) InvokeRepeating("TimerDown", 1f, 1f);

		}
	}

	/// <summary>
	/// The JSON must hold a chip list. Each entry gives a currencyID and a long chip value, and
	/// maxChipBag is read from the root.
	/// </summary>
	public APIResponse ClaimChipBagToServerResponseParser(string jsonText)
	{
		Debug.Log("Claim Chip Bag Json: " + jsonText);
		ClaimChipBagAPIResponse response = new ClaimChipBagAPIResponse();

		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		List<object> listChip = root["chip"] as List<object>;
		
		for (int i = 0, count = listChip.Count; i < count; i++) {
			Dictionary<string, object> chipData = listChip[i] as Dictionary<string, object>;
			CurrencyData chip = new CurrencyData();
			
			chip.id = APIUtility.GetInt(chipData, "currencyID");
			chip.value = APIUtility.GetLong(chipData, "chip");
			
			response.listChip.Add(chip);
		}

		response.maxRemainSecond = APIUtility.GetInt(root, "maxChipBag");

		return response;
	}

	#endregion

	#region LobbyRewardCallBack

	/// <summary>
	/// An error still shows the teaser and clears the daily flag, so the claim is not retried
	/// automatically.
	/// </summary>
	public void LobbyRewardCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			Debug.Log(response.errorMessage);
			ShowVideoTeaser();
			StaticData.isShowDailyLogin = false;
		} else {
			LobbyRewardAPIResponse convertedResponse = (LobbyRewardAPIResponse)response;

			ShowVideoTeaser();

			ShowPopUpDailyLogin();

			// The reward is handed to LobbyDaily half a second after the popup opens.
			StartCoroutine(SetDailyReward(convertedResponse.rewardDailyLoginData));

			StaticData.listStaticCurrency = convertedResponse.listChip;

			// Tracking is only sent when StaticData.isCreateCharacterSuccess is set.
			if (StaticData.isCreateCharacterSuccess) {
				GlobalSystem.instance.TrackAPI("Reward", "Success Claim", "Daily Login Reward", -1);
				
				Dictionary<string, object> dataFacebook = new Dictionary<string, object>();
				dataFacebook["fb_content_id"] = "daily_login";
				dataFacebook["fb_description"] = "Daily Reward has been claimed";
				dataFacebook["fb_success"] = "1";
				
				GlobalSystem.instance.TrackEventsViaFacebook("Daily Login Claim(s)", null, dataFacebook);
				
				if (Application.isMobilePlatform) {
					Dictionary<string, string> eventValue = new Dictionary<string, string> ();
					eventValue.Add ("af_success", "1");		
					
					AppsFlyer.trackRichEvent ("af_daily_login_claim", eventValue);
				}
			}

			StaticData.isShowDailyLogin = false;
		}
	}

	private IEnumerator SetDailyReward(RewardDailyLoginData data) {
		yield return new WaitForSeconds(0.5f);
		LobbyDaily.instance.ShowReward(data);
	}

	/// <summary>
	/// The reward is stored pre-formatted as text with its currency type and a stack size of 1.
	/// playerCoin must be a list, and each entry holds a currency id and amount.
	/// </summary>
	public APIResponse LobbyRewardResponseParser(string jsonText)
	{
		Debug.Log("Daily Login: " + jsonText);
		LobbyRewardAPIResponse response = new LobbyRewardAPIResponse();

		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		RewardDailyLoginData dailyReward = new RewardDailyLoginData();
		dailyReward.rewardStringValue = GlobalUtility.CurrencyFormater(APIUtility.GetLong(root, "reward"));
		dailyReward.currType = (EnumData.CurrencyType) APIUtility.GetInt(root, "coin_type_id");
		dailyReward.stackSize = 1;

		response.rewardDailyLoginData = dailyReward;

		List<object> listChip = root["playerCoin"] as List<object>;

		for (int i = 0, count = listChip.Count; i < count; i++) {
			Dictionary<string, object> chipData = listChip[i] as Dictionary<string, object>;
			CurrencyData chip = new CurrencyData();
			
			chip.id = APIUtility.GetInt(chipData, "currencyID");
			chip.value = APIUtility.GetLong(chipData, "chip");
			
			response.listChip.Add(chip);
		}

		response.isRating = APIUtility.GetInt(root, "isRating");

		return response;
	}
	#endregion

	#region CheckJackpotCallBack
	/// <summary>
	/// Requests jackpot totals and hands. The callback stores them in StaticData.jackpotData and
	/// redraws the popup.
	/// </summary>
	public void CheckJackpot()
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhJackpotDetail.php";
		
		request.callback = JackpotPopupDetailsCallback;
		request.parser = JackpotPopupDetailsResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	public void JackpotPopupDetailsCallback(APIResponse response)
	{
		if (response.isError) {
			Debug.Log(response.errorMessage);
		} else {
			JackpotPopupDetailsAPIResponse convertedResponse = (JackpotPopupDetailsAPIResponse)response;
			StaticData.jackpotData = convertedResponse.jackpotData;
			UpdateJackpotInfo(convertedResponse.jackpotData);
		}
	}
	
	/// <summary>
	/// The JSON must hold jackpot and jackpotCard lists, and each card entry needs its own card
	/// list.
	/// </summary>
	public APIResponse JackpotPopupDetailsResponseParser(string jsonText)
	{
		Debug.Log("Jackpot Detail" + jsonText);
		JackpotPopupDetailsAPIResponse response = new JackpotPopupDetailsAPIResponse();
		
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		List<object> jackpotValue = root["jackpot"] as List<object>;
		
		for (int i = 0, count = jackpotValue.Count; i < count; i++) {
			Dictionary<string, object> jackpotValueData = jackpotValue[i] as Dictionary<string, object>;
			
			JackpotValueData jackpotValueResult = new JackpotValueData();
			
			jackpotValueResult.currencyId = APIUtility.GetInt(jackpotValueData, "coin_type_id");
			jackpotValueResult.jackpotValue = APIUtility.GetLong(jackpotValueData, "jackpot");

			response.jackpotData.jackpotValueDataList.Add(jackpotValueResult);
		}


		List<object> jackpotCard = root["jackpotCard"] as List<object>;
		
		for (int i = 0, count = jackpotCard.Count; i < count; i++) {
			
			Dictionary<string, object> jackpotHand = jackpotCard[i] as Dictionary<string, object>;
			
			JackpotCardData jackpotCardData = new JackpotCardData();
			
			jackpotCardData.jackpotCardId = APIUtility.GetInt(jackpotHand, "jackpot_card_id");
			jackpotCardData.jackpotCardName = APIUtility.GetString(jackpotHand, "jackpot_card");

			jackpotCardData.jackpotBonusType = APIUtility.GetInt(jackpotHand, "win_type");
			jackpotCardData.bonusConversionRatio = APIUtility.GetFloat(jackpotHand, "ratio");

			response.jackpotData.jackpotCardDataList.Add(jackpotCardData);
			
			List<object> card = jackpotHand["card"] as List<object>;
			for (int m = 0, count2 = card.Count; m < count2; m++) {
				Dictionary<string, object> cards = card[m] as Dictionary<string, object>;

				// Index i points at the entry added just above, since the card list starts empty
				// and grows once per loop step.
				response.jackpotData.jackpotCardDataList[i].cardID.Add(APIUtility.GetInt(cards, "card_id"));
			}
		}
		
		return response;
	}
	#endregion

	#region GetEventData
	/// <summary>
	/// The spinner stays up until EventCallback runs.
	/// </summary>
	public void GetEventData()
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request = new APIRequest();
		request.apiName = "axhGameEvent.php";
		
		request.callback = EventCallback;
		request.parser = EventResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// The popup opens on both outcomes; on error it shows whatever StaticData.listEventData
	/// already held.
	/// </summary>
	public void EventCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			Debug.Log(response.errorMessage);
			ShowPopUpEvent();
		} else {
			EventDataResponse convertedResponse = (EventDataResponse)response;
			// The stored event list is replaced as a whole, and then lobbyEvent rebuilds its
			// entries from it.
			StaticData.listEventData = convertedResponse.listEvent;
			ShowPopUpEvent();
			lobbyEvent.RefreshListEvent();
		}
	}
	
	public APIResponse EventResponseParser(string jsonText)
	{
		EventDataResponse response = new EventDataResponse();

		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

		List<object> listEvent = root["arr_event"] as List<object>;

		for (int i = 0; i < listEvent.Count; i++) {
			Dictionary<string, object> eventData = listEvent[i] as Dictionary<string, object>;

			EventData evt = new EventData();
			// Event ids are positions starting at 1, not values from the server.
			evt.eventID = (i+1);
			evt.eventName = APIUtility.GetString(eventData, "event_title");
			evt.eventContent = APIUtility.GetString(eventData, "event_desc");
			evt.urlImage = APIUtility.GetString(eventData, "image_banner");
			evt.urlThumbnail = APIUtility.GetString(eventData, "image_button");
			evt.urlEvent = APIUtility.GetString(eventData, "url");
			response.listEvent.Add(evt);
		}

		return response;

	}


	#endregion

	#region CheckBanCallBack
	/// <summary>
	/// Sends memberId, encrypted with its IV when encryption is on. The callback either logs the
	/// player out or rebuilds the lobby state.
	/// </summary>
	public void CheckBan()
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request = new APIRequest();
		request.apiName = "axhCheckBanNew.php";

		List<SecurityEncryptionData> apiValues = new List<SecurityEncryptionData>();
		
		if (NetworkConfig.IsUsingEncryption) {
			apiValues.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			
			request.formData.AddField("memberId", apiValues[0].encrypted);
			request.formData.AddField("ivMemberId", apiValues[0].iv);
		} else {
			request.formData.AddField("memberId", StaticData.playerId);
		}

		request.callback = CheckBanCallBack;
		request.parser = CheckBanResponseParser;

		apiValues.Clear();

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// The result uses the largest non-zero unit, and each unit is a whole count of the full
	/// duration, except the days after whole weeks, which are those left over. For example, 90
	/// gives "1 minute(s)", 7200 gives "2 hour(s)", and 45 gives "45 second(s)".
	/// </summary>
	public string CalculateBanTime(long duration)
	{
		string banTime = string.Empty;

		long weekRemaining = duration / 604800;
		long dayRemaining = duration / 86400;
		long hourRemaining = duration / 3600;
		long minuteRemaining = duration / 60;
		// The compound %= also changes duration. That is harmless here because every other
		// quotient was computed before this line.
		long secondRemaining = duration %= 60;

		// The week form is chosen only when days are left over past whole weeks. 691200 seconds
		// gives "1 week(s) and 1 day(s)", but 1209600 has none left over and falls to the day
		// branch as "14 day(s)".
		if (weekRemaining > 0 && dayRemaining % 7 > 0) {
			banTime = weekRemaining.ToString() + " week(s) and " + (dayRemaining % 7).ToString() + " day(s)";
		} else if (dayRemaining > 0) {
			banTime = dayRemaining.ToString() + " day(s)";
		} else if (hourRemaining > 0) {
			banTime = hourRemaining.ToString() + " hour(s)";
		} else if (minuteRemaining > 0) {
			banTime = minuteRemaining.ToString() + " minute(s)";
		} else {
			banTime = secondRemaining.ToString() + " second(s)";
		}

		return banTime;
	}

	public void CheckBanCallBack(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		if (response.isError) {
			Debug.Log(response.errorMessage);
			// On a request error the ban check is sent again after 10 seconds, as often as it
			// fails.
			Invoke("CheckBan", 10f);
		} else {
			CheckBanAPIResponse convertedResponse = (CheckBanAPIResponse)response;
			
			// Status 2 ends the session: it is tracked, the player is signed out of the provider,
			// stored session data is removed and the Login scene opens with a ban message.
			if (convertedResponse.status == 2) {

				GlobalSystem.instance.TrackAPI("Button", "Success LogOut", "LogOut", -1);

				Dictionary<string, object> dataFacebook = new Dictionary<string, object>();
				dataFacebook["fb_content_id"] = "log_out";
				dataFacebook["fb_description"] = "Log out successful";
				dataFacebook["fb_success"] = "1";
				
				GlobalSystem.instance.TrackEventsViaFacebook("Log Out(s)", null, dataFacebook);
				
				if (Application.isMobilePlatform) {
					Dictionary<string, string> eventValue = new Dictionary<string, string> ();
					eventValue.Add ("af_success", "1");		
					
					AppsFlyer.trackRichEvent ("af_log_out", eventValue);
				}

				// Facebook is checked first; the game service is only disconnected when there is
				// no Facebook id and a Google id is set.
				if (!string.IsNullOrEmpty(StaticData.facebookId)) {
					if (FB.IsLoggedIn) {
						FB.LogOut();
					}
				} else if (!string.IsNullOrEmpty(StaticData.googleId)){
					if (Singleton.Instance.IsConnected) {
						Singleton.Instance.Disconnect();
					}
				}

				DataUtility.RemoveSessionID();
				DataUtility.RemoveStaticUserData();
				GlobalUtility.SaveData();

				SceneUtility.ChangeScene("Login");
				// An empty time gives the permanent ban message; otherwise the time is passed as
				// an argument to the timed message.
				if (string.IsNullOrEmpty(convertedResponse.time)) {
					GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account_permanent", "btn_ok", null);
				} else {
					GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account", string.Empty, null, convertedResponse.time);
				}
			} else {
				// Status 3 only bans chat; any status other than 2 continues into the normal lobby
				// setup.
				if(convertedResponse.status == 3) {
					StaticData.isBannedChat = true;
				}
				// Unlike Start, an unanswered tutorial here shows the teaser rather than the
				// tutorial prompt.
				if(!DataUtility.LoadTutorialPopup()) {
					GlobalSystem.instance.soundUtilityScript.turnBGM(false);
					ShowVideoTeaser();
				} else {
					CheckDailyReward();
					ShowPopUpGuestWarning();
				}

				LoadPhotoProfile();

				//disabling chipBag UI from lobby if it's guest player
				chipBagGameobj.SetActive(false);
				if(!string.IsNullOrEmpty(StaticData.facebookId) || !string.IsNullOrEmpty(StaticData.googleId) || !string.IsNullOrEmpty(StaticData.playerMobile) || !string.IsNullOrEmpty(StaticData.userMail)) {
					chipBagGameobj.SetActive(true);
					ChipBagSpriteChanger();

					if(chipBagGameobj.activeSelf && !chipTimerIsActive) {
						chipTimerIsActive = true;
					}
				}

				// The countdown starts from the ban check's chipBagTime. maxRemaining is not set
				// here, so the stage sprites use the value from the last time query.
				remaining = convertedResponse.chipBagTimeRemaining;
				if (chipTimerIsActive) InvokeRepeating("TimerDown", 1f, 1f);

				// Values other than 0 or 1 leave the glow as it was.
				if(convertedResponse.statusMail == 1) {
					inboxGlow.enabled = true;
				} else if(convertedResponse.statusMail == 0) {
					inboxGlow.enabled = false;
				}
				
				if(convertedResponse.statusAchievement == 1) {
					achievementBtnGlow.enabled = true;
				} else if(convertedResponse.statusAchievement == 0) {
					achievementBtnGlow.enabled = false;
				}
				SceneUtility.ClearAllScene();
			}
		}
	}

	private IEnumerator RegisterChatDelay(){
		yield return new WaitForSeconds(1f);
	}
	
	/// <summary>
	/// Reads the ban status, message, display time and duration, plus the inbox, achievement,
	/// tutorial and chip bag fields the callback uses.
	/// </summary>
	public APIResponse CheckBanResponseParser(string jsonText)
	{
		Debug.Log("Check Ban " + jsonText);
		CheckBanAPIResponse response = new CheckBanAPIResponse();
		
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.status = APIUtility.GetInt(root, "status");
		response.message = APIUtility.GetString(root, "message");
		response.time = APIUtility.GetString(root, "time");
		response.duration = APIUtility.GetLong(root, "duration");

		response.statusMail = APIUtility.GetInt(root, "statusInbox");
		response.statusAchievement = APIUtility.GetInt(root, "statusAchievement");
		response.statusTutorial = APIUtility.GetInt(root, "is_tutorial");
		response.chipBagTimeRemaining = APIUtility.GetInt(root, "chipBagTime");

		return response;
	}
	#endregion

	#region Teaser
	/// <summary>
	/// Content type 0 plays a video, 1 shows an image banner and any other value shows nothing.
	/// </summary>
	public void ShowVideoTeaser()
	{
		if (StaticData.initialData.teaserContentType == 0) {
			VideoContent();
		} else if (StaticData.initialData.teaserContentType == 1) {
			ImageContent();
		} else {
			
		}
	}

	private void ImageContent()
	{
		loadingBanner.SetActive(true);
		overlay.SetActive(true);
		panelBanner.SetActive(true);
		StartCoroutine(LoadImageContent());
	}

	/// <summary>
	/// Builds a sprite covering the whole downloaded texture with a centred pivot, then hides the
	/// loading marker.
	/// </summary>
	private IEnumerator LoadImageContent() {
		WWW www = new WWW(StaticData.initialData.urlBanner);
		yield return www;
		Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		imageBanner.sprite = sp;
		loadingBanner.SetActive(false);
	}

	/// <summary>
	/// The overlay stays when popupState is on, so a popup opened underneath keeps its backdrop.
	/// </summary>
	public void CloseBanner() {
		panelBanner.SetActive(false);
		//check the state of popup before closing overlay;
		if(StaticData.popupState == EnumData.PopupState.off) {
			overlay.SetActive(false);
		}
	}

	private void VideoContent()
	{
		loadingTeaser.SetActive(true);
		// The handlers are removed before they are added, so a video shown again calls each once.
		scrMedia.OnEnd -= OnEnd;
		scrMedia.OnEnd += OnEnd;
		scrMedia.OnReady -= OnReady;
		scrMedia.OnReady += OnReady;
		overlay.SetActive(true);
		panelTeaser.SetActive(true);
		string url = StaticData.initialData.urlTeaser;
		scrMedia.Load(url);
		scrMedia.Play();
	}

	/// <summary>
	/// Uses the same overlay rule as CloseBanner.
	/// </summary>
	void OnEnd()
	{
		m_bFinish = true;
		panelTeaser.SetActive(false);

		if(StaticData.popupState == EnumData.PopupState.off) {
			overlay.SetActive(false);
		}
	}

	/// <summary>
	/// The loading marker hides as soon as the player reports the video ready.
	/// </summary>
	void OnReady()
	{
		loadingTeaser.SetActive(false);
	}

	/// <summary>
	/// Stops playback first, then closes the panel as OnEnd does.
	/// </summary>
	public void skipVideo()
	{
		scrMedia.Stop();
		m_bFinish = true;
		panelTeaser.SetActive(false);

		if(StaticData.popupState == EnumData.PopupState.off) {
			overlay.SetActive(false);
		}
	}

	#endregion

	#region Notification
	/// <summary>
	/// Both glows are turned off before the request; the callback turns each one back on when its
	/// flag is 1.
	/// </summary>
	public void CheckNotification()
	{
		inboxGlow.enabled = false;
		achievementBtnGlow.enabled = false;
		APIRequest request = new APIRequest();
		request.apiName = "axhStatusNotification.php";
		
		request.callback = CheckNotificationCallback;
		request.parser = CheckNotificationResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	public void CheckNotificationCallback(APIResponse response)
	{
		if (response.isError) {
			Debug.Log(response.errorMessage);
		} else {
			CheckNotificationAPIResponse convertedResponse = (CheckNotificationAPIResponse)response;

			if(convertedResponse.statusMail == 1) {
				inboxGlow.enabled = true;
			} else if(convertedResponse.statusMail == 0) {
				inboxGlow.enabled = false;
			}
			
			if(convertedResponse.statusAchievement == 1) {
				achievementBtnGlow.enabled = true;
			} else if(convertedResponse.statusAchievement == 0) {
				achievementBtnGlow.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// This endpoint's tutorial field is named isTutorial, while the ban check reads is_tutorial.
	/// </summary>
	public APIResponse CheckNotificationResponseParser(string jsonText)
	{
		CheckNotificationAPIResponse response = new CheckNotificationAPIResponse();
		
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.statusMail = APIUtility.GetInt(root, "statusInbox");
		response.statusAchievement = APIUtility.GetInt(root, "statusAchievement");
		response.statusTutorial = APIUtility.GetInt(root, "isTutorial");
		
		return response;
	}
	#endregion

	#region Review
	/// <summary>
	/// Sends memberId, encrypted with its IV when encryption is on. The answer decides whether the
	/// rating popup opens.
	/// </summary>
	public void CheckReview()
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhCheckRating.php";
		
		List<SecurityEncryptionData> apiValues = new List<SecurityEncryptionData>();
		
		if (NetworkConfig.IsUsingEncryption) {
			apiValues.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			
			request.formData.AddField("memberId", apiValues[0].encrypted);
			request.formData.AddField("ivMemberId", apiValues[0].iv);
		} else {
			request.formData.AddField("memberId", StaticData.playerId);
		}
		
		request.callback = CheckReviewCallBack;
		request.parser = CheckReviewParser;

		apiValues.Clear();
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	/// <summary>
	/// isRating 0 hides the popup and any other value opens it with the overlay; popupState is not
	/// changed.
	/// </summary>
	public void CheckReviewCallBack(APIResponse response)
	{
		if (response.isError) {
			Debug.Log(response.errorMessage);
		} else {
			CheckReviewAPIResponse convertedResponse = (CheckReviewAPIResponse)response;

			if(convertedResponse.isRating == 0) {
				popupReview.SetActive(false);
			} else {
				overlay.SetActive(true);
				popupReview.SetActive(true);
			}
		}
	}
	
	public APIResponse CheckReviewParser(string jsonText)
	{
		CheckReviewAPIResponse response = new CheckReviewAPIResponse();
		
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.isRating = APIUtility.GetInt(root, "isRating");
		
		return response;
	}
	#endregion

	#region UpdateReview
	/// <summary>
	/// Each value is encrypted separately, and each IV goes under its own iv-prefixed field name.
	/// </summary>
	public void UpdateReview(int updateValue)
	{
		APIRequest request = new APIRequest();
		request.apiName = "axhUpdateRating.php";
		
		List<SecurityEncryptionData> apiValues = new List<SecurityEncryptionData>();
		
		if (NetworkConfig.IsUsingEncryption) {
			apiValues.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			apiValues.Add(SecurityEncryptionUtility.Encrypt(updateValue.ToString()));
			
			request.formData.AddField("memberId", apiValues[0].encrypted);
			request.formData.AddField("updateRating", apiValues[1].encrypted);
			request.formData.AddField("ivMemberId", apiValues[0].iv);
			request.formData.AddField("ivUpdateRating", apiValues[1].iv);
		} else {
			request.formData.AddField("memberId", StaticData.playerId);
			request.formData.AddField("updateRating", updateValue);
		}
		
		request.callback = UpdateReviewCallBack;
		request.parser = UpdateReviewParser;

		apiValues.Clear();
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

	}
	
	/// <summary>
	/// On success the popup closes, and isRating 1 from the server opens the store rating URL; on
	/// error the popup stays open.
	/// </summary>
	public void UpdateReviewCallBack(APIResponse response)
	{
		if (response.isError) {
			Debug.Log(response.errorMessage);
		} else {
			UpdateReviewAPIResponse convertedResponse = (UpdateReviewAPIResponse)response;

			overlay.SetActive(false);
			popupReview.SetActive(false);
			if(convertedResponse.isRating == 1) {
				Application.OpenURL(StaticData.initialData.urlRating);
			}
		}
	}
	
	/// <summary>
	/// Reads the message and isRating, and UpdateReviewCallBack acts on isRating.
	/// </summary>
	public APIResponse UpdateReviewParser(string jsonText)
	{
		UpdateReviewAPIResponse response = new UpdateReviewAPIResponse();
		
		Dictionary<string, object> root = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.message = APIUtility.GetString(root, "message");
		response.isRating = APIUtility.GetInt(root, "isRating");
		
		return response;
	}
	#endregion
}
