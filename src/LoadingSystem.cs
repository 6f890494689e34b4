/*
 * Drives the startup loading screen: it loads a few built-in popup strings for the saved language,
 * requests initial configuration from the server, and hands control on once that configuration
 * passes the maintenance and version checks. Start fills the local string table before it sends
 * the request, because the response callback reads popup text from that table by key.
 * InitialDataResponseParser turns the reply into an InitialDataResponse. InitialDataCallback then
 * retries on error, stops on maintenance or an outdated client, or copies the data into StaticData
 * and passes GoToLobby to LanguageManager.Init. Progress is shown both as a 0–100 counter and as a
 * horizontally scaled bar.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using EnumData;

public class LoadingSystem : MonoBehaviour {

	/// <summary>
	/// Bar scaled along X from 0 to 1 by UpdateProgress; Start sets it to 0 so the bar begins
	/// empty.
	/// </summary>
	public Transform foreground;
	public GameObject popupVersion;
	public Text txtProgress;
	public Text versionDetailText;

	/// <summary>
	/// Passed to GlobalSystem.SetEnvironmentText at startup.
	/// </summary>
	public string versionDetail;
	/// <summary>
	/// Sent to the server as appVersion and compared with the server's versionId. The client
	/// continues only when this value is equal or higher, so 12 against 12 proceeds and 11 against
	/// 12 shows the update popup.
	/// </summary>
	public long versionID;

	/// <summary>
	/// Popup strings keyed by name, filled once by LanguageDataLoading. InitialDataCallback reads
	/// global_title_notice, global_weak_connect, global_maintenance and loading_update_version with
	/// the indexer, so each key must be present before a response arrives.
	/// </summary>
	Dictionary<string, LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData >();
	/// <summary>
	/// Loading percentage, kept within 0..100 by UpdateProgress.
	/// </summary>
	int progress;
	/// <summary>
	/// Counted by InitialAPIDone against totalInitialApi; with the total at 1, the first completion
	/// triggers the emoticon request.
	/// </summary>
	int apiDoneCounter;

	int totalInitialApi = 1;

	bool isFirstTimeInstall;

	Image Imagetemp;

	/// <summary>
	/// Number of resends after failed initial requests; InitialDataCallback compares it with 3.
	/// </summary>
	int retryCount;

	/// <summary>
	/// Hold the dictionary entries looked up for the most recent popup.
	/// </summary>
	LanguageDictionaryData tempTitle;
	LanguageDictionaryData tempContent;

	/// <summary>
	/// Language strings are loaded first because a failed or rejected initial request shows popups
	/// built from them.
	/// </summary>
	void Start () {
		LanguageDataLoading();
		foreground.localScale = new Vector3(0f, 1f, 1f);
		txtProgress.text = string.Empty + progress + "/100";

		GlobalSystem.instance.SetEnvironmentText(versionDetail);

		GetInitialDefaultData();
		GlobalSystem.instance.SetupPushNotification();

		// Records the loaded scene name in SceneUtility for use elsewhere.
		SceneUtility.currentScene = Application.loadedLevelName;

		GlobalSystem.instance.TrackAPI("Application", "Success Open Application", "Open Application", -1);

		// AppsFlyer
		if (Application.isMobilePlatform && Application.platform != RuntimePlatform.IPhonePlayer) {
			AppsFlyer.setImeiData(SystemInfo.deviceUniqueIdentifier);
			
			// Gets the current activity from UnityPlayer and then its content resolver, which
			// Settings.Secure.getString needs in order to read the android_id value passed to
			// AppsFlyer.
			AndroidJavaClass myjc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject currActivity = myjc.GetStatic<AndroidJavaObject> ("currentActivity"); 
			AndroidJavaObject contentResolver = currActivity.Call<AndroidJavaObject> ("getContentResolver"); 

			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			string android_id = secure.CallStatic<string> ("getString", contentResolver, "android_id");
			
			AppsFlyer.setAndroidIdData(android_id);
		}

		// Polls every 0.5 s, starting after 0.1 s, until the Facebook SDK reports it is
		// initialized.
		InvokeRepeating("CheckFacebookAvailability",0.1f, 0.5f);
	}
	
	/// <summary>
	/// Sends the open-application event once: the first poll that finds the SDK initialized tracks
	/// the event and cancels the repeating invoke, so no later tick runs.
	/// </summary>
	void CheckFacebookAvailability() {
		if(Facebook.Unity.FB.IsInitialized) {
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("fb_content_id", "open_app");
			parameters.Add("fb_description", "Application successfully opened");
			parameters.Add("fb_success", "1");

			GlobalSystem.instance.TrackEventsViaFacebook("Open Application", null, parameters);
			CancelInvoke("CheckFacebookAvailability");
		}
	}

	void Update () {
		// Escape offers the exit confirmation only while nothing is loading and the version popup
		// is showing; otherwise the key is ignored.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!GlobalSystem.instance.isLoading && popupVersion.activeSelf){
				GlobalSystem.instance.SetPopupConfirmExitGame();
			}
		}
	}
	
	void CheckVersion(){
		ShowPopupVersion();
	}
	
	/// <summary>
	/// Adds addValue, clamps the result at 100, then updates the label and the bar; once progress
	/// reaches 100, further calls do nothing. Example: at 90, adding 34 gives 124, which is clamped
	/// to 100, so the label reads "100/100" and the bar scale is 1.0. At 34 the scale would be
	/// 0.34.
	/// </summary>
	void UpdateProgress(int addValue){
		if(progress < 100) {
			progress += addValue;
			if(progress > 100) {
				progress = 100;
			}
			txtProgress.text = string.Empty + progress + "/100";

			float newScaleX = progress/100f;
			foreground.localScale = new Vector3(newScaleX, 1f, 1f);
		}
	}
	#region POP UP
	/// <summary>
	/// Opens a different page for Android, for iOS and for any other value of
	/// StaticData.platformType.
	/// </summary>
	public void Btn_UpdateVersion(){
		if (StaticData.platformType == PlatformType.android) {
			Application.OpenURL ("http://www.yahoo.com");
		} else if (StaticData.platformType == PlatformType.ios) {
			Application.OpenURL ("http://www.google.com");
		} else {
			Application.OpenURL ("http://www.youtube.com");
		}
	}
	
	void ShowPopupVersion(){
		popupVersion.SetActive(true);
	}
	
	void ClosePopupVersion(){
		popupVersion.SetActive(false);
	}
	
	/// <summary>
	/// Hides the version popup and starts calling UpdateProgress every 0.05 s after a one-second
	/// delay.
	/// </summary>
	public void PopupYes(){
		ClosePopupVersion();
		InvokeRepeating("UpdateProgress", 1, 0.05f);
	}

	/// <summary>
	/// Button action of the outdated-version popup: it opens the store page and then quits the
	/// application.
	/// </summary>
	public void RedirectToStore(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game&hl=en");
		Application.Quit();
	}

	public void ExitGame(){
		Application.Quit();
	}
	
	#endregion
	/// <summary>
	/// Builds and sends the request for axhInitial.php. InitialDataResponseParser turns the reply
	/// into an InitialDataResponse, and InitialDataCallback handles the result. The callback calls
	/// this method again for each retry.
	/// </summary>
	public void GetInitialDefaultData(){
		APIRequest request = new APIRequest();
		request.apiName = "axhInitial.php";

		List <SecurityEncryptionData>listEncryptedFormData = new List<SecurityEncryptionData>();
		
		// With encryption on, the version string is encrypted and sent as the ciphertext plus its
		// IV in two fields; otherwise the version is sent as a plain int.
		if(NetworkConfig.IsUsingEncryption) {
			listEncryptedFormData.Add(SecurityEncryptionUtility.Encrypt(versionID.ToString()));
			request.formData.AddField ("appVersion", listEncryptedFormData[0].encrypted);
			request.formData.AddField ("ivAppVersion", listEncryptedFormData[0].iv);
		} else {
			request.formData.AddField ("appVersion", (int)versionID);
		}
		
		request.callback = InitialDataCallback;
		request.parser = InitialDataResponseParser;
		
		// The encrypted values were already copied into the form, so clearing the list does not
		// change the request.
		listEncryptedFormData.Clear ();
		
		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}
	
	/// <summary>
	/// Error path, with retryCount counting resends. Failures one to three raise the count to 1, 2
	/// and 3 and resend each time. The fourth failure finds 3 and shows the weak-connection popup,
	/// whose only button exits the game, and no further request is sent.
	/// </summary>
	public void InitialDataCallback(APIResponse response){
		if(response.isError) {
			Debug.Log(response.errorMessage);
			if(retryCount == 3){
				tempTitle = languageData["global_title_notice"];
				tempContent = languageData["global_weak_connect"];

				GlobalSystem.instance.SetPopupSingleBtn(tempTitle.translation, tempContent.translation, ExitGame);
				
			} else{
				retryCount += 1;
				GetInitialDefaultData();
			}
		} else {
			InitialDataResponse initialDataResponse = (InitialDataResponse)response;
			
			// Maintenance stops here with an untitled popup that exits the game; nothing is stored
			// in StaticData.
			if(initialDataResponse.initialData.isMaintenance) {
				tempContent = languageData["global_maintenance"];
				GlobalSystem.instance.SetPopupSingleBtn(string.Empty, tempContent.translation, ExitGame);
				return;
			}

			// Only a client at or above the server version copies the parsed data into StaticData
			// and passes GoToLobby to LanguageManager.Init as its callback.
			if(versionID >= initialDataResponse.initialData.applicationVer) {
				GlobalSystem.instance.versionId = versionID;
				StaticData.initialData = initialDataResponse.initialData;
				StaticData.isShopEnable = initialDataResponse.initialData.isShopEnable;
				StaticData.chipBagValue = initialDataResponse.chipBagValue;
				StaticData.chipBagType = initialDataResponse.chipBagType;
				StaticData.badgeList = initialDataResponse.listBadge;
				StaticData.listTopEmot = initialDataResponse.topEmot;
				StaticData.listTopItem = initialDataResponse.topItem;
				StaticData.listTopGift = initialDataResponse.topItem;
				StaticData.listEmotItem = initialDataResponse.allEmotItem;
				
				LanguageManager.instance.Init(GoToLobby);
			} else {
				// For an outdated client, the notice popup's button runs RedirectToStore.
				tempTitle = languageData["global_title_notice"];
				tempContent = languageData["loading_update_version"];
				GlobalSystem.instance.SetPopupSingleBtn(tempTitle.translation, tempContent.translation, RedirectToStore);
			}
		}
	}
	
	/// <summary>
	/// Logs the raw text and returns an empty APIResponse.
	/// </summary>
	APIResponse BParser(string jsonText){
		Debug.Log(jsonText);
		return new APIResponse ();
	}

	/// <summary>
	/// Goes straight to GoToLobby without reading the response.
	/// </summary>
	void ACallback(APIResponse response){
		GoToLobby();
	}

	/// <summary>
	/// Fills the bar to 100 from any value before loading the Login scene.
	/// </summary>
	public void GoToLobby(){
		UpdateProgress(100);
		Application.LoadLevel("Login");
	}
	
	/// <summary>
	/// Counts finished startup calls and requests emoticon data once the count reaches
	/// totalInitialApi; every later call also passes the check.
	/// </summary>
	void InitialAPIDone(){
		apiDoneCounter += 1;
		if(apiDoneCounter >= totalInitialApi) {
			GetEmoticonData();
		}
	}
	
	/// <summary>
	/// Parses the initial-data JSON into an InitialData object plus fields on the response. Every
	/// key read with json["..."] must be present, because the Dictionary indexer throws on a
	/// missing key. Each of those values must also be a list or an object, because it is cast with
	/// as and then used directly.
	/// </summary>
	public APIResponse InitialDataResponseParser(string jsonText) {
		Debug.Log ("Initial Data " + jsonText);
		
		InitialDataResponse response = new InitialDataResponse ();
		Dictionary <string, object> json = CasinoMiniJSON.Json.Deserialize (jsonText) as Dictionary<string, object>;

		InitialData initialData = new InitialData ();
		initialData.urlPromo = APIUtility.GetString (json, "urlPromo");
		initialData.urlEula = APIUtility.GetString (json, "urlEULA");
		initialData.urlRating = APIUtility.GetString (json, "urlRating");

		initialData.adminId = APIUtility.GetString (json, "adminEmailId");
		
		initialData.isShopEnable = APIUtility.GetBool (
					json, "isShopEnable");
		initialData.isMaintenance = APIUtility.GetBool (
					json, "isMaintenance");
		
		initialData.platformIdVer = APIUtility.GetString (json, "appVer");
		initialData.apiLanguageVer = APIUtility.GetString (json, "apiVer");
		initialData.languageVer = APIUtility.GetInt (json, "langVersion");
		initialData.chipBagRatio = APIUtility.GetFloat (json, "chipBagRatio");
		
		initialData.applicationVer = APIUtility.GetLong (json, "versionId");

		initialData.urlTeaser = APIUtility.GetString(json, "video_url");
		initialData.urlBanner = APIUtility.GetString(json, "image_url");
		initialData.teaserContentType = APIUtility.GetInt(json, "contentType");

		response.chipBagValue = APIUtility.GetLong(json, "pouchValue");
		response.chipBagType = (CurrencyType)APIUtility.GetInt(json, "coinTypePouch");

		// Badge image paths go straight into the shared StaticData.urlBadgeList rather than into
		// the response. This list is therefore filled during parsing even when the callback later
		// stops for maintenance or an outdated version.
		var listFileName = json["title"] as List<object>;
		int titleCount = listFileName.Count;
		for(int i = 0; i < titleCount; i++){
			Dictionary <string, object> data = listFileName[i] as Dictionary <string, object>;
			StaticData.urlBadgeList.Add(APIUtility.GetString(data, "titlePath"));
		}

		// Each result entry becomes a BadgeAchievementData holding an id and a keyword; the
		// callback copies the list to StaticData.badgeList.
		var badgeResult = json["result"] as List<object>;
		int resultCount = badgeResult.Count;
		for(int i = 0; i < resultCount; i++){
			Dictionary <string, object> data = badgeResult[i] as Dictionary<string, object>;
			BadgeAchievementData badgeAchievement = new BadgeAchievementData();
			badgeAchievement.id = APIUtility.GetInt(data, "achievement_id");
			badgeAchievement.keyword = APIUtility.GetString(data, "achievement_keyword");

			response.listBadge.Add(badgeAchievement);
		}

		
		// For each, create some "Data" class (ex: Language Data, Currency Data, etc)
		// in bulk input it into 'initialData'

		var listLanguage = json["langList"] as List<object>;
		int listLanguageCount = listLanguage.Count;
		for(int i = 0; i < listLanguageCount; i++) {
			Dictionary <string, object> dataLanguage = listLanguage[i] as Dictionary<string, object>;
			LanguageData langData = new LanguageData();
			langData.id = APIUtility.GetInt (dataLanguage, "langId");
			langData.name = APIUtility.GetString (dataLanguage, "langName");
			
			initialData.listLanguage.Add(langData);
		}
		
		var listCurrency = json["currencyList"] as List<object>;
		int listCurrencyCount = listCurrency.Count;
		for(int i = 0; i < listCurrencyCount; i++) {
			Dictionary <string, object> dataCurrency = listCurrency[i] as Dictionary<string, object>;
			CurrencyData currencyData = new CurrencyData();
			currencyData.id = APIUtility.GetInt (dataCurrency, "currencyId");
			currencyData.name = APIUtility.GetString (dataCurrency, "currencyName");
			initialData.listCurrency.Add(currencyData);
		}
		
		// Each ratio entry links an origin currency id and a result currency id with a float
		// ratio.
		var listCurrencyRatio = json["currencyRatio"] as List<object>;
		int listCurrencyRatioCount = listCurrencyRatio.Count;
		for(int i = 0; i < listCurrencyRatioCount; i++) {
			Dictionary <string, object> dataRatio = listCurrencyRatio[i] as Dictionary<string, object>;
			RatioData ratioData = new RatioData();
			ratioData.fromCurrencyId = APIUtility.GetInt (dataRatio, "originCurId");
			ratioData.toCurrencyId = APIUtility.GetInt (dataRatio, "resultCurId");
			ratioData.ratio = APIUtility.GetFloat(dataRatio, "ratio");
			initialData.listRatio.Add(ratioData);
		}
		
		var listRankIcon = json["rankIcon"] as List<object>;
		int listRankIconCount = listRankIcon.Count;
		for(int i = 0; i < listRankIconCount; i++){
			Dictionary <string, object> dataRankIcon = listRankIcon[i] as Dictionary<string, object>;
			RankIconData rankIconData = new RankIconData();
			rankIconData.id = APIUtility.GetInt (dataRankIcon, "rank");
			rankIconData.name = APIUtility.GetString (dataRankIcon, "rankIcon");
			initialData.listRankIcon.Add(rankIconData);
		}
		
		var listSKU = json["sku"] as List<object>;
		int listSKUCount = listSKU.Count;
		for(int i = 0; i < listSKUCount; i++) {
			Dictionary <string, object> dataSKU = listSKU[i] as Dictionary<string, object>;
			SKUData skuData = new SKUData();
			skuData.skuID = APIUtility.GetString (dataSKU, "skuId");
			skuData.skuNumber = APIUtility.GetString(dataSKU, "skuNumber");
			skuData.skuName = APIUtility.GetString(dataSKU, "chipName");
			skuData.skuCurrencyID = APIUtility.GetInt (dataSKU, "currencyId");
			skuData.skuValue = APIUtility.GetString(dataSKU, "chipValue");
			skuData.skuChipStackID = APIUtility.GetInt (dataSKU, "chipStack");
			skuData.skuPrice = APIUtility.GetLong(dataSKU, "price");
			initialData.listSKU.Add(skuData);
		}

		// emotList and giftList are objects holding Top and All lists; each list is appended into
		// the response through EmotGiftAPI with an EmotType.
		var emoticons = json["emotList"] as Dictionary <string, object>;

		var giftsObj = json["giftList"] as Dictionary<string, object>;
		
		var listTopEmoticons = emoticons["emotTop"] as List<object>;
		EmotGiftAPI.Instance.AppendEmoticonsData(listTopEmoticons, response.topEmot, EmotType.Emot);
		
		var listAllEmoticons = emoticons["emotAll"] as List<object>;
		EmotGiftAPI.Instance.AppendEmoticonsData(listAllEmoticons, response.allEmotItem, EmotType.Emot);

		var listTopGifts = giftsObj["giftTop"] as List<object>;
		EmotGiftAPI.Instance.AppendEmoticonsData(listTopGifts, response.topItem, EmotType.Gift);

		// All gifts go into allEmotItem with EmotType.Gift, next to the emoticons added with
		// EmotType.Emot, so that one list holds both kinds.
		var listAllGifts = giftsObj["giftAll"] as List<object>;
		EmotGiftAPI.Instance.AppendEmoticonsData(listAllGifts, response.allEmotItem, EmotType.Gift);
		
		response.initialData = initialData;
		
		return response;
	}
	
	/// <summary>
	/// Requests emoticon data through EmotGiftAPI; EmoticonCallback receives only an error flag.
	/// </summary>
	void GetEmoticonData(){
		EmotGiftAPI.Instance.SendRequest(EmoticonCallback);
	}
	
	/// <summary>
	/// An error resends the request with no retry limit; success adds 34 to the progress and loads
	/// the Login scene.
	/// </summary>
	void EmoticonCallback(bool isError) {
		if(isError) {
			GetEmoticonData();
		} else {
			UpdateProgress(34);
			Application.LoadLevel("Login");
		}
	}

	//LOAD DEFAULT LANGUAGE
	void LanguageDataLoading(){
		// PlayerPrefs.GetInt returns 0 when the key is unset, and 0 is treated as English.
		int languageId = PlayerPrefs.GetInt("choosenLanguage");
		
		if(languageId == 0){
			languageId = (int)Language.english;	// SET DEFAULT IS ENGLISH
		}
		
		// Each of the four cases adds the same four keys with its own text, using size 84 for the
		// title and 56 for the messages. An id that matches no case leaves the dictionary empty.
		// Dictionary.Add throws on a duplicate key, so a second call on the same instance would
		// throw.
		switch(languageId){
		//ENGLISH
		case (int)Language.english :
			string key = "global_weak_connect";
			LanguageDictionaryData languageData = new LanguageDictionaryData();
			languageData.translation = "There is a problem connecting to the server. Please make sure your internet connection is alright!";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);

			key = "global_maintenance";
			languageData = new LanguageDictionaryData();
			languageData.translation = "The server is under maintenance, please try again after a while!";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);	

			key = "global_title_notice";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Notice";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 84;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			
			key = "loading_update_version";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Please update to the newest version.";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			break;
			
			//BAHASA
		case (int)Language.bahasa:
			key = "global_weak_connect";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Ada masalah saat terhubung ke server . Pastikan koneksi internet kamu lancar!";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);

			key = "global_maintenance";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Server sedang maintenance , coba beberapa saat lagi!";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);	

			key = "global_title_notice";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Pemberitahuan";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 84;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			
			key = "loading_update_version";
			languageData = new LanguageDictionaryData();
			languageData.translation = "Silahkan Perbarui ke versi terbaru.";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			break;
			
			//MANDARIN
		case (int)Language.chinese_simple:
			key = "global_weak_connect";
			languageData = new LanguageDictionaryData();
			languageData.translation = "连接到服务器有问题。请确保您的网络连接是正常的！";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);

			key = "global_maintenance";
			languageData = new LanguageDictionaryData();
			languageData.translation = "服务器正在维护中，请稍后重试！";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);	

			key = "global_title_notice";
			languageData = new LanguageDictionaryData();
			languageData.translation = "注意";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 84;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			
			key = "loading_update_version";
			languageData = new LanguageDictionaryData();
			languageData.translation = "请升级到最新版本。";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			break;
		// The traditional Chinese case uses the same strings as the simplified case.
		case (int)Language.chinese_trad:
			key = "global_weak_connect";
			languageData = new LanguageDictionaryData();
			languageData.translation = "连接到服务器有问题。请确保您的网络连接是正常的！";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);

			key = "global_maintenance";
			languageData = new LanguageDictionaryData();
			languageData.translation = "服务器正在维护中，请稍后重试！";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);	

			key = "global_title_notice";
			languageData = new LanguageDictionaryData();
			languageData.translation = "注意";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 84;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			
			key = "loading_update_version";
			languageData = new LanguageDictionaryData();
			languageData.translation = "请升级到最新版本。";
			languageData.fontName = FontTextType.cambria;
			languageData.fontSize = 56;
			languageData.fontColor = new UnityEngine.Color(255f, 202f, 67f);
			this.languageData.Add(key,languageData);
			break;
		}
	}
}
