using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SocketIO;
using CasinoMiniJSON;

/// <summary>
/// Only the first instance to run Awake keeps itself; every later copy destroys itself in Awake, so
/// other code reaches the survivor through the static instance field.
/// </summary>
public class GlobalSystem : MonoBehaviour
{
	/// <summary>
	/// Assigned during the first Awake, after the socket and CoreAPI have been created; later
	/// copies destroy themselves without overwriting it, so it keeps pointing at the first
	/// instance.
	/// </summary>
	public static GlobalSystem instance = null;

	/// <summary>
	/// Static, so it survives scene loads; once true, any GlobalSystem found in a later scene takes
	/// the destroy branch of Awake instead of opening a second socket.
	/// </summary>
	public static bool isInitialize = false;

	public SoundUtility soundUtilityScript;

	/// <summary>
	/// Replaced by a new component in ChangePort, so code should always go through this field or
	/// socketManager rather than keep its own reference to an older component.
	/// </summary>
	public SocketIOComponent socket;
	/// <summary>
	/// Template that ChangePort instantiates under this object each time the socket URL changes.
	/// </summary>
	public GameObject prefabSocketIO;

	public PokerGlobalSingleButton singleGlobal;
	public PokerGlobalConfirm confirmGlobal;

	/// <summary>
	/// Shown by every SetPopup* method and hidden by SetPopUpDefaultCondition and CloseAllPopup,
	/// always together with a matching change to StaticData.popupState.
	/// </summary>
	public GameObject overlayPopup;
	/// <summary>
	/// Toggled only through ShowLoadingRotation, which also copies the state into isLoading.
	/// </summary>
	public GameObject loadingPopup;

	public Text txtVersionRunEnvironment;

	/// <summary>
	/// modelImage1 is re-rolled for single-button popups and modelImage2 for confirm popups, each
	/// from modelPopSprite by ModelPopRandomChanger.
	/// </summary>
	public Image modelImage1;
	public Image modelImage2;


    #region GameFund 
    [Header("Sprite For one, Multiple Button")]
    public Sprite spriteOK;
    public Sprite spriteCancel;
    public Sprite spriteYes;
    public Sprite spriteNo;
    public Sprite spriteRetry;
    public Sprite spriteEnter;

    [Header("Boolean State")]
    public bool loadSessionID = false;
    public bool isLoading = false;
    /// <summary>
    /// When false while isDisconnected is true, a disconnect still has to be shown; FixedUpdate in
    /// the Poker scene keeps calling SetPopupSingleDisconnect until this turns true.
    /// </summary>
    public bool isShowDisconnect = false;
    /// <summary>
    /// Blocks a second VerifySession request while one is pending; set just before sending and
    /// cleared in VerifySessionCallback.
    /// </summary>
    public bool isVerifySession = false;
    public bool isShowBanned = false;

    [Header("Text Etc")]
    public Text textReconnect;
    #endregion

    #region Announcement
    /// <summary>
    /// Sent with every CheckBAS request; the need_update flag in the answer decides whether the
    /// forced-update popup appears.
    /// </summary>
    public long versionId;
    public Transform parentAnnouncement;
    public GameObject prefabAnnouncement;
    #endregion

    [HideInInspector] public CoreAPI coreAPI;
    [HideInInspector] public SocketManager socketManager;
    [HideInInspector] public AssetManager assetManager;
    [HideInInspector] public BadgeManager badgeManager;

    public PokerShopSuccess success;

    /// <summary>
    /// Indexed by the currency type's numeric value minus one in SpriteStackChipFormatter, so its
    /// order must follow the currency enum.
    /// </summary>
    public List<IconCurrency> listIconCurrency = new List<IconCurrency>();
    /// <summary>
    /// Indexed by rank minus one in SpriteRankFormatter.
    /// </summary>
    public Sprite[] rankSprite = new Sprite[3];
    /// <summary>
    /// Indexed by chip id minus one in SpriteChipFormatter, with ids of zero or less clamped to the
    /// first sprite.
    /// </summary>
    public Sprite[] chipSprite = new Sprite[3];
    /// <summary>
    /// ModelPopRandomChanger draws from the first three entries only, because its random index is
    /// 0, 1 or 2.
    /// </summary>
    public Sprite[] modelPopSprite = new Sprite[3];

    /// <summary>
    /// Filled once by InitCardSprites from the bundled card JSON; maps a card id to the sprite name
    /// looked up in cardSpriteSheet.
    /// </summary>
    private Dictionary<string, string> cardIdImageMap = new Dictionary<string, string>();

    #region Announcement
    /// <summary>
    /// Each banner component built by CreateTopAnnouncement or CreateMultipleAnnouncement is
    /// appended here.
    /// </summary>
    private List<ListAnnouncementInfo> listCreatedAnnouncement = new List<ListAnnouncementInfo>();
    #endregion

    #region Reconnect
    public bool isReconnect = true;
    public bool isShowPopUpDisconnect = false;
    #endregion

    private RectTransform runningTextRect;
    private float runningTextSpeed;
    private float runningTextMaxX;

    /// <summary>
    /// Loaded once by InitCardSprites and searched by name on every GetCardSprite call.
    /// </summary>
    private UnityEngine.Object[] cardSpriteSheet;

    #region callback
    /// <summary>
    /// Run by confirmBtnYes. Each popup opened with a yes or OK action overwrites it; single-button
    /// popups opened without an action leave the previous one in place.
    /// </summary>
    private Action delegateYes;
    /// <summary>
    /// Run by confirmBtnOptional; only SetPopupConfirmOptions and SetPopupConfirmMultiLanguage with
    /// a non-null actNo assign it.
    /// </summary>
    private Action delegateOptional;
    #endregion

    /// <summary>
    /// Set by SetFlagDisconnect and cleared by the reconnect, ping and retry paths; FixedUpdate
    /// reads it together with isShowDisconnect.
    /// </summary>
    private bool isDisconnected = false;
    /// <summary>
    /// True once a banner has been built and reset by RemoveFinishListAnnouncement. While it is
    /// true, an answer with only plain announcements builds no new banner, but any jackpot entry
    /// still does.
    /// </summary>
    private bool isAnnouncementRun = false;

    /// <summary>
    /// Saved by SuccessTransactionCallback and read later by UpdateFinalChip, which runs only when
    /// the success popup's button is pressed, so these values must outlive the callback.
    /// </summary>
    private int transactionCurrencyType = 0;
    private long finalDiamond = 0;

    private string textTitleNotification = "";
    private string textMessageNotification = "";

    private string textTestReason = "";

    /// <summary>
    /// Counter that drives the periodic GC.Collect in FixedUpdate; Awake starts it at 1.
    /// </summary>
    private int frameCount;

    /// <summary>
    /// True for the ten seconds PurchaseDelay runs; shop screens read it through GetIsBuyDelay.
    /// </summary>
    private bool isBuyDelay = false;

    /// <summary>
    /// Keeps StartAnnounce from starting a second RefreshAnnounce chain; cleared by StopAnnounce.
    /// </summary>
    private bool isAnnouncementOn = false;

    /// <summary>
    /// Price figures picked by the product-id switch in the purchase confirm methods and read by
    /// SuccessTransactionCallback for analytics. They are reset to zero after an error or after
    /// analytics has been sent.
    /// </summary>
    private double itemValueInDouble = 0;
    private float itemValueInFloat = 0;
    private int itemValueInInt = 0;
    /// <summary>
    /// Filled from the store's purchase data in the confirm methods; SuccessTransactionCallback
    /// sends purchase analytics only while it is non-empty and then empties it.
    /// </summary>
    private string transactionId = string.Empty;

    /// <summary>
    /// Set when checkReconnect finds a running game and cleared by backToLobby.
    /// </summary>
    private bool isPopUpDisconnected = false;

    /// <summary>
    /// Set by checkReconnect and reset by Awake and Start.
    /// </summary>
    private bool isCheckReconnect = false;

    #region Life Cycle
    /// <summary>
    /// Returned by reference from GetDebugList, so callers can change its contents.
    /// </summary>
    public List<string> debugList = new List<string>();
    private List<AnnouncementData> DummyData = new List<AnnouncementData>();
    private List<JackpotAnnouncementData> DummyJackpot = new List<JackpotAnnouncementData>();

    private void Awake()
    {
        // These are instance fields, so resetting them here also happens on a duplicate that is
        // about to be destroyed, without touching the kept instance.
        isDisconnected = false;
        isShowDisconnect = true;
        isShowPopUpDisconnect = false;
        isCheckReconnect = false;

        Debug.Log("AWAKE GLOBAL SYSTEM");

        this.textReconnect.gameObject.SetActive(false);

        // Only the first instance runs the setup below; isInitialize is static, so every later
        // Awake takes the destroy branch.
        if (!isInitialize)
        {
            // Running in the background keeps the socket and coroutines such as RefreshAnnounce
            // alive while the app is out of focus; the frame rate is capped at 24.
            Application.runInBackground = true;
            Application.targetFrameRate = 24;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Set only on the iOS player, before any of the setup that follows.
                System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            }

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // DontDestroyOnLoad keeps this object, and the socket later parented under it by
            // ChangePort, across scene loads; isInitialize is set at once so later copies destroy
            // themselves.
            DontDestroyOnLoad(this.gameObject);
            isInitialize = true;

            isVerifySession = false;
            socketManager = new SocketManager();

            #region Socket
            String tempPath = "ws://" + NetworkConfig.socketIPAddress + ":" + NetworkConfig.socketPort
                + "/socket.io/?EIO=4&transport=websocket";
            socket.Init(tempPath);
            // The manager is handed the component after its Init, the same order ChangePort uses
            // when it replaces the socket.
            this.socketManager.Init(socket);
            #endregion

            this.coreAPI = new CoreAPI();
            // instance must be set before LoadLocalSettingData, which reaches soundUtilityScript
            // through instance; moving this line later would make that call fail.
            instance = this;

            if (this.loadSessionID)
            {
                DataUtility.LoadSessionID();
            }

            // Creates the local image directory before any code downloads or saves images.
            ImageUtility.CreateLocalImageDirectory();

            LoadLocalSettingData();
            InitCardSprites();
            SetPopUpDefaultCondition();
            ClearListAnnouncement();

            // Only builds the ping coroutine and keeps it; it does not run yet. PingRetryDelay
            // starts it after a disconnect, and PingConnectionRetryCallback stops it once any ping
            // other than -1 comes back.
            retryPingCoroutine = CoreAPI.instance.PingConnection(PingConnectionRetryCallback);
            CoreAPI.instance.SetPingAddress();

            // The asset and badge managers are created and initialized once, here, and are then
            // reached through the public fields.
            assetManager = new AssetManager();
            assetManager.Init();

            badgeManager = new BadgeManager();
            badgeManager.Init();

            // Starting at 1 rather than 0 keeps the first FixedUpdate from taking the modulo-zero
            // branch and collecting garbage on the very first physics step.
            frameCount = 1;

            #region Google
            // The two player handlers are empty; only the connection result handler acts, and only
            // in the Login scene.
            UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            #endregion
            #region Google
            AndroidGoogleAnalytics.Instance.StartTracking();
            AndroidGoogleAnalytics.Instance.SetTrackerID("YOUR_GA_TRACKER_ID");
            #endregion

            #region Facebook
            // On a first start the SDK's init callback, InitCallback, sends the app activation
            // event; if the SDK is already up, the event is sent here at once.
            if (!Facebook.Unity.FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                Facebook.Unity.FB.Init(this.InitCallback, this.OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                Facebook.Unity.FB.ActivateApp();
            }
            #endregion

            // Attribution tracking is set up only on mobile. The listener and conversion-data
            // calls name a receiver object and method names that the plugin messages back with
            // results.
            if (Application.isMobilePlatform)
            {
                #region AppsFlyer
                AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
                AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
                AppsFlyer.setCollectAndroidID(true);
                AppsFlyer.setCollectIMEI(true);

                AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess",
                    "onInAppBillingFailure");

                AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData",
                    "didReceiveConversionDataWithError");

                AppsFlyer.trackAppLaunch();
                #endregion
            }
        }
        else
        {
            // A copy made by a scene reload is destroyed; the log line is skipped only in the Sit
            // & Go table selection scene.
            if (SceneUtility.currentScene != "Table Selection Sit & Go")
            {
                Debug.Log("Global System");
            }
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Asks the server for the member's coin balances. The parser writes the balances straight into
    /// StaticData before the callback runs, so the callback only has to redraw the HUD.
    /// </summary>
    public void refreshPlayerCoin()
    {
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhReceiveCoin.php";
        tempRequest.formData.AddField("memberId", StaticData.playerId);

        tempRequest.callback = refreshPlayerCoinCallback;
        tempRequest.parser = refreshPlayerCoinParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    public void refreshPlayerCoinCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log("ERROR: " + response.errorMessage);
            // The popup's only action is backToLobby, so pressing its button loads the Lobby
            // scene.
            instance.SetPopupSingleBtnMultiLanguage("", "global_weak_connect", "", instance.backToLobby);
        }
        else
        {
            HUDSystem.instance.SetChips();
        }
    }

    public APIResponse refreshPlayerCoinParser(string jsonText)
    {
        // The response object returned carries no balance data; the values live only in
        // StaticData.listStaticCurrency.
        channelSitNGo realResponse = new channelSitNGo();

        Debug.Log("REFRESH COIN: " + jsonText);
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;

        // Index 0 holds silver, 1 gold and 2 diamond, the same order UpdateFinalChip relies on
        // when it writes a new diamond total to index 2.
        StaticData.listStaticCurrency[0].value = APIUtility.GetLong(jsonDictionary, "coin_silver");
        StaticData.listStaticCurrency[1].value = APIUtility.GetLong(jsonDictionary, "coin_gold");
        StaticData.listStaticCurrency[2].value = APIUtility.GetLong(jsonDictionary, "coin_diamond");
        return realResponse;
    }

    void Start()
    {
        // In-app billing is set up here, in Start, after Awake has finished its own setup.
        SetupIAP();

        // Same flag reset as in Awake, so no disconnect state carries into the first frame.
        isDisconnected = false;
        isShowDisconnect = true;
        isShowPopUpDisconnect = false;
        isCheckReconnect = false;

    }

    void FixedUpdate()
    {

        // A disconnect flagged in the Poker scene opens the reconnect state.
        // SetPopupSingleDisconnect sets isShowDisconnect to true, so this fires once per flagged
        // disconnect and not on every physics step.
        if (isDisconnected && !isShowDisconnect && SceneUtility.currentScene == "Poker")
        {
            SetPopupSingleDisconnect();
        }

        // Forces a garbage collection on every 600th fixed step. frameCount climbs 1, 2 … 600; the
        // step that sees 600 collects and resets it to 1. With a 0.02 s fixed timestep that is
        // every 12 seconds.
        if (frameCount % 600 == 0)
        {
            frameCount = 1;
            GC.Collect();
        }
        else
        {
            frameCount++;
        }
    }
	#endregion

    public void SetEnvironmentText(string version)
    {
        // Example: version "1.2" in production shows "Ver. 1.2"; in any other environment X it
        // shows "Ver. 1.2 - X", using the enum value's name.
        if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Production)
        {
            txtVersionRunEnvironment.text = "Ver. " + version + " - " + NetworkConfig.runEnvironment.ToString();
        }
        else
        {
            txtVersionRunEnvironment.text = "Ver. " + version;
        }
    }

	/// <summary>
	/// Rebuilds the game socket for a new URL. The manager is closed only if it reports a
	/// connection, and the old component is killed. A fresh prefab instance is parented under this
	/// object so it survives scene loads, then given the URL. The manager is re-initialised with
	/// the new component before Connect, so it connects through the new socket.
	/// </summary>
	public void ChangePort (string newUrl)
	{
		if (socketManager.IsConnected) {
			socketManager.Close ();
		}
		socket.Kill ();
		GameObject temporaryObject = Instantiate (prefabSocketIO);
		temporaryObject.transform.SetParent (GlobalSystem.instance.transform);
		socket = temporaryObject.GetComponent<SocketIOComponent> ();
		socket.Init (newUrl);
		socketManager.Init (socket);
		socketManager.Connect();
		Debug.Log ("Port changed to " + newUrl);
	}

    #region Verify
    public void VerifySession()
    {
        // Returns at once when a check is already pending or no session is stored, so at most one
        // verification is in flight.
        if (isVerifySession == true || StaticData.apiSession == string.Empty)
        {
            return;
        }

        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhCheckSessionOnly.php";
        if (NetworkConfig.IsUsingEncryption)
        {
            // The encrypted path sends the ciphertext as sessionId with its iv as ivSessionId; the
            // plain path sends the raw session only.
            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));

            tempRequest.formData.AddField("sessionId", encryptedSecurity[0].encrypted);
            tempRequest.formData.AddField("ivSessionId", encryptedSecurity[0].iv);

            encryptedSecurity.Clear();
        }
        else
        {
            tempRequest.formData.AddField("sessionId", StaticData.apiSession);
        }

        isVerifySession = true;
        tempRequest.callback = VerifySessionCallback;
        tempRequest.parser = VerifySessionResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    public void VerifySessionCallback(APIResponse response)
    {
        // The spinner is hidden and the pending flag cleared before the result is examined, so
        // both happen on success and on error.
        instance.ShowLoadingRotation(false);
        isVerifySession = false;

        if (response.isError)
        {
            // The session is wiped before Logout runs, so any later VerifySession returns at its
            // guard until a new session is stored. The user is moved to Login and shown the expiry
            // notice, and a logout request is sent only when a player id is known, that is,
            // non-zero.
            StaticData.apiSession = string.Empty;
            SceneUtility.ChangeScene("Login");
            SetPopupSingleBtnMultiLanguage("global_title_notice", "global_session_expired",
                "btn_ok");
            if (StaticData.playerId != 0)
            {
                Debug.Log(StaticData.playerId);
                Logout();
            }
        }
        else
        {
            VerifySessionAPIResponse realResponse = (VerifySessionAPIResponse)response;
        }
    }

    /// <summary>
    /// Reads only message and playerId; VerifySessionCallback does not use either field after its
    /// cast.
    /// </summary>
    public APIResponse VerifySessionResponseParser(string jsonText)
    {
        VerifySessionAPIResponse realResponse = new VerifySessionAPIResponse();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        realResponse.playerId = APIUtility.GetInt(jsonDictionary, "playerId");
        return realResponse;
    }
    #endregion

    #region Logout
    public void Logout()
    {
        // Tells the server the member has stopped. The loading spinner is turned on after the
        // request coroutine has been started, and LogoutCallback turns it off again.
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhStopActivity.php";
        List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            // Encrypted, the player id goes as memberId with its iv in ivMemberId; in plain mode
            // the raw id is sent.
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

            tempRequest.formData.AddField("memberId", encryptedSecurity[0].encrypted);
            tempRequest.formData.AddField("ivMemberId", encryptedSecurity[0].iv);
        }
        else
        {
            tempRequest.formData.AddField("memberId", StaticData.playerId);
        }

        tempRequest.callback = LogoutCallback;
        tempRequest.parser = LogoutResponseParser;
        encryptedSecurity.Clear();
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
        ShowLoadingRotation(true);
    }

    public void LogoutCallback(APIResponse response)
    {
        // The spinner is hidden first; the Login-scene retry below turns it back on.
        instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            if (SceneUtility.currentScene == "Setting")
            {
                // In the Setting scene a failed logout only shows a notice; the user stays logged
                // in locally.
                SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_logout_fail",
               "btn_ok");
            }
            // In the Login scene a failed logout is sent again after 3 s, once for each failure,
            // with the loading spinner kept up meanwhile.
            if (SceneUtility.currentScene == "Login")
            {
                ShowLoadingRotation(true);
                Invoke("Logout", 3f);
            }
        }
        else
        {
            // On success it sends analytics first: a Google Analytics event, a Facebook app event,
            // and an AppsFlyer event on mobile. It then signs out of Facebook for Facebook
            // accounts only, wipes the stored session and user data, saves, and returns to Login
            // with announcements stopped.
            ContactUsAPIResponse realResponse = (ContactUsAPIResponse)response;
            instance.TrackAPI("Button", "Success LogOut", "LogOut");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["fb_content_id"] = "log_out";
            parameters["fb_description"] = "Log out successful";
            parameters["fb_success"] = "1";
            instance.TrackEventsViaFacebook("Log Out(s)", null, parameters);

            if (Application.isMobilePlatform)
            {
                Dictionary<string, string> tempDic = new Dictionary<string, string>();
                tempDic.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_log_out", tempDic);
            }

            // The Facebook SDK is logged out only when the account has a Facebook id and the SDK
            // reports a logged-in user; accounts with a Google id get no extra step.
            if (!string.IsNullOrEmpty(StaticData.facebookId))
            {
                if (Facebook.Unity.FB.IsLoggedIn)
                    Facebook.Unity.FB.LogOut();
            }
            else if (!string.IsNullOrEmpty(StaticData.googleId))
            {

            }

            // The session and user data are removed before GlobalUtility.SaveData, so the cleared
            // state is what gets persisted before the Login scene loads.
            DataUtility.RemoveSessionID();
            DataUtility.RemoveStaticUserData();
            GlobalUtility.SaveData();

            SceneUtility.ChangeScene("Login");
            StopAnnounce();
        }
    }

    public APIResponse LogoutResponseParser(string jsonText)
    {
        Debug.Log("Logout: " + jsonText);
        // The answer is parsed into a ContactUsAPIResponse, and LogoutCallback casts to that same
        // type, so the two must change together.
        ContactUsAPIResponse realResponse = new ContactUsAPIResponse();

        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        return realResponse;
    }
    #endregion

    #region Analytics
    public void TrackScene(string sceneName)
    {
        // Only the Lobby and Poker scenes are sent as screen views; any other name returns at
        // once.
        if (sceneName != "Lobby" && sceneName != "Poker")
        {
            return;
        }

        if (!String.IsNullOrEmpty(sceneName))
        {
            AndroidGoogleAnalytics.Instance.SendView(sceneName);
        }
    }

    public void TrackAPI(string categoryName, string actionName, string lableName, int value = -1)
    {
        // The default value of -1 is widened to long and passed on unchanged.
        AndroidGoogleAnalytics.Instance.SendEvent(categoryName, actionName, lableName, (long)value);
    }

    public void TrackPurchase(string transID, string affiliation, float revenue, float tax, float shipping, string currencyCode)
    {
        // Passes the purchase straight to the Google Analytics plugin; SuccessTransactionCallback
        // is the only caller here.
        AndroidGoogleAnalytics.Instance.CreateTransaction(transID, affiliation, revenue, tax, shipping, currencyCode);
    }

    /// <summary>
    /// EX : Gold_Chip Revenue = $10.00
    /// currencyId = EnumData.CurrencyType.gold;
    /// value = 10.0f;
    /// </summary>
    public void TrackPurchaseViaFacebook(EnumData.CurrencyType currencyId, float value, Dictionary<string, object> parameters = null)
    {
        // A dictionary passed in is changed in place: its currencyId and fb_success entries are
        // set, replacing any earlier values under those keys. A null argument gets a fresh
        // dictionary instead.
        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }

        parameters["currencyId"] = currencyId;
        parameters["fb_success"] = "1";

        Facebook.Unity.FB.LogPurchase(value, null, parameters);
    }

    public void TrackRegisterViaFacebook()
    {

    }

    public void TrackEventsViaFacebook(string logEvent, float? value = null, Dictionary<string, object> parameters = null)
    {
        // A null value logs the event without a numeric value; parameters may also be null.
        Facebook.Unity.FB.LogAppEvent(logEvent, value, parameters);
    }
    #endregion

    #region Google Play
    public void GooglePlayConnect()
    {
        // Connect and Disconnect are thin wrappers; the outcome of a connect comes back through
        // ActionConnectionResultReceived, subscribed in Awake.
        UM_GameServiceManager.Instance.Connect();
    }

    public void GooglePlayDisconnect()
    {
        UM_GameServiceManager.Instance.Disconnect();
    }

    private void OnPlayerConnected()
    {

    }

    private void OnPlayerDisconnected()
    {

    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // The result is forwarded to LoginSystem only while the Login scene is current; in any
        // other scene it is only logged.
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
            if (SceneUtility.currentScene == "Login")
            {
                LoginSystem.instance.AuthGoogleLogin(true);
            }
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code);
            if (SceneUtility.currentScene == "Login")
            {
                LoginSystem.instance.AuthGoogleLogin(false);
            }
        }
    }
    #endregion

    #region Facebook
    #region Callback Facebook
    private void InitCallback()
    {
        // Runs after the Facebook SDK finishes initializing; the app activation event is sent only
        // if initialization succeeded.
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {

        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Called when the SDK hides or shows the game; only the resume case acts, restoring
        // Time.timeScale to 1.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    #endregion
    #endregion

    public void SendChatToServer(string chatMessage)
    {
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhSendChatMessage.php";

        List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
        // In encrypted mode entry 0 is the player id and entry 1 the message, each sent with its
        // own iv field.
        if (NetworkConfig.IsUsingEncryption)
        {
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

            //Data Encrypt
            SecurityEncryptionData encryptedData = SecurityEncryptionUtility.Encrypt(chatMessage);
            encryptedSecurity.Add(encryptedData);

            tempRequest.formData.AddField("memberId", encryptedSecurity[0].encrypted);
            tempRequest.formData.AddField("ivMemberId", encryptedSecurity[0].iv);

            tempRequest.formData.AddField ("chatMessage", encryptedSecurity[1].encrypted);
            tempRequest.formData.AddField ("ivChatMessage", encryptedSecurity[1].iv);
        }
        else
        {
            tempRequest.formData.AddField("memberId", StaticData.playerId);

            //Data
            tempRequest.formData.AddField("chatMessage", chatMessage);
        }

        tempRequest.callback = SendChatCallback;
        tempRequest.parser = SendChatResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    public void SendChatCallback(APIResponse response)
    {
        // Errors are only logged. On success the chat display is refreshed only when the Lobby is
        // current; elsewhere the result is dropped.
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            FirstInstallAPIResponse realResponse = (FirstInstallAPIResponse)response;

            if (SceneUtility.currentScene == "Lobby")
            {
                LobbySystem.instance.DisplayChat();
            }
        }
    }

    public APIResponse SendChatResponseParser(string jsonText)
    {
        Debug.Log("Send Chat: " + jsonText);
        FirstInstallAPIResponse realResponse = new FirstInstallAPIResponse();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        return realResponse;
    }
    #region Ban & Forced update
    public void RedirectToStore()
    {
        // Used as the forced-update popup's action: it opens the store page and then quits the
        // app.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixmezo.poker&hl=en");
        Application.Quit();
    }

	/// <summary>
	/// Periodic account and announcement check: it sends the last announcement timestamp and the
	/// app's versionId. CheckBASCallBack acts on the answer.
	/// </summary>
	public void CheckBAS()
    {
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhRoomToLobby.php";

        // With no stored timestamp the request sends -1. Once an answer has arrived, it sends the
        // lastUpdate string CheckBASCallBack saved from the previous answer.
        if (string.IsNullOrEmpty(StaticData.AnnouncementLastUpdate))
        {
            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            if (NetworkConfig.IsUsingEncryption)
            {
                // Entry 0 is the timestamp and entry 1 the version, sent as
                // lastUpdate/ivLastUpdate and versionId/ivVersionId.
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt("-1"));
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(versionId.ToString ()));

                tempRequest.formData.AddField("lastUpdate", encryptedSecurity[0].encrypted);
                tempRequest.formData.AddField("ivLastUpdate", encryptedSecurity[0].iv);

                tempRequest.formData.AddField("versionId", encryptedSecurity[1].encrypted);
                tempRequest.formData.AddField("ivVersionId", encryptedSecurity[1].iv);
            }
            else
            {
                tempRequest.formData.AddField("lastUpdate", -1);
                // The plain path casts versionId to int, while the encrypted path sends
                // versionId.ToString() of the full long.
                tempRequest.formData.AddField("versionId", (int)versionId);
            }

            
        }
        else
        {
            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.AnnouncementLastUpdate));
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(versionId.ToString()));


                tempRequest.formData.AddField("lastUpdate", encryptedSecurity[0].encrypted);
                tempRequest.formData.AddField("ivLastUpdate", encryptedSecurity[0].iv);

                tempRequest.formData.AddField("versionId", encryptedSecurity[1].encrypted);
                tempRequest.formData.AddField("ivVersionId", encryptedSecurity[1].iv);
            }
            else
            {
                tempRequest.formData.AddField("lastUpdate", StaticData.AnnouncementLastUpdate);
                tempRequest.formData.AddField("versionId", (int)versionId);
            }

            
        }

        tempRequest.callback = CheckBASCallBack;
        tempRequest.parser = CheckBASResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));

        // In the Lobby each check also asks whether the player still has a game running, through
        // checkReconnect. Every call logs a Lobby view, whatever scene is current.
        if (SceneUtility.currentScene == "Lobby")
        {
            checkReconnect();
        }

        instance.TrackScene("Lobby");
    }

    public void CheckBASCallBack(APIResponse response)
    {

        // An error sends the same check again after 3 s. The loading spinner is hidden only on a
        // successful answer.
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
			Invoke ("CheckBAS", 3f);
        }
        else
        {
            instance.ShowLoadingRotation(false);
            CheckBASAPIResponse realResponse = (CheckBASAPIResponse)response;

            // Checks run in a fixed order, and each of the first four returns early: forced
            // update, maintenance, status 9, then status 2. So a forced update hides a maintenance
            // notice, and in those cases neither badges nor announcements are updated.
            if (realResponse.needUpdate == 1)
            {
                instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "loading_update_version",
                string.Empty, RedirectToStore);
                return;
            }

            if (realResponse.isMaintenance == 1)
            {
                // The server's own message is shown, and the only button quits the application.
                instance.SetPopupSingleBtnMultiLanguage(string.Empty, realResponse.message,
                    string.Empty, Application.Quit);
                return;
            }

            if(realResponse.status == 9)
            {
                // Status 9 asks the server to log out, shows the server's message unless the user
                // is already on Login, and stops the announcement timer.
                Logout();

                if (SceneUtility.currentScene != "Login")
                {
                    instance.SetPopupSingleBtnMultiLanguage(
                        string.Empty, realResponse.message, "btn_ok");
                }
                StopAnnounce();
                return;
            }

            if (realResponse.status == 2)
            {
                // Status 2 runs the same local cleanup as LogoutCallback's success path, but sends
                // no logout request to the server.
                instance.TrackAPI("Button", "Success LogOut", "LogOut");
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["fb_content_id"] = "log_out";
                parameters["fb_description"] = "Log out successful";
                parameters["fb_success"] = "1";
                instance.TrackEventsViaFacebook("Log Out(s)", null, parameters);

                if (Application.isMobilePlatform)
                {
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_log_out", tempDic);
                }

                if (!string.IsNullOrEmpty(StaticData.facebookId))
                {
                    if (Facebook.Unity.FB.IsLoggedIn)
                        Facebook.Unity.FB.LogOut();
                }
                else if (!string.IsNullOrEmpty(StaticData.googleId))
                {

                }

                DataUtility.RemoveSessionID();
                DataUtility.RemoveStaticUserData();
                GlobalUtility.SaveData();

                SceneUtility.ChangeScene("Login");

                // An empty time selects the permanent-ban message; otherwise time is passed as the
                // content argument of the timed-ban message.
                if (string.IsNullOrEmpty(realResponse.time))
                {
                    instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account_permanent",
                    "btn_ok");
                }
                else
                {
                    instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_ban_account",
                    string.Empty, null, realResponse.time);
                }
                StopAnnounce();
                
                return;
            }

            if (realResponse.status == 3)
            {
                // Only ever set to true in this method, and the check does not return, so badges
                // and announcements are still processed for a status-3 answer.
                StaticData.isBannedChat = true;
            }

            // 1 turns the inbox badge on and 0 turns it off; any other value leaves both the flag
            // and the glow as they were. The glow changes only when a LobbySystem instance exists.
            if (realResponse.statusMail == 1)
            {
                StaticData.statusMail = true;
                if (LobbySystem.instance != null)
                {
                    LobbySystem.instance.inboxGlow.enabled = true;
                }
            }
            else if (realResponse.statusMail == 0)
            {
                StaticData.statusMail = false;
                if (LobbySystem.instance != null)
                {
                    LobbySystem.instance.inboxGlow.enabled = false;
                }
            }

            if (realResponse.statusAchievement == 1)
            {
                StaticData.statusAchievement = true;
                if (LobbySystem.instance != null)
                {
                    LobbySystem.instance.achievementBtnGlow.enabled = true;
                }
            }
            else if (realResponse.statusAchievement == 0)
            {
                StaticData.statusAchievement = false;
                if (LobbySystem.instance != null)
                {
                    LobbySystem.instance.achievementBtnGlow.enabled = false;
                }
            }

            // The global lists are replaced by the answer's lists, and lastUpdate is kept for the
            // next request.
            StaticData.listGlobalAnnouncement = realResponse.listAnnouncement;
            StaticData.listGlobalJackpotAnnouncement = realResponse.listJackpotAnnouncement;
            StaticData.AnnouncementLastUpdate = realResponse.lastUpdate;

            // Example: with two jackpot winners a new banner pair is built even if one is already
            // running. With no winners and three plain items, a pair is built only while
            // isAnnouncementRun is false.
            if (StaticData.listGlobalJackpotAnnouncement.Count > 0 || (StaticData.listGlobalAnnouncement.Count > 0 && !isAnnouncementRun))
            {
                CreateMultipleAnnouncement();
            }
        }
    }

    public APIResponse CheckBASResponseParser(string jsonText)
    {
        Debug.Log("Check BAS " + jsonText);
        CheckBASAPIResponse realResponse = new CheckBASAPIResponse();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        realResponse.needUpdate = APIUtility.GetInt(jsonDictionary, "need_update");

        // arr_check_ban and arr_check_announcement are read with the dictionary indexer, which
        // throws KeyNotFoundException if either key is absent. statusInbox fills statusMail, and
        // is_tutorial fills statusTutorial.
        Dictionary<string, object> tempJSONData = jsonDictionary["arr_check_ban"] as Dictionary<string, object>;
        realResponse.time = APIUtility.GetString(tempJSONData, "time");
        realResponse.duration = APIUtility.GetLong(tempJSONData, "duration");
        realResponse.statusAchievement = APIUtility.GetInt(tempJSONData, "statusAchievement");
        realResponse.statusMail = APIUtility.GetInt(tempJSONData, "statusInbox");
        realResponse.statusTutorial = APIUtility.GetInt(tempJSONData, "is_tutorial");
        realResponse.chipBagTimeRemaining = APIUtility.GetInt(tempJSONData, "chipBagTime");

        Dictionary<string, object> itemAnnouncement = jsonDictionary["arr_check_announcement"] as Dictionary<string, object>;

        realResponse.lastUpdate = APIUtility.GetString(itemAnnouncement, "lastUpdate");
        realResponse.isMaintenance = APIUtility.GetInt(itemAnnouncement, "isMaintenance");

        // Each plain entry becomes an AnnouncementData with text and link, and each jackpot winner
        // a JackpotAnnouncementData, both in server order.
        List<object> listArrAnnouncement = itemAnnouncement["arrAnnouncement"] as List<object>;
        int cAnnouncement = listArrAnnouncement.Count;
        for (int j = 0; j < cAnnouncement; j++)
        {
            Dictionary<string, object> itemTempAnnounce = listArrAnnouncement[j] as Dictionary<string, object>;
            AnnouncementData tempData = new AnnouncementData();
            tempData.announcementText = APIUtility.GetString(itemTempAnnounce, "text");
            tempData.announcementUrl = APIUtility.GetString(itemTempAnnounce, "link");

            realResponse.listAnnouncement.Add(tempData);
        }

        List<object> listJackpotAnnouncement = itemAnnouncement["jackpotWinners"] as List<object>;
        int cAnnouncementJackpot = listJackpotAnnouncement.Count;
        for (int k = 0; k < cAnnouncementJackpot; k++)
        {
            Dictionary<string, object> itemTempJackpot = listJackpotAnnouncement[k] as Dictionary<string, object>;
            JackpotAnnouncementData tempData = new JackpotAnnouncementData();
            tempData.memberName = APIUtility.GetString(itemTempJackpot, "memberName");
            tempData.hands = APIUtility.GetString(itemTempJackpot, "hands");
            tempData.jackpotWin = APIUtility.GetInt(itemTempJackpot, "jackpotWin");

            realResponse.listJackpotAnnouncement.Add(tempData);
        }


        return realResponse;
    }
    #endregion
    #region Announcement
    /// <summary>
    /// Entry point for announcements pushed over the socket. It reuses the same parser and callback
    /// as AnnouncementList, so pushed and requested announcements update StaticData the same way.
    /// </summary>
    public void Announcement_Success(string jsonText)
    {
        Debug.Log("Announcement Socket Called");
        APIResponse response = AnnouncementParser(jsonText);

        AnnouncementListCallBack(response);
    }

    private void ClearListAnnouncement()
    {
        // Called once from Awake so no announcements from a previous run are shown before the
        // first check.
        StaticData.listGlobalAnnouncement.Clear();
    }

    public void RemoveFinishListAnnouncement()
    {
        int tempCount = StaticData.listGlobalAnnouncement.Count;

        if (tempCount > 0)
        {
        }

        // The count check has no effect; clearing this flag is what lets the next answer
        // containing plain announcements build a new banner.
        isAnnouncementRun = false;
    }

    /// <summary>
    /// Builds a banner from the first global announcement only. An empty list makes the index 0
    /// lookup throw.
    /// </summary>
    private void CreateTopAnnouncement()
    {
        GameObject tempPrefab = null;
        tempPrefab = Instantiate(prefabAnnouncement);
        tempPrefab.transform.SetParent(parentAnnouncement);
        tempPrefab.transform.localPosition = Vector3.zero;
        tempPrefab.transform.localEulerAngles = Vector3.zero;
        tempPrefab.transform.localScale = Vector3.one;
        tempPrefab.GetComponent<ListAnnouncementInfo>().Init(StaticData.listGlobalAnnouncement[0]);
        listCreatedAnnouncement.Add(tempPrefab.GetComponent<ListAnnouncementInfo>());

        isAnnouncementRun = true;
    }

    /// <summary>
    /// Builds two banners under parentAnnouncement: one with all plain announcements joined into
    /// one text (type 0) and one with all jackpot winners (type 1). Both are always created; when a
    /// list is empty its banner gets empty text.
    /// </summary>
    private void CreateMultipleAnnouncement()
    {
        string tempAnnouncementText = string.Empty;

        // Each item is prefixed by a space and followed by 144 spaces. Example: items "A" and "B"
        // give " A" + 144 spaces + " B" + 144 spaces.
        for (int i = 0; i < StaticData.listGlobalAnnouncement.Count; i++)
        {
            tempAnnouncementText += " " + StaticData.listGlobalAnnouncement[i].announcementText;
            if (i != StaticData.listGlobalAnnouncement.Count)
            {
                tempAnnouncementText += new string(' ', 144);
            }
        }

        AnnouncementData tempData = new AnnouncementData();
        tempData.announcementText = tempAnnouncementText;
        tempData.typeAnnouncement = 0;

        GameObject tempPrefab = null;
        tempPrefab = Instantiate(prefabAnnouncement);
        tempPrefab.transform.SetParent(parentAnnouncement);
        tempPrefab.transform.localPosition = Vector3.zero;
        tempPrefab.transform.localEulerAngles = Vector3.zero;
        tempPrefab.transform.localScale = Vector3.one;
        tempPrefab.GetComponent<ListAnnouncementInfo>().Init(tempData);

        AnnouncementData tempDataJackpot = new AnnouncementData();
        string tempJackpotText = string.Empty;

        // Example: a winner P with jackpotWin 500 and hands H becomes "P  win Jackpot of  500
        // with  H." followed by 63 spaces; the entries are joined in order.
        for (int i = 0; i < StaticData.listGlobalJackpotAnnouncement.Count; i++)
        {
            string tempString = StaticData.listGlobalJackpotAnnouncement[i].memberName + "  win Jackpot of  " +
                StaticData.listGlobalJackpotAnnouncement[i].jackpotWin + "  with  " +
                StaticData.listGlobalJackpotAnnouncement[i].hands + ".";
            if (i != StaticData.listGlobalJackpotAnnouncement.Count)
            {
                tempString += new string(' ', 63);
            }

            tempJackpotText += tempString;
        }
        tempDataJackpot.announcementText = tempJackpotText;
        tempDataJackpot.typeAnnouncement = 1;

        GameObject tempPrefab2 = null;
        tempPrefab2 = Instantiate(prefabAnnouncement);
        tempPrefab2.transform.SetParent(parentAnnouncement);
        tempPrefab2.transform.localPosition = Vector3.zero;
        tempPrefab2.transform.localEulerAngles = Vector3.zero;
        tempPrefab2.transform.localScale = Vector3.one;
        tempPrefab2.GetComponent<ListAnnouncementInfo>().Init(tempDataJackpot);

        // Both banners are recorded only after both have been initialized, and isAnnouncementRun
        // then keeps later plain-only answers from stacking more banners.
        listCreatedAnnouncement.Add(tempPrefab.GetComponent<ListAnnouncementInfo>());
        listCreatedAnnouncement.Add(tempPrefab2.GetComponent<ListAnnouncementInfo>());

        isAnnouncementRun = true;
    }

    public void AnnouncementList()
    {
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhJackpotAnnouncement.php";

        // Sends -1 when no timestamp is stored yet, like CheckBAS. This request always sends its
        // field in plain form, even when encryption is on.
        if (string.IsNullOrEmpty(StaticData.AnnouncementLastUpdate))
        {
            tempRequest.formData.AddField("lastUpdate", -1);
        }
        else
        {
            tempRequest.formData.AddField("lastUpdate", StaticData.AnnouncementLastUpdate);
        }

        tempRequest.callback = AnnouncementListCallBack;
        tempRequest.parser = AnnouncementParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
        instance.TrackScene("Lobby");
    }

    public void StartAnnounce()
    {
        // The flag makes repeated calls harmless: only the first starts the five-minute chain,
        // until StopAnnounce clears it.
        if (isAnnouncementOn)
        {
            return;
        }
        // One check runs at once; the coroutine handles the rest, each one 300 seconds after the
        // previous.
        CheckBAS();
        // Started by name because StopAnnounce stops it with the string form of StopCoroutine,
        // which only finds coroutines that were started by name.
        StartCoroutine("RefreshAnnounce");
        isAnnouncementOn = true;
    }

    public void StopAnnounce()
    {
        StopCoroutine("RefreshAnnounce");
        isAnnouncementOn = false;
    }

    IEnumerator RefreshAnnounce()
    {
        // 5 * 60 = 300 seconds. The coroutine then restarts itself by name, so the chain keeps
        // going until StopAnnounce or a StopAllCoroutines call.
        yield return new WaitForSeconds(5 * 60);
        CheckBAS();
        StartCoroutine("RefreshAnnounce");
    }

    public APIResponse AnnouncementParser(string jsonText)
    {
        AnnouncementAPIResponse realResponse = new AnnouncementAPIResponse();
        Debug.Log("Announcement : " + jsonText);
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        // status and message are read but only status is used: anything other than 1 leaves both
        // lists as the response object created them.
        int tempStatusResponse = APIUtility.GetInt(jsonDictionary, "status");
        string tempMessage = APIUtility.GetString(jsonDictionary, "message");

        // lastUpdate and isMaintenance are read whatever the status, so even a non-1 answer
        // updates the stored timestamp in the callback.
        realResponse.lastUpdate = APIUtility.GetString(jsonDictionary, "lastUpdate");
        realResponse.isMaintenance = APIUtility.GetInt(jsonDictionary, "isMaintenance");
        if (tempStatusResponse == 1)
        {
            List<object> listArrAnnouncement = jsonDictionary["arrAnnouncement"] as List<object>;
            int cAnnouncement = listArrAnnouncement.Count;
            for (int i = 0; i < cAnnouncement; i++)
            {
                Dictionary<string, object> itemTempAnnounce = listArrAnnouncement[i] as Dictionary<string, object>;
                AnnouncementData tempData = new AnnouncementData();
                tempData.announcementText = APIUtility.GetString(itemTempAnnounce, "text");
                tempData.announcementUrl = APIUtility.GetString(itemTempAnnounce, "link");

                realResponse.listAnnouncement.Add(tempData);
            }

            List<object> listJackpotAnnouncement = jsonDictionary["jackpotWinners"] as List<object>;
            int cAnnouncementJackpot = listJackpotAnnouncement.Count;
            for (int j = 0; j < cAnnouncementJackpot; j++)
            {
                Dictionary<string, object> itemTempJackpot = listJackpotAnnouncement[j] as Dictionary<string, object>;
                JackpotAnnouncementData tempData = new JackpotAnnouncementData();
                tempData.memberName = APIUtility.GetString(itemTempJackpot, "memberName");
                tempData.hands = APIUtility.GetString(itemTempJackpot, "hands");
                tempData.jackpotWin = APIUtility.GetInt(itemTempJackpot, "jackpotWin");

                realResponse.listJackpotAnnouncement.Add(tempData);
            }

        }
        else
        {
        }

        return realResponse;
    }

    public void AnnouncementListCallBack(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            AnnouncementAPIResponse realResponse = (AnnouncementAPIResponse)response;
            // Unlike CheckBASCallBack, maintenance here shows a fixed localized message rather
            // than the server's text, and its button quits the app.
            if (realResponse.isMaintenance == 1)
            {
                instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_maintenance",
                    string.Empty, Application.Quit);
                return;
            }

            // Same replacement and banner rule as the end of CheckBASCallBack.
            StaticData.listGlobalAnnouncement = realResponse.listAnnouncement;
            StaticData.listGlobalJackpotAnnouncement = realResponse.listJackpotAnnouncement;
            StaticData.AnnouncementLastUpdate = realResponse.lastUpdate;

            if(StaticData.listGlobalJackpotAnnouncement.Count > 0 || (StaticData.listGlobalAnnouncement.Count > 0 && !isAnnouncementRun))
            {
                CreateMultipleAnnouncement();
            }
            else return;
        }
    }

    public void DummyAnnounch()
    {
        // Appends three fixed entries to DummyData on every call; repeated calls keep appending.
        AnnouncementData tempData = new AnnouncementData();
        tempData = new AnnouncementData();
        tempData.announcementText = "kimochiii~";
        DummyData.Add(tempData);
        tempData = new AnnouncementData();
        tempData.announcementText = "mottoo~";
        DummyData.Add(tempData);
        tempData = new AnnouncementData();
        tempData.announcementText = "aaahhh";
        DummyData.Add(tempData);
    }

    public void DummyJackpotAnnouncement()
    {
        // Appends six fixed jackpot entries, each with jackpotWin 500, to DummyJackpot on every
        // call.
        JackpotAnnouncementData jakcTempData = new JackpotAnnouncementData();
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "kimochiii~";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "mottoo~";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "aaahhh";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "aaahhh";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "aaahhh";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
        jakcTempData = new JackpotAnnouncementData();
        jakcTempData.memberName = "aaahhh";
        jakcTempData.hands = "Four of Kinds";
        jakcTempData.jackpotWin = 500;
        DummyJackpot.Add(jakcTempData);
    }

    #endregion
    public void LoadLocalSettingData()
    {
        // Five stored settings are copied into StaticData. Only music and sound are applied here;
        // the vibration flag is checked later by playVibration.
        StaticData.localSettingData.isMusicON = GlobalUtility.LoadSettingBGM();
        StaticData.localSettingData.isSoundON = GlobalUtility.LoadSettingSFX();
        StaticData.localSettingData.isVibrationON = GlobalUtility.LoadSettingVibration();
        StaticData.localSettingData.isEffectON = GlobalUtility.LoadSettingEffect();
        StaticData.localSettingData.isPushNotifON = GlobalUtility.LoadSettingNotification();

        instance.soundUtilityScript.turnBGM(StaticData.localSettingData.isMusicON);
        instance.soundUtilityScript.turnSFX(StaticData.localSettingData.isSoundON);
    }

    #region SFX
    public void playSoundTap()
    {
        // These wrappers pass straight through to soundUtilityScript, so whether a clip is heard
        // depends on the BGM and SFX state set in LoadLocalSettingData.
        this.soundUtilityScript.PlaySingleType(EnumData.SfxType.click);
    }

    public void playSoundEndTap()
    {
        this.soundUtilityScript.PlaySingleType(EnumData.SfxType.end);
    }

    public void playSoundClipType(EnumData.SfxType type)
    {
        this.soundUtilityScript.PlaySingleType(type);
    }

    public void playSoundSpesific(AudioClip clip)
    {
        this.soundUtilityScript.PlaySingle(clip);
    }

    public void PlayRandomizeEnumSFX(params EnumData.SfxType[] clipsType)
    {
        // The sound utility picks one of the given types at random; the params form lets callers
        // list them inline.
        this.soundUtilityScript.PlayRandomEnumSfx(clipsType);
    }

    public void PlayBGM(AudioClip clip)
    {
        this.soundUtilityScript.SetBGM(clip);
    }

    public void StopSFX()
    {
        this.soundUtilityScript.SetSFXStop();
    }

	public void playVibration()
	{
		// Vibrates only while the stored vibration setting is on; otherwise the call does nothing.
		if (StaticData.localSettingData.isVibrationON == true) 
		{
			Handheld.Vibrate ();
		}
	}
    #endregion

    #region Sprite Callback
    public void SpriteRankFormatter(Image rankImage, int rank)
    {
        // Ranks are 1-based: rank 1 picks rankSprite[0] and rank 3 picks rankSprite[2]. Rank 0
        // gives index -1 and throws.
        int tempRank = rank - 1;
        rankImage.sprite = rankSprite[tempRank];
    }

    /// <summary>
    /// Example: id 2 picks chipSprite[1]. Ids 0 and below are clamped to index 0 instead of
    /// throwing; ids past the array's length still throw.
    /// </summary>
    public void SpriteChipFormatter(Image chipImage, int id)
    {
        //ini untuk rebuy dan addons
        int tempId = id - 1;

        //ini untuk ingame atau sit and go
        if (tempId < 0) tempId = 0;
        chipImage.sprite = chipSprite[tempId];
    }

    public void SpriteStackChipFormatter(Image chipImage, int stackId, EnumData.CurrencyType type)
    {
        // A currency type whose numeric value is 1 selects listIconCurrency[0]; stackId is passed
        // through unchanged to pick the stack sprite.
        int currencyIndex = (int)type - 1;
        chipImage.sprite = listIconCurrency[currencyIndex].GetSprite(stackId);
    }

    public void ModelPopRandomChanger(Image popImage)
    {
        // The integer overload of Random.Range excludes its upper bound, so the index is 0, 1 or
        // 2.
        int random = UnityEngine.Random.Range(0, 3);
        popImage.sprite = modelPopSprite[random];
    }

    #endregion
    #region Icon & Card Handler
    private void InitCardSprites()
    {
        // Reads the bundled card JSON from Resources: a list of objects, each with an id and an
        // image_name.
        TextAsset tempFile = Resources.Load<TextAsset>("Data/pokercard");
        List<object> cardIdSpriteMap = Json.Deserialize(tempFile.text) as List<object>;
        for (int i = 0; i < cardIdSpriteMap.Count; i++)
        {
            Dictionary<string, object> itemMap = cardIdSpriteMap[i] as Dictionary<string, object>;
            string tempId = APIUtility.GetString(itemMap, "id");
            string tempName = APIUtility.GetString(itemMap, "image_name");
            // Dictionary.Add throws ArgumentException on a repeated id, so the JSON must hold each
            // card id once.
            cardIdImageMap.Add(tempId, tempName);
        }
        cardSpriteSheet = GlobalUtility.LoadTexturePack("Spritesheet_Ixmezo_Poker_Card");

    }

    public Sprite GetCardSprite(string cardId)
    {
        // An id missing from the JSON throws KeyNotFoundException here; the sprite itself is then
        // looked up by name in the loaded sheet.
        string tempName = cardIdImageMap[cardId];
        return GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, tempName);
    }
    #endregion

    #region Pop Up Handler
    private void SetPopUpDefaultCondition()
    {
        // Hides only the shared overlay and marks popups as off; the popup panels keep their
        // state, and each SetPopup* method re-initializes the one it uses.
        this.overlayPopup.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    public void CloseAllPopup()
    {
        // Hides the overlay and both popup panels, whichever was open.
        this.overlayPopup.SetActive(false);
        confirmGlobal.gameObject.SetActive(false);
        singleGlobal.gameObject.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    public void ShowLoadingRotation(bool loadingIsActive = true)
    {
        // The default of true makes ShowLoadingRotation() show the spinner; isLoading always
        // mirrors the spinner's state.
        this.loadingPopup.SetActive(loadingIsActive);
        this.isLoading = loadingIsActive;
    }
    /// <summary>
    /// default button YES NO
    /// </summary>
    /// <param name="noticeText"></param>
    /// <param name="confirmText"></param>
    /// <param name="actYes"></param>
    public void SetPopupConfirm(string noticeText, string confirmText, Action actYes)
    {
        // The Yes button runs delegateYes and then closes; the No button only closes.
        delegateYes = actYes;

        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage2);
        confirmGlobal.Init(noticeText, confirmText, confirmBtnYes, confirmClosePopup);
        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopupConfirmExitGame()
    {
        // Only Yes does anything: ConfirmExitGameYes sends analytics and quits.
        SetPopupConfirmMultiLanguage("global_title_notice", "global_ask_exit_game", ConfirmExitGameYes);
    }

    /// <summary>
    /// default button YES
    /// </summary>
    /// <param name="notice"></param>
    /// <param name="confirm"></param>
    /// <param name="actYes"></param>
    /// <param name="actNo"></param>
    /// <param name="btnTextYes"></param>
    /// <param name="btnTextNo"></param>
    /// <param name="content"></param>//buat replace _
    public void SetPopupConfirmMultiLanguage(string notice, string confirm, Action actYes, Action actNo = null, string btnTextYes = "poker_btn_yes",
        string btnTextNo = "poker_confirm_btn_no", params string[] content)
    {
        // With no actNo the second button only closes and delegateOptional keeps its earlier
        // value. With an actNo, that button runs actNo and then closes.
        delegateYes = actYes;

        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage2);
        if (actNo != null)
        {
            delegateOptional = actNo;
            confirmGlobal.InitMultiLanguage(notice, confirm, btnTextYes, btnTextNo, confirmBtnYes, confirmBtnOptional, content);
        }
        else
        {
            confirmGlobal.InitMultiLanguage(notice, confirm, btnTextYes, btnTextNo, confirmBtnYes, confirmClosePopup, content);
        }

        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// default button YES NO
    /// </summary>
    /// <param name="noticeText"></param>
    /// <param name="confirmText"></param>
    /// <param name="actYes"></param>
    public void SetPopupConfirmChangeBtnSprite(string noticeText, string confirmText, Action actYes, Sprite spriteYes = null, Sprite spriteNo = null)
    {
        // Same Yes/close behaviour as SetPopupConfirm, but with button sprites passed to
        // InitChange.
        delegateYes = actYes;

        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage2);
        confirmGlobal.InitChange(noticeText, confirmText, confirmBtnYes, confirmClosePopup, spriteYes, spriteNo);
        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Pop up dengan text status pada judul POP UP, Isi pada POP UP dan Ambigu
    ///tidak memiliki Mutli Language
    /// </summary>
    /// <param name="noticeText"></param>
    /// <param name="confirmText"></param>
    /// <param name="actYes"></param>
    /// <param name="actNo"></param>
    /// <param name="spriteYes"></param>
    /// <param name="spriteNo"></param>
    public void SetPopupConfirmOptions(string noticeText, string confirmText, Action actYes, Action actNo = null, Sprite spriteYes = null, Sprite spriteNo = null)
    {
        // Both delegates are replaced on every call, including with a null actNo.
        delegateYes = actYes;
        delegateOptional = actNo;

        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage2);
        confirmGlobal.InitChange(noticeText, confirmText, confirmBtnYes, confirmBtnOptional, spriteYes, spriteNo);
        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// default btn OK
    /// </summary>
    /// <param name="noticeText"></param>
    /// <param name="singleText"></param>
    /// <param name="actOk"></param>
    public void SetPopupSingleBtn(string noticeText, string singleText, Action actOk = null)
    {
        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage1);


        // With an action, OK runs it through delegateYes and then closes; without one, OK only
        // closes and delegateYes is left unchanged.
        if (actOk != null)
        {
            delegateYes = actOk;

            singleGlobal.Init(noticeText, singleText, confirmBtnYes, spriteOK);
        }
        else
        {
            singleGlobal.Init(noticeText, singleText, confirmClosePopup, spriteOK);
        }



        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }
    /// <summary>
    /// default btnText ada nilai nya yaitu "btn_ok"
    /// </summary>
    /// <param name="noticeText"></param>
    /// <param name="singleText"></param>
    /// <param name="btnText"></param>
    /// <param name="actOk"></param>
    /// <param name="content"></param>
    public void SetPopupSingleBtnMultiLanguage(string noticeText, string singleText, string btnText = "btn_ok", Action actOk = null, params string[] content)
    {
        SetPopUpDefaultCondition();
        ModelPopRandomChanger(modelImage1);

        // Same OK rule as SetPopupSingleBtn; the text arguments and content are passed to the
        // popup for localization.
        if (actOk != null)
        {
            delegateYes = actOk;

            singleGlobal.InitMultiLanguage(noticeText, singleText, btnText, confirmBtnYes, content);
        }
        else
        {
            singleGlobal.InitMultiLanguage(noticeText, singleText, btnText, confirmClosePopup, content);
        }

        this.overlayPopup.SetActive(true);

        StaticData.popupState = EnumData.PopupState.on;
    }

    //Setter Function
    public void SetFlagDisconnect()
    {
        // Setting isShowDisconnect to false along with the disconnect is what makes FixedUpdate
        // open the reconnect state in the Poker scene.
        isDisconnected = true;
        isShowDisconnect = false;
    }

    public void SetPopupSingleDisconnect()
    {
        // The socket manager is closed first in every case, including the scenes that then return
        // without showing anything.
        if (socketManager.IsConnected)
        {
            socketManager.Close();
        }

        if (isShowDisconnect == false)
        {
            // In these scenes a disconnect is dropped: the flag is cleared and no reconnect text
            // or spinner appears.
            if (SceneUtility.currentScene == "Loading" || SceneUtility.currentScene == "Login" ||
                SceneUtility.currentScene == "Connect" || SceneUtility.currentScene == "Create Character"
                || SceneUtility.currentScene == "Shop Big" || SceneUtility.currentScene == "Invite"
                || SceneUtility.currentScene == "Profile Player" || SceneUtility.currentScene == "Achievement" || SceneUtility.currentScene == "LobbyAchievement")
            {
                isDisconnected = false;
                return;
            }


            // Shows the reconnect text and spinner and starts the three-second retry.
            // isShowDisconnect is set last so FixedUpdate does not call this method again for the
            // same disconnect.
            if (isShowDisconnect == false)
            {
                SetPopUpDefaultCondition();
                Debug.Log("ACTIVATING TEXT RECONNECT");
                ShowLoadingRotation(true);
                SetFlagDisconnect();
                textReconnect.gameObject.SetActive(true);
                StartCoroutine(PingRetryDelay());
                isShowDisconnect = true;
            }
        }
    }

    private void confirmClosePopup()
    {
        // Default close action for popups opened without a callback.
        CloseAllPopup();
    }

    private void confirmRetry()
    {
        // Clearing both flags means FixedUpdate stays quiet until SetFlagDisconnect is called
        // again; the spinner stays on for whatever follows.
        ShowLoadingRotation(true);
        isShowDisconnect = false;
        isDisconnected = false;

        CloseAllPopup();
    }

    public void backToLobby()
    {
        SceneUtility.ChangeScene("Lobby");
        // Clears the flag set when checkReconnect found a running game.
        isPopUpDisconnected = false;
    }

    public void checkReconnect()
    {
        // backendRoot is overwritten before the request is built and is not restored here, so it
        // stays changed for every later request.
        NetworkConfig.backendRoot = "/casino/api/";
        isCheckReconnect = true;

        instance.ShowLoadingRotation(true);
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhGetPlayerGameDetail.php";

        // Unlike most requests in this class, the player id is sent in plain form whatever the
        // encryption setting.
        tempRequest.formData.AddField("playerId", StaticData.playerId);
        Debug.Log("YANG DIKIRIM: " + StaticData.playerId);

        tempRequest.callback = checkReconnectCallback;
        tempRequest.parser = checkReconnectResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    public APIResponse checkReconnectResponseParser(string jsonText)
    {
        Debug.Log("CHECK RECONNECT: " + jsonText);
        CheckReconnectAPIResponse2 realResponse = new CheckReconnectAPIResponse2();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;

        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        realResponse.isExist = APIUtility.GetInt(jsonDictionary, "isExist");

        List<object> arrData = jsonDictionary["data"] as List<object>;
        // Every entry overwrites the same fields, so with several games the last entry wins. Type
        // 1 reads game_id and marks the game as regular; any other type reads sng_id and marks it
        // as Sit & Go. StaticData.gameType is set here, in the parser, before the callback runs.
        for (int i = 0; i < arrData.Count; i++)
        {
            Dictionary<string, object> itemMap = arrData[i] as Dictionary<string, object>;

            realResponse.type = APIUtility.GetInt(itemMap, "type");
            if (realResponse.type == 1)
            {
                realResponse.gameId = APIUtility.GetInt(itemMap, "game_id");
                StaticData.gameType = EnumData.PokerType.regular;
            }
            else
            {
                realResponse.gameId = APIUtility.GetInt(itemMap, "sng_id");
                StaticData.gameType = EnumData.PokerType.sit_n_go;
            }
            realResponse.gameUrl = APIUtility.GetString(itemMap, "game_url");
            realResponse.gamePort = APIUtility.GetInt(itemMap, "game_port");

        }
        return realResponse;
    }

    public void checkReconnectCallback(APIResponse response)
    {
        // On error only a log line is written; no popup is shown and the reconnect state is not
        // touched.
        if (response.isError)
        {
            Debug.Log("CONNECT FAIL");
            return;
        }
        CheckReconnectAPIResponse2 realResponse = (CheckReconnectAPIResponse2)response;

        // With no running game the spinner is hidden; only a player still in the Poker scene is
        // told the game expired and sent back to the Lobby.
        if (realResponse.isExist == 0)
        {
            Debug.Log("game not exist");
            instance.ShowLoadingRotation(false);
            if (SceneUtility.currentScene == "Poker")
            {
                instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "poker_game_expired",
                string.Empty, backToLobby);
            }
        }
        else
        {
            // A running game is recorded in StaticData; the socket is moved to the game URL, and
            // reconnectDelay waits for it to connect.
            isDisconnected = false;

            isPopUpDisconnected = true;
            Debug.Log("game exist");

            StaticData.reconnectStatus = realResponse.status;
            StaticData.reconnectMessage = realResponse.message;
            StaticData.reconnectGameId = realResponse.gameId;
            StaticData.reconnectIsExist = 1;
            StaticData.reconnectGameUrl = realResponse.gameUrl;
            Debug.Log("GAME URL : " + realResponse.gameUrl);
            StaticData.reconnectGamePort = realResponse.gamePort;
            ChangePort(StaticData.reconnectGameUrl);

            StartCoroutine(reconnectDelay());
        }
    }

    /// <summary>
    /// Polls once per second until the new game socket reports connected. StopAllCoroutines then
    /// stops every coroutine on this component, including this loop, RefreshAnnounce and
    /// PurchaseDelay; RefreshAnnounce is started again while announcements are on. The socket is
    /// then closed and the Lobby scene loaded.
    /// </summary>
    IEnumerator reconnectDelay()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (SocketManager.instance.IsConnected)
            {
                StopAllCoroutines();
                if (isAnnouncementOn)
                {
                    StartCoroutine("RefreshAnnounce");
                }
                ShowLoadingRotation(false);
                isDisconnected = false;
                isShowDisconnect = true;
                socketManager.Close();
                SceneUtility.ChangeScene("Lobby");
            }
        }
    }
    #endregion

    #region Ping Retry
    private IEnumerator retryPingCoroutine;
    [HideInInspector]
    public bool forceDisconnectCoroutine = false;
    /// <summary>
    /// Sorts a ping result into bands. -1 only shows no signal. Every other value ends the retry:
    /// it hides the spinner and reconnect text, clears both flags, stops retryPingCoroutine and
    /// refreshes the HUD signal. In the Lobby it also runs a fresh CheckBAS.
    /// </summary>
    public void PingConnectionRetryCallback(int ping)
    {
        

        // -1 only updates the HUD signal outside Loading and Login; the flags stay as they are and
        // the retry coroutine is not stopped.
        if (ping == -1)
        {
            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login")
            {
                HUDSystem.instance.UpdateSignal(0);
            }
        }
        else if (ping < 101)
        {
            if (SceneUtility.currentScene == "Poker" && isDisconnected)
            {
                Debug.Log("EXECUTING RECONNECT");
                isDisconnected = false;
            }
            ShowLoadingRotation(false);
            textReconnect.gameObject.SetActive(false);
            isShowDisconnect = false;
            isDisconnected = false;
            StopCoroutine(retryPingCoroutine);

            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login")
            {
                HUDSystem.instance.UpdateSignal(2);
                HUDSystem.instance.RestartPingCoroutine();
            }

            if (SceneUtility.currentScene == "Lobby")
            {
                CheckBAS();
            }
        }
        else if (ping < 301)
        {
            if (SceneUtility.currentScene == "Poker" && isDisconnected)
            {
                isDisconnected = false;
                Debug.Log("EXECUTING RECONNECT");
            }
            ShowLoadingRotation(false);
            textReconnect.gameObject.SetActive(false);
            isShowDisconnect = false;
            isDisconnected = false;
            StopCoroutine(retryPingCoroutine);

            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login")
            {
                
                HUDSystem.instance.UpdateSignal(1);
                HUDSystem.instance.RestartPingCoroutine();
            }

            if (SceneUtility.currentScene == "Lobby")
            {
                CheckBAS();
            }
        }
        else
        {
            if (SceneUtility.currentScene == "Poker" && isDisconnected)
            {
                isDisconnected = false;
                Debug.Log("EXECUTING RECONNECT");
            }
            ShowLoadingRotation(false);
            textReconnect.gameObject.SetActive(false);
            isShowDisconnect = false;
            isDisconnected = false;
            StopCoroutine(retryPingCoroutine);


            // For slow pings the Lobby also shows a connection warning, but only when no other
            // popup is open.
            if (StaticData.popupState == EnumData.PopupState.off && SceneUtility.currentScene == "Lobby")
            {
                SetPopupSingleBtnMultiLanguage("global_title_warning", "global_ping_connect_warning", "btn_ok");
            }

            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login")
            {
                HUDSystem.instance.UpdateSignal(0);
                HUDSystem.instance.RestartPingCoroutine();
            }

            if (SceneUtility.currentScene == "Lobby")
            {
                CheckBAS();
            }
        }

        // The chip display is refreshed whenever no disconnect is flagged, including after a -1
        // result, and only when a HUDSystem instance exists.
        if (!isDisconnected && HUDSystem.instance != null)
        {
            HUDSystem.instance.SetChips();
        }
    }

    /// <summary>
    /// Waits three seconds before retrying. A player in the Poker scene is moved to the Lobby with
    /// the reconnect text and spinner up, and then the stored ping coroutine is started.
    /// </summary>
    private IEnumerator PingRetryDelay()
    {
        yield return new WaitForSeconds(3.0f);

        Debug.Log("RETRY PING");

        if (SceneUtility.currentScene == "Poker")
        {
            Debug.Log("EXECUTING RECONNECT");
            ShowLoadingRotation(true);
            textReconnect.gameObject.SetActive(true);
            SceneUtility.ChangeScene("Lobby");
        }

        StartCoroutine(retryPingCoroutine);
    }
    #endregion

    private void confirmBtnYes()
    {
        // The stored action runs before the popups are closed.
        delegateYes();
        CloseAllPopup();
    }

    private void confirmBtnOptional()
    {
        // Same order as confirmBtnYes, for the second button.
        delegateOptional();
        CloseAllPopup();
    }

    private void ConfirmExitGameYes()
    {
        // Popups are marked off and closed, analytics are sent to Google Analytics, Facebook and,
        // on mobile, AppsFlyer, and only then does the app quit.
        StaticData.popupState = EnumData.PopupState.off;
        CloseAllPopup();
        instance.TrackAPI("Application", "Success Close Application", "Exit", -1);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "close_app";
        parameters["fb_description"] = "Application closed";
        parameters["fb_success"] = "1";
        instance.TrackEventsViaFacebook("Application(s) Closed", null, parameters);

        if (Application.isMobilePlatform)
        {
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic.Add("af_success", "1");
            AppsFlyer.trackRichEvent("af_close_application", tempDic);
        }

        Application.Quit();
    }

    #region iap

    public void SetupIAP()
    {
        // Billing is set up only when the shop is enabled. Both handlers are subscribed before
        // Connect, so the connection result can reach OnBillingConnectFinishedAction.
        if (StaticData.isShopEnable)
        {
            Debug.Log("INIT UM_InAppPurchaseManager");

            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    public void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // A successful billing connection merges the store's products with the server's SKU list;
        // a failure is only logged.
        if (result.isSuccess)
        {
            Debug.Log("UM_InAppPurchaseManager Connected");
            UpdateShopData();
        }
        else
        {
            Debug.Log("UM_InAppPurchaseManager Failed to connect");
        }
    }
    
    public void UpdateShopData()
    {
        Debug.Log("UpdateShopData");
        // Joins the server's SKU list with the store's products by skuNumber against the product
        // id. Server SKUs with no matching store product are skipped, and only the first match for
        // each SKU is taken.
        List<UM_InAppProduct> playMarketStockedGooglePlayData = UM_InAppPurchaseManager.InAppProducts;
        List<SKUData> serverStockedSKUData = StaticData.initialData.listSKU;

        int countPlayMarketDataCount = playMarketStockedGooglePlayData.Count;
        int countServerStockedData = serverStockedSKUData.Count;
        for (int i = 0; i < countServerStockedData; i++)
        {
            SKUData temp = new SKUData();
            for (int j = 0; j < countPlayMarketDataCount; j++)
            {
                if (serverStockedSKUData[i].skuNumber == playMarketStockedGooglePlayData[j].id)
                {
                    temp.skuID = serverStockedSKUData[i].skuID;
                    temp.skuNumber = serverStockedSKUData[i].skuNumber;
                    temp.skuName = serverStockedSKUData[i].skuName;
                    temp.skuValue = serverStockedSKUData[i].skuValue;
                    temp.skuCurrencyID = serverStockedSKUData[i].skuCurrencyID;
                    temp.skuChipStackID = serverStockedSKUData[i].skuChipStackID;
                    temp.skuPrice = serverStockedSKUData[i].skuPrice;
                    temp.shopItem = playMarketStockedGooglePlayData[j];

                    // Matches are appended to StaticData.listSKU without clearing it first, so
                    // each call adds its matches again.
                    StaticData.listSKU.Add(temp);
                    break;
                }
            }
        }

        StaticData.isShopUpdatedByServer = true;
    }

    public void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        Debug.Log("Item to Confirm : " + result.product.AndroidId + " - isSuccess : " + result.isSuccess + " - Purchase Info : " + result.TransactionId);
        Debug.Log("response code : " + result.ResponceCode);
        // A successful purchase is confirmed to the server with the store's purchase data; a
        // failed one only shows the cancelled notice.
        if (result.isSuccess)
        {
            Debug.Log("Product " + result.product.id + " purchase Success");

            APIConfirmGooglePurchaseItemToServer(result.product.AndroidId, result.isSuccess, result.Google_PurchaseInfo);
        }
        else
        {
            Debug.Log("Product " + result.product.id + " purchase Failed");
            APIConfirmFailedPurchaseItemToServer(result.product.id, result.isSuccess, result);
        }
    }

    private void APIConfirmPurchaseItemToServer(string itemID, bool status, string receipt)
    {
        GlobalUtility.DebugLog("API confirm Purchase to server-> ID to confirmed : " + itemID);
        instance.ShowLoadingRotation(true);
        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhBuyChip.php";
        tempRequest.formData.AddField("skuNumber", itemID);
        // The bool becomes 1 or 0 for transactionStatus, and it also picks which parser and
        // callback pair handles the answer.
        int temStatusPurchase = 0;
        if (status)
        {
            temStatusPurchase = 1;
        }
        else
        {
            temStatusPurchase = 0;
        }
        tempRequest.formData.AddField("transactionStatus", temStatusPurchase);
        tempRequest.formData.AddField("receiptNo", receipt);
        tempRequest.formData.AddField("buyFrom", 1);
        if (!status)
        {
            tempRequest.callback = FailedTransactionCallback;
            tempRequest.parser = FailedTransactionResponseParser;
        }
        else if (status)
        {
            tempRequest.callback = SuccessTransactionCallback;
            tempRequest.parser = SuccessTransactionResponseParser;
        }

        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    private void APIConfirmFailedPurchaseItemToServer(string itemID, bool status, UM_PurchaseResult result)
    {
        GlobalUtility.DebugLog("API confirm Purchase to server-> ID to confirmed : " + itemID);
        // No request is sent for a failed purchase: the spinner is hidden and the cancelled notice
        // shown.
        ShowLoadingRotation(false);

        SetPopupSingleBtnMultiLanguage(string.Empty, "shop_trans_canceled", "btn_ok");
    }

    private void APIConfirmGooglePurchaseItemToServer(string itemID, bool status, GooglePurchaseTemplate googleTransactionData)
    {
        GlobalUtility.DebugLog("API confirm Purchase to server-> ID to confirmed : " + itemID);
        ShowLoadingRotation(true);
        string temporaryReceipt = string.Empty;
        string temporarySignature = string.Empty;
        // Without purchase data, fixed literal strings are sent as receipt and signature, and
        // transactionId keeps its earlier value.
        if (googleTransactionData == null)
        {
            temporaryReceipt = "json{FAKE RECEIPT}";
            temporarySignature = "Fake Signature";
        }
        else
        {
            temporaryReceipt = googleTransactionData.OriginalJson;
            temporarySignature = googleTransactionData.Signature;
            transactionId = googleTransactionData.OrderId;
        }
        int temStatusPurchase = 0;
        if (status)
        {
            temStatusPurchase = 1;
        }
        else
        {
            temStatusPurchase = 0;
        }

        // Maps each known product id to one price figure in three numeric types for the analytics
        // in SuccessTransactionCallback. An id not listed leaves the previous values untouched.
        switch (itemID)
        {
            case "com.ixmezo.poker.10_8k":
                itemValueInDouble = 1.00d;
                itemValueInFloat = 1.00f;
                itemValueInInt = 1;
                break;

            case "com.ixmezo.poker.21_6k":
                itemValueInDouble = 2.00d;
                itemValueInFloat = 2.00f;
                itemValueInInt = 2;
                break;

            case "com.ixmezo.poker.54k":
                itemValueInDouble = 5.00d;
                itemValueInFloat = 5.00f;
                itemValueInInt = 5;
                break;

            case "com.ixmezo.poker.108k":
                itemValueInDouble = 10.00d;
                itemValueInFloat = 10.00f;
                itemValueInInt = 10;
                break;

            case "com.ixmezo.poker.216k":
                itemValueInDouble = 20.00d;
                itemValueInFloat = 20.00f;
                itemValueInInt = 20;
                break;

            case "com.ixmezo.poker.540k":
                itemValueInDouble = 50.00d;
                itemValueInFloat = 50.00f;
                itemValueInInt = 50;
                break;

            case "com.ixmezo.poker.1080k":
                itemValueInDouble = 100.00d;
                itemValueInFloat = 100.00f;
                itemValueInInt = 100;
                break;

            case "com.ixmezo.poker.2160k":
                itemValueInDouble = 200.00d;
                itemValueInFloat = 200.00f;
                itemValueInInt = 200;
                break;

            case "com.ixmezo.poker.2700k":
                itemValueInDouble = 250.00d;
                itemValueInFloat = 250.00f;
                itemValueInInt = 250;
                break;

            default:
                break;
        }

        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhBuyChip.php";

        // Six values are encrypted and sent by index: 0 product, 1 status, 2 receipt, 3 buy source
        // "1", 4 session, 5 signature, each with its own iv field.
        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(itemID));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(temStatusPurchase.ToString()));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(temporaryReceipt));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt("1"));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(temporarySignature));

            tempRequest.formData.AddField("skuNumber", encryptedSecurity[0].encrypted);
            tempRequest.formData.AddField("transactionStatus", encryptedSecurity[1].encrypted);
            tempRequest.formData.AddField("receiptNo", encryptedSecurity[2].encrypted);
            tempRequest.formData.AddField("buyFrom", encryptedSecurity[3].encrypted);
            tempRequest.formData.AddField("sessionId", encryptedSecurity[4].encrypted);
            tempRequest.formData.AddField("signature", encryptedSecurity[5].encrypted);

            tempRequest.formData.AddField("ivSkuNumber", encryptedSecurity[0].iv);
            tempRequest.formData.AddField("ivTransactionStatus", encryptedSecurity[1].iv);
            tempRequest.formData.AddField("ivReceiptNo", encryptedSecurity[2].iv);
            tempRequest.formData.AddField("ivBuyFrom", encryptedSecurity[3].iv);
            tempRequest.formData.AddField("ivSessionId", encryptedSecurity[4].iv);
            tempRequest.formData.AddField("ivSignature", encryptedSecurity[5].iv);

            encryptedSecurity.Clear();
        }
        else
        {
            //Data
            tempRequest.formData.AddField("skuNumber", itemID);
            tempRequest.formData.AddField("transactionStatus", temStatusPurchase);
            tempRequest.formData.AddField("receiptNo", temporaryReceipt);
            tempRequest.formData.AddField("buyFrom", 1);
        }

        // A successful status uses the success parser and callback; a failed status uses the
        // failure pair.
        if (!status)
        {
            tempRequest.callback = FailedTransactionCallback;
            tempRequest.parser = FailedTransactionResponseParser;
        }
        else if (status)
        {
            tempRequest.callback = SuccessTransactionCallback;
            tempRequest.parser = SuccessTransactionResponseParser;
        }

        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    /// <summary>
    /// Same flow as the Google variant, but it sends buy source 2 and no signature.
    /// </summary>
    private void APIConfirmIOSPurchaseItemToServer(string itemID, bool status, IOSStoreKitResult IOSTrabsactionData)
    {
        GlobalUtility.DebugLog("API confirm Purchase to server-> ID to confirmed : " + itemID);
        ShowLoadingRotation(true);
        string temporaryReceipt = string.Empty;
        if (IOSTrabsactionData == null)
        {
            temporaryReceipt = "json{FAKE RECEIPT}";
        }
        else
        {
            temporaryReceipt = IOSTrabsactionData.Receipt;
            transactionId = IOSTrabsactionData.TransactionIdentifier;
        }
        int temStatusPurchase = 0;
        if (status)
        {
            temStatusPurchase = 1;
        }
        else
        {
            temStatusPurchase = 0;
        }

        switch (itemID)
        {
            case "com.ixmezo.poker.10_8k":
                itemValueInDouble = 1.00d;
                itemValueInFloat = 1.00f;
                itemValueInInt = 1;
                break;

            case "com.ixmezo.poker.21_6k":
                itemValueInDouble = 2.00d;
                itemValueInFloat = 2.00f;
                itemValueInInt = 2;
                break;

            case "com.ixmezo.poker.54k":
                itemValueInDouble = 5.00d;
                itemValueInFloat = 5.00f;
                itemValueInInt = 5;
                break;

            case "com.ixmezo.poker.108k":
                itemValueInDouble = 10.00d;
                itemValueInFloat = 10.00f;
                itemValueInInt = 10;
                break;

            case "com.ixmezo.poker.216k":
                itemValueInDouble = 20.00d;
                itemValueInFloat = 20.00f;
                itemValueInInt = 20;
                break;

            case "com.ixmezo.poker.540k":
                itemValueInDouble = 50.00d;
                itemValueInFloat = 50.00f;
                itemValueInInt = 50;
                break;

            case "com.ixmezo.poker.1080k":
                itemValueInDouble = 100.00d;
                itemValueInFloat = 100.00f;
                itemValueInInt = 100;
                break;

            case "com.ixmezo.poker.2160k":
                itemValueInDouble = 200.00d;
                itemValueInFloat = 200.00f;
                itemValueInInt = 200;
                break;

            case "com.ixmezo.poker.2700k":
                itemValueInDouble = 250.00d;
                itemValueInFloat = 250.00f;
                itemValueInInt = 250;
                break;

            default:
                break;
        }

        APIRequest tempRequest = new APIRequest();
        tempRequest.apiName = "axhBuyChip.php";

        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            // Five values by index: 0 product, 1 status, 2 receipt, 3 buy source "2", 4 session,
            // each with its own iv field.
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(itemID));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(temStatusPurchase.ToString()));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(temporaryReceipt));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt("2"));
            encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));

            tempRequest.formData.AddField("skuNumber", encryptedSecurity[0].encrypted);
            tempRequest.formData.AddField("transactionStatus", encryptedSecurity[1].encrypted);
            tempRequest.formData.AddField("receiptNo", encryptedSecurity[2].encrypted);
            tempRequest.formData.AddField("buyFrom", encryptedSecurity[3].encrypted);
            tempRequest.formData.AddField("sessionId", encryptedSecurity[4].encrypted);

            tempRequest.formData.AddField("ivSkuNumber", encryptedSecurity[0].iv);
            tempRequest.formData.AddField("ivTransactionStatus", encryptedSecurity[1].iv);
            tempRequest.formData.AddField("ivReceiptNo", encryptedSecurity[2].iv);
            tempRequest.formData.AddField("ivBuyFrom", encryptedSecurity[3].iv);
            tempRequest.formData.AddField("ivSessionId", encryptedSecurity[4].iv);

            encryptedSecurity.Clear();
        }
        else
        {
            //Data
            tempRequest.formData.AddField("skuNumber", itemID);
            tempRequest.formData.AddField("transactionStatus", temStatusPurchase);
            tempRequest.formData.AddField("receiptNo", temporaryReceipt);
            tempRequest.formData.AddField("buyFrom", 2);
        }

        //Callback
        if (!status)
        {
            tempRequest.callback = FailedTransactionCallback;
            tempRequest.parser = FailedTransactionResponseParser;
        }
        else if (status)
        {
            tempRequest.callback = SuccessTransactionCallback;
            tempRequest.parser = SuccessTransactionResponseParser;
        }

        StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
    }

    public void FailedTransactionCallback(APIResponse response)
    {
        // The spinner is hidden first. An error shows the error text, a status of 9 returns
        // without a popup, and any other answer shows a fixed failure message.
        ShowLoadingRotation(false);
        if (response.isError)
        {
            GlobalUtility.DebugLog(response.errorMessage);
            SetPopupSingleBtnMultiLanguage("shop_trans_error", response.errorMessage, "btn_ok");
        }
        else
        {
            BuyChipAPIResponse realResponse = (BuyChipAPIResponse)response;
            if (realResponse.status == 9)
            {
                return;
            }

            GlobalUtility.DebugLog("Failed Transaction API Success");
            string lettersText = "Transaction Failed";
            SetPopupSingleBtnMultiLanguage(string.Empty, lettersText, "btn_ok");
        }
    }

    public APIResponse FailedTransactionResponseParser(string jsonText)
    {
        BuyChipAPIResponse realResponse = new BuyChipAPIResponse();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        GlobalUtility.DebugLog(jsonText);
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        return realResponse;
    }

    public void SuccessTransactionCallback(APIResponse response)
    {
        // The spinner is hidden first. On error the transaction values are cleared so stale
        // figures cannot reach a later analytics call.
        ShowLoadingRotation(false);
        if (response.isError)
        {
            GlobalUtility.DebugLog(response.errorMessage);
            SetPopupSingleBtnMultiLanguage("shop_trans_error", response.errorMessage, "btn_ok");
            transactionId = string.Empty;
            itemValueInDouble = 0;
            itemValueInFloat = 0;
            itemValueInInt = 0;
        }
        else
        {
            BuyChipAPIResponse realResponse = (BuyChipAPIResponse)response;
            if (realResponse.status == 9)
            {
                return;
            }

            GlobalUtility.DebugLog("Transaction API Success");
            GlobalUtility.DebugLog("currency : " + realResponse.currencyType);
            GlobalUtility.DebugLog("chip value : " + realResponse.chipValue);

            transactionCurrencyType = realResponse.currencyType;

            string purchaseValue = string.Empty;
            // coinType 3 is shown as Diamond and also saves finalDiamond for UpdateFinalChip; 2 is
            // Gold and 1 is Silver. Any other value leaves the name empty.
            if (realResponse.currencyType == 3)
            {
                purchaseValue = "Diamond";
                finalDiamond = realResponse.finalDiamond;
            }
            else if (realResponse.currencyType == 2)
            {
                purchaseValue = "Gold";
            }
            else if (realResponse.currencyType == 1)
            {
                purchaseValue = "Silver";
            }
            string letterText = "Transaction Success";
            // Example: chipValue "1000" with coinType 3 gives "You have bought 1000 Diamond".
            string textMessage = "You have bought " + realResponse.chipValue + " " + purchaseValue;

            // The balance update and chip animation wait until the popup's button is pressed,
            // through UpdateFinalChip.
            SetPopupSingleBtnMultiLanguage(letterText, textMessage, string.Empty, UpdateFinalChip);
            // Purchase analytics are sent only in production and only when the store supplied a
            // transaction id. The transaction values are cleared only inside this branch.
            if (NetworkConfig.runEnvironment == NetworkConfig.EnvironmentType.Production && !string.IsNullOrEmpty(transactionId))
            {
                TrackPurchase(transactionId, "Diamond Chips", itemValueInFloat, 0, 0, "USD");

                Dictionary<string, object> tempList = new Dictionary<string, object>();
                tempList["fb_content_id"] = transactionId;
                tempList["fb_description"] = "Purchased Diamond Chips";
                tempList["fb_success"] = "1";
                TrackPurchaseViaFacebook(EnumData.CurrencyType.diamond, itemValueInFloat, tempList);

                if (Application.isMobilePlatform)
                {
                    Dictionary<string, string> list = new Dictionary<string, string>();
                    list.Add("af_content_id", transactionId);
                    list.Add("af_content_type", "Diamond Chips");
                    list.Add("af_revenue", itemValueInInt.ToString());
                    list.Add("af_currency", "USD");
                    AppsFlyer.setCurrencyCode("USD");
                    AppsFlyer.trackRichEvent("af_purchase", list);
                }
                transactionId = string.Empty;
                itemValueInDouble = 0;
                itemValueInFloat = 0;
                itemValueInInt = 0;
            }
        }
    }

    public APIResponse SuccessTransactionResponseParser(string jsonText)
    {
        BuyChipAPIResponse realResponse = new BuyChipAPIResponse();
        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        GlobalUtility.DebugLog(jsonText);
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");

        // Everything but status and message comes from the nested detail object. The indexer
        // throws KeyNotFoundException when detail is absent, and diamondTotal is kept as a string.
        Dictionary<string, object> tempJSON = jsonDictionary["detail"] as Dictionary<string, object>;
        realResponse.chipValue = APIUtility.GetString(tempJSON, "diamondTotal");
        realResponse.currencyType = APIUtility.GetInt(tempJSON, "coinType");
        realResponse.finalDiamond = APIUtility.GetLong(tempJSON, "memberDiamond");
        return realResponse;
    }

    private void UpdateFinalChip()
    {
        // Only a diamond purchase writes the new total to index 2; other currencies just play the
        // animation and sound.
        if (transactionCurrencyType == 3)
        {
            StaticData.listStaticCurrency[2].value = finalDiamond;
        }

        HUDSystem.instance.SetGlobalChipAnimation();
        UpdateChipSound();
    }

    private void UpdateChipSound()
    {
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        // Plays the chips-received sound and turns on the HUD glow.
        playSoundClipType(EnumData.SfxType.chipsGet);
        HUDSystem.instance.SetGlowAnimation(true);
    }

    private void TransactionTracker()
    {
    }
    #endregion

    public List<string> GetDebugList()
    {
        return debugList;
    }

    public void SetPurchaseDelay()
    {
        // Started by name, so it can also be stopped by name.
        StartCoroutine("PurchaseDelay");
    }

    IEnumerator PurchaseDelay()
    {
        // Shop lists are rebuilt both when the ten-second delay starts and when it ends, so
        // screens can show the buy-delay state and then clear it; only the current Shop Big or
        // Poker scene is rebuilt.
        isBuyDelay = true;
        if (SceneUtility.currentScene == "Shop Big")
        {
            ShopSystem.instance.CreateListShop();
        }
        if (SceneUtility.currentScene == "Poker")
        {
            PokerIngameShop.instance.CreateListShop();
        }
        yield return new WaitForSeconds(10f);
        isBuyDelay = false;
        if (SceneUtility.currentScene == "Shop Big")
        {
            ShopSystem.instance.CreateListShop();
        }
        if (SceneUtility.currentScene == "Poker")
        {
            PokerIngameShop.instance.CreateListShop();
        }
    }

    public bool GetIsBuyDelay()
    {
        return isBuyDelay;
    }

    #region Notification
    public void SetupPushNotification()
    {
        // Push handlers are subscribed before Init, on mobile only, so the registration result can
        // reach HandleActionCMDRegistrationResult.
        if (Application.isMobilePlatform)
        {
            GoogleCloudMessageService.ActionCMDRegistrationResult += HandleActionCMDRegistrationResult;
            GoogleCloudMessageService.ActionCouldMessageLoaded += OnMessageLoaded;
            GoogleCloudMessageService.ActionGCMPushLaunched += HandleActionGCMPushLaunched;
            GoogleCloudMessageService.ActionGCMPushReceived += HandleActionGCMPushReceived;

            GoogleCloudMessageService.Instance.Init();
        }
    }

    public void RegisterDeviceToGCM()
    {
        GoogleCloudMessageService.instance.RgisterDevice();
    }

    private void OnPushIdLoaded(UM_PushRegistrationResult res)
    {
        // Shows the registration result in a native message box.
        if (res.IsSucceeded)
        {
            new MobileNativeMessage("Succeeded", "Device Id: " + res.deviceId);
        }
        else
        {
            new MobileNativeMessage("Failed", "No device id");
        }
    }

    private void HandleActionCMDRegistrationResult(GP_GCM_RegistrationResult res)
    {
        if (res.IsSucceeded)
        {
            // The registration id is saved locally before it is sent to the server, so it is kept
            // even if the request fails.
            DataUtility.SaveNotificationID(GoogleCloudMessageService.instance.registrationId);

            APIRequest tempRequest = new APIRequest();
            tempRequest.apiName = "axhStoreGcm.php";

            List<SecurityEncryptionData> encryptedSecurity = new List<SecurityEncryptionData>();
            // The encrypted path reads the id from the service instance, while the plain path uses
            // the id carried in the result.
            if (NetworkConfig.IsUsingEncryption)
            {
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
                encryptedSecurity.Add(SecurityEncryptionUtility.Encrypt(GoogleCloudMessageService.instance.registrationId));

                tempRequest.formData.AddField("memberId", encryptedSecurity[0].encrypted);
                tempRequest.formData.AddField("ivMemberId", encryptedSecurity[0].iv);

                tempRequest.formData.AddField("gcmId", encryptedSecurity[1].encrypted);
                tempRequest.formData.AddField("ivGcmId", encryptedSecurity[1].iv);
            }
            else
            {
                tempRequest.formData.AddField("memberId", StaticData.playerId);
                tempRequest.formData.AddField("gcmId", res.RegistrationDeviceId);
            }
            encryptedSecurity.Clear();

            tempRequest.callback = RegisterDeviceCallback;
            tempRequest.parser = RegisterDeviceResponseParser;
            StartCoroutine(CoreAPI.instance.SendRequestToServer(tempRequest));
        }
        else
        {
            SetPopupSingleBtn(string.Empty, "Notifications are currently disabled. Please restart the game to try again.", null);
        }
    }

    public void RegisterDeviceCallback(APIResponse response)
    {
        // Hides the spinner; a failed server call shows the notice that notifications are
        // disabled.
        instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            SetPopupSingleBtn(string.Empty, "Notifications are currently disabled. Please restart the game to try again.", null);
        }
        else
        {
            ContactUsAPIResponse realResponse = (ContactUsAPIResponse)response;
        }
    }

    public APIResponse RegisterDeviceResponseParser(string jsonText)
    {
        Debug.Log("Logout: " + jsonText);
        ContactUsAPIResponse realResponse = new ContactUsAPIResponse();

        Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;
        realResponse.status = APIUtility.GetInt(jsonDictionary, "status");
        realResponse.message = APIUtility.GetString(jsonDictionary, "message");
        return realResponse;
    }

    private void OnMessageLoaded(string lastMessage)
    {
        // Unsubscribes itself first, so only the first message-loaded event shows the dialog.
        GoogleCloudMessageService.ActionCouldMessageLoaded -= OnMessageLoaded;
        AndroidMessage.Create("Message Loaded",  "Last GCM Message: " + GoogleCloudMessageService.instance.lastMessage);
    }

    private void HandleActionGCMPushLaunched(string message, Dictionary<string, object> data)
    {
        Debug.Log("[HandleActionGCMPushLaunched]");
        Debug.Log("Message: " + message);

        // Logs every data entry; an entry with a null value would throw on ToString.
        foreach (KeyValuePair<string, object> DataEntity in data)
        {
            Debug.Log("Data Entity: " + DataEntity.Key + " " + DataEntity.Value.ToString());
        }
    }

    private void HandleActionGCMPushReceived(string message, Dictionary<string, object> data)
    {
        Debug.Log("[HandleActionGCMPushReceived]");
        Debug.Log("Message: " + message);

        // Same logging as the launch handler, for pushes received while the app is running.
        foreach (KeyValuePair<string, object> DataEntity in data)
        {
            Debug.Log("Data Entity: " + DataEntity.Key + " " + DataEntity.Value.ToString());
        }
    }
    #endregion
}
