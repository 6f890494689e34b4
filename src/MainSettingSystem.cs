using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;

/// <summary>
/// Filled by RedeemCodeResponseParser and cast back in RedeemCodeCallback. chips replaces
/// StaticData.listStaticCurrency, and chips_win with coin_type become the arguments of the success
/// message.
/// </summary>
internal class RedeemCodeAPIResponse : APIResponse
{
	public int status;
	public string message;
	public int chips_win;
	public string coin_type;
	public List<CurrencyData> chips = new List<CurrencyData>();
}

public class MainSettingSystem : MonoBehaviour
{
	/// <summary>
	/// Assigned from GlobalSystem.instance in Start, so it is null until Start has run.
	/// </summary>
	public GlobalSystem GS;

	//Popup
	public Transform parentPopup;
	public GameObject popUp;
	public GameObject popUpFAQ;
	public GameObject popUpLanguage;
	public GameObject popUpContactUs;
	public GameObject popUpLogIn;
	public GameObject popUpRedeem;
	public GameObject popUpRedeemFail;
	public GameObject popUpRedeemSuccess;
	private GameObject popupLogin;
	private GameObject popupRegister;

	public GameObject buttonLogIn;
	public GameObject buttonLogOut;

	//Toggle
	public Toggle toggleMusic;
	public Toggle toggleSound;
	public Toggle toggleVibration;
	public Toggle toggleEffect;
	public Toggle toggleNotif;

	//Field
	public Text fieldFAQ;
	public InputField fieldRedeem;
	public InputField fieldSubject;
	public InputField fieldMessage;

	//REDEEM
	public Text txtRedeemFail;
	public Text txtRedeemReward;
	public Image imageRedeemReward;

	public MediaPlayerCtrl scrMedia;
	public Button btnSkip;
	public GameObject panelTeaser;
	public GameObject loadingTeaser;

	public GameObject dummyTestLang;
	public Text dummyTestLangText;
	private string lastContactSubject;
	private bool m_bFinish;

	//test
	public GameObject panelBanner;
	public Image imageBanner;
	public GameObject loadingBanner;

	/// <summary>
	/// GS is set first because the toggle and back handlers use it. SetToggleStatus loads the saved
	/// settings before copying them into the toggles.
	/// </summary>
	void Start()
	{
		GS = GlobalSystem.instance;
		LoadUrl();
		SetToggleStatus();
		SetPopUpDefaultCondition();
		SetButtonLog();
	}

	// dummy for language testing
	public void DummyLanguageText()
	{
		dummyTestLang.SetActive(true);
		LanguageManager.instance.TranslateText(dummyTestLangText, "lobby_play");
	}


	void Update()
	{
		// for android
		if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
		{
			// Escape with any popup open hides every panel and global popup; otherwise it plays
			// the tap sound and goes back a scene.
			if (StaticData.popupState == EnumData.PopupState.on)
			{
				SetPopUpDefaultCondition();
				GlobalSystem.instance.CloseAllPopup();
				StaticData.popupState = EnumData.PopupState.off;
			}
			else {
				Btn_Back();
			}
		}
	}

	private void SetButtonLog()
	{
		// Log In shows only when no facebook, google, mobile or mail identity is stored. Any one
		// of them being non-empty shows Log Out instead.
		if (string.IsNullOrEmpty(StaticData.facebookId)
			&& string.IsNullOrEmpty(StaticData.googleId)
			&& string.IsNullOrEmpty(StaticData.playerMobile)
			&& string.IsNullOrEmpty(StaticData.userMail))
		{
			buttonLogIn.SetActive(true);
			buttonLogOut.SetActive(false);
		}
		else {
			buttonLogIn.SetActive(false);
			buttonLogOut.SetActive(true);
		}
	}

	/// <summary>
	/// Hides every panel, including the teaser and the banner, and marks popupState off. Openers
	/// call this first so only one panel is visible at a time.
	/// </summary>
	private void SetPopUpDefaultCondition()
	{
		popUp.SetActive(false);
		popUpFAQ.SetActive(false);
		popUpLanguage.SetActive(false);
		popUpContactUs.SetActive(false);
		popUpLogIn.SetActive(false);
		popUpRedeem.SetActive(false);
		popUpRedeemFail.SetActive(false);
		popUpRedeemSuccess.SetActive(false);
		panelTeaser.SetActive(false);
		panelBanner.SetActive(false);
		StaticData.popupState = EnumData.PopupState.off;
	}

	public void SetConfirmExitGame()
	{
		SetPopUpDefaultCondition();
		GlobalSystem.instance.SetPopupConfirmExitGame();
	}

	public void SetConfirmLogout()
	{
		SetPopUpDefaultCondition();
		// Hides this screen's panels before GlobalSystem shows its own confirmation. Only the Yes
		// handler is given; the second action is null.
		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "setting_ask_logout", ConfirmLogoutYes, null, "poker_btn_yes", "poker_confirm_btn_no", new string[0]);
	}

	private void ConfirmLogoutYes()
	{
		GlobalSystem.instance.Logout();
	}

	public void SetConfirmTutorial()
	{
		SetPopUpDefaultCondition();
		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "setting_ask_view_tuto", ConfirmTutorialYes, null, "poker_btn_yes", "poker_confirm_btn_no", new string[0]);
	}

	private void ConfirmTutorialYes()
	{
		// The tutorial flag is saved before the scene changes, so it is stored before this screen
		// unloads.
		SetPopUpDefaultCondition();
		DataUtility.SaveTutorialPopup(true);
		SceneUtility.ChangeScene("Poker Tutorial");
	}

	private void OpenPopFAQ()
	{
		SetPopUpDefaultCondition();
		Debug.Log("SEND API - GET TEXT FAQ FROM SERVER");
		popUp.SetActive(true);
		popUpFAQ.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	private void OpenPopContactUs()
	{
		SetPopUpDefaultCondition();
		fieldSubject.text = string.Empty;
		fieldMessage.text = string.Empty;
		popUp.SetActive(true);
		popUpContactUs.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	private void OpenPopRedeem()
	{
		SetPopUpDefaultCondition();
		fieldRedeem.text = string.Empty;
		popUp.SetActive(true);
		popUpRedeem.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	private void Btn_Back()
	{
		GS.playSoundTap();
		SceneUtility.BackToPreviousScene();
	}

	#region SETTING BUTTON
	public void Btn_Profile()
	{
		SceneUtility.ChangeScene("Profile Player");
	}

	public void Btn_Tutorial()
	{
		SetConfirmTutorial();
	}

	public void Btn_LogOut()
	{
		SetConfirmLogout();
	}

	public void Btn_ExitGame()
	{
		SetConfirmExitGame();
	}

	public void Btn_OpenRedeem()
	{
		OpenPopRedeem();
	}

	public void Btn_ContactUsOpen()
	{
		OpenPopContactUs();
	}

	public void Btn_OpenFAQ()
	{
		OpenPopFAQ();
	}

	public void Btn_Language()
	{
		SetPopUpDefaultCondition();
		popUp.SetActive(true);
		popUpLanguage.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	public void Btn_LoginWith()
	{

		SceneUtility.ChangeScene("Connect");
	}

	public void Btn_CloseFAQ()
	{
		SetPopUpDefaultCondition();
	}

	public void Btn_LanguageIndonesia()
	{
		SetPopUpDefaultCondition();
		Debug.Log("SEND API - LANGUAGE : INDONESIA ");
		// Each language button closes the popups and passes the enum value as an int to
		// LanguageManager.
		LanguageManager.instance.ChangeLanguage((int)EnumData.Language.bahasa);
	}

	public void Btn_LanguageEnglish()
	{
		SetPopUpDefaultCondition();
		Debug.Log("SEND API - LANGUAGE : ENGLISH ");
		LanguageManager.instance.ChangeLanguage((int)EnumData.Language.english);
	}

	public void Btn_LanguageChineseTrad()
	{
		SetPopUpDefaultCondition();
		Debug.Log("SEND API - LANGUAGE : CHI TRAD ");
		LanguageManager.instance.ChangeLanguage((int)EnumData.Language.chinese_trad);
	}

	public void Btn_LanguageChineseSimple()
	{
		SetPopUpDefaultCondition();
		Debug.Log("SEND API - LANGUAGE : CHI SIMPL ");
		LanguageManager.instance.ChangeLanguage((int)EnumData.Language.chinese_simple);
	}

	/// <summary>
	/// With a code entered, sends it with the session and player ids and hides the panels while
	/// waiting. With an empty field, shows the fail panel instead. popupState ends on in both
	/// branches, so after a send the next Escape takes the popup-closing path rather than leaving
	/// the scene.
	/// </summary>
	public void Btn_RedeemSend()
	{
		if (!string.IsNullOrEmpty(fieldRedeem.text))
		{
			GlobalSystem.instance.ShowLoadingRotation(true);

			APIRequest request = new APIRequest();
			request.apiName = "axhGiftCode.php";

			List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
			// Encrypted entries 0, 1 and 2 pair with session_id, member_id and serial_code and
			// their iv fields, so their order must match.
			if (NetworkConfig.IsUsingEncryption)
			{
				encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession.ToString()));
				encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
				encryptions.Add(SecurityEncryptionUtility.Encrypt(fieldRedeem.text.ToString()));

				request.formData.AddField("session_id", encryptions[0].encrypted);
				request.formData.AddField("member_id", encryptions[1].encrypted);
				request.formData.AddField("serial_code", encryptions[2].encrypted);
				request.formData.AddField("ivSession_id", encryptions[0].iv);
				request.formData.AddField("ivMember_id", encryptions[1].iv);
				request.formData.AddField("ivSerial_code", encryptions[2].iv);
			}
			else
			{
				request.formData.AddField("session_id", StaticData.apiSession);
				request.formData.AddField("member_id", StaticData.playerId);
				request.formData.AddField("serial_code", fieldRedeem.text);
			}

			request.callback = RedeemCodeCallback;
			request.parser = RedeemCodeResponseParser;
			encryptions.Clear();

			StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
			SetPopUpDefaultCondition();
		}
		else {
			SetPopUpDefaultCondition();
			popUp.SetActive(true);
			popUpRedeemFail.SetActive(true);
		}
		StaticData.popupState = EnumData.PopupState.on;
	}

	public void Btn_RedeemPaste()
	{
		GlobalSystem.instance.playSoundTap();
		Debug.Log("PASTE REDEEM CODE... " + fieldRedeem.text + " copy " + lastContactSubject);

		// The field changes only when the clipboard holds text. The clipboard is read twice, once
		// to test and once to copy.
		if (!string.IsNullOrEmpty(UniPasteBoard.GetClipBoardString()))
		{
			fieldRedeem.text = UniPasteBoard.GetClipBoardString();
		}
	}

	public void Btn_RedeemPopClose()
	{
		SetPopUpDefaultCondition();
	}

	public void Btn_RedeemSuccessClose()
	{
		SetPopUpDefaultCondition();
	}

	/// <summary>
	/// Closing the fail panel returns to the redeem entry panel instead of leaving the popup.
	/// </summary>
	public void Btn_RedeemFailClose()
	{
		SetPopUpDefaultCondition();
		popUp.SetActive(true);
		popUpRedeem.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}

	public void Btn_ContactUsSend()
	{
		// Both subject and message are required. If either is empty nothing is sent and the popup
		// stays open.
		if (!string.IsNullOrEmpty(fieldSubject.text) && !string.IsNullOrEmpty(fieldMessage.text)) {
			lastContactSubject = fieldSubject.text;
			GlobalSystem.instance.ShowLoadingRotation(true);

			APIRequest request = new APIRequest();
			request.apiName = "axhContactUs.php";

			List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
			if (NetworkConfig.IsUsingEncryption)
			{
				// The two encrypted entries pair with mailTitle and mailBody and their iv fields
				// in this order.
				encryptions.Add(SecurityEncryptionUtility.Encrypt(fieldSubject.text.ToString()));
				encryptions.Add(SecurityEncryptionUtility.Encrypt(fieldMessage.text.ToString()));

				request.formData.AddField("mailTitle", encryptions[0].encrypted);
				request.formData.AddField("mailBody", encryptions[1].encrypted);
				request.formData.AddField("ivMailTitle", encryptions[0].iv);
				request.formData.AddField("ivMailBody", encryptions[1].iv);
			}
			else
			{
				request.formData.AddField("mailTitle", fieldSubject.text);
				request.formData.AddField("mailBody", fieldMessage.text);
			}

			request.callback = ContactUsCallback;
			request.parser = ContactUsResponseParser;
			encryptions.Clear();

			StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
			SetPopUpDefaultCondition();
		}
	}

	public void Btn_ContactUsClose()
	{
		SetPopUpDefaultCondition();
	}

	#endregion SETTING BUTTON

	#region TOGGLE 

	private void SetToggleStatus()
	{
		// Must run first so StaticData.localSettingData holds the saved values. Assigning isOn
		// fires the toggle's onValueChanged event when the value changes, so any handler wired to
		// it runs here too.
		GlobalSystem.instance.LoadLocalSettingData();

		toggleMusic.isOn = StaticData.localSettingData.isMusicON;
		toggleSound.isOn = StaticData.localSettingData.isSoundON;
		toggleVibration.isOn = StaticData.localSettingData.isVibrationON;
		toggleEffect.isOn = StaticData.localSettingData.isEffectON;
		toggleNotif.isOn = StaticData.localSettingData.isPushNotifON;
	}

	public void togMusic()
	{
		// Each toggle handler reads the toggle's own isOn instead of taking an argument, then
		// passes it to the sound utility or saves it.
		GS.soundUtilityScript.turnBGM(toggleMusic.isOn);
	}

	public void togSound()
	{
		GS.soundUtilityScript.turnSFX(toggleSound.isOn);
	}

	public void togVibration()
	{
		GlobalUtility.SaveSettingVibration(toggleVibration.isOn);
		Debug.Log("Vib " + toggleVibration.isOn);
	}

	public void togEffect()
	{
		GlobalUtility.SaveSettingEffect(toggleEffect.isOn);
		Debug.Log("Effect " + toggleEffect.isOn);
	}

	public void togNotif()
	{
		GlobalUtility.SaveSettingNotification(toggleNotif.isOn);
		Debug.Log("Notif " + toggleNotif.isOn);
	}

	#endregion TOGGLE

	#region CALLBACK
	public void ContactUsCallback(APIResponse response)
	{
		// The loading rotation is hidden before the error check so it also goes away on failure.
		// On error the reply is only logged. On success a fixed message key is shown, and the
		// server's message is not.
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			return;
		}

		ContactUsAPIResponse res = (ContactUsAPIResponse)response;
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "setting_contactus_send_mail", "btn_ok", null, new string[0]);
	}


	public APIResponse ContactUsResponseParser(string jsonText)
	{
		ContactUsAPIResponse response = new ContactUsAPIResponse();

		// Reads only status and message, which is all ContactUsCallback needs.
		Dictionary<string, object> dicRESS = Json.Deserialize(jsonText) as Dictionary<string, object>;
		response.status = APIUtility.GetInt(dicRESS, "status");
		response.message = APIUtility.GetString(dicRESS, "message");

		return response;
	}
	#endregion CALLBACK

	#region REDEEM
	public void RedeemCodeCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError)
		{
			// On error, the server's error message is passed in the message slot of the popup.
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", response.errorMessage, "btn_ok", null, new string[0]);
			return;
		}

		RedeemCodeAPIResponse res = (RedeemCodeAPIResponse)response;

		// Replaces the whole currency list with the server's, then refreshes the HUD from it. The
		// success popup gets the server message with chips_win and coin_type as its two arguments;
		// a win of 500 is passed as "500" and the coin type.
		StaticData.listStaticCurrency = res.chips;

		HUDSystem.instance.SetChips();

		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", res.message, string.Empty, null, new string[]{ res.chips_win.ToString(), res.coin_type });
	}

	/// <summary>
	/// Expects status, message, chips_win, coin_type and a "chip" array. A missing "chip" key
	/// throws KeyNotFoundException when indexed.
	/// </summary>
	public APIResponse RedeemCodeResponseParser(string jsonText)
	{
		Debug.Log(jsonText);

		RedeemCodeAPIResponse response = new RedeemCodeAPIResponse();

		Dictionary<string, object> dicRESS = Json.Deserialize(jsonText) as Dictionary<string, object>;
		response.status = APIUtility.GetInt(dicRESS, "status");
		response.message = APIUtility.GetString(dicRESS, "message");
		response.chips_win = APIUtility.GetInt(dicRESS, "chips_win");
		response.coin_type = APIUtility.GetString(dicRESS, "coin_type");

		List<object> listDIC = dicRESS["chip"] as List<object>;
		//container aja, nanti di upin ke static setelah dapet
		response.chips = GlobalUtility.ParseCurrencyData(listDIC);
		return response;
	}

	#endregion REDEEM

	private void LoadUrl()
	{
		// teaserContentType 0 preloads a video and 1 downloads a banner image. Any other value
		// loads nothing, and ShowTeaser then shows nothing either.
		if (StaticData.initialData.teaserContentType == 0)
		{
			LoadVideo();
		}
		else if (StaticData.initialData.teaserContentType == 1) {
			loadingBanner.SetActive(true);
			StartCoroutine(LoadImageContent());
		}
	}

	/// <summary>
	/// Waits for the download to finish, then builds a sprite that covers the whole texture with a
	/// centred pivot. The loading indicator is hidden only after the sprite is set.
	/// </summary>
	IEnumerator LoadImageContent()
	{
		Debug.Log(StaticData.initialData.urlBanner);
		WWW www = new WWW(StaticData.initialData.urlBanner);
		yield return www;
		Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		imageBanner.sprite = sp;
		loadingBanner.SetActive(false);
	}

	/// <summary>
	/// Handlers are attached before Load so OnReady can hide the loading indicator. This runs only
	/// from LoadUrl in Start, so they are attached once.
	/// </summary>
	void LoadVideo()
	{
		loadingTeaser.SetActive(true);
		scrMedia.OnEnd += OnEnd;
		scrMedia.OnReady += OnReady;
		m_bFinish = false;

		string url = StaticData.initialData.urlTeaser;

		scrMedia.Load(url);
	}

	public void ShowTeaser()
	{
		if (StaticData.initialData.teaserContentType == 0)
		{
			ShowVideoTeaser();
		}
		else if (StaticData.initialData.teaserContentType == 1) {
			ShowImageTeaser();
		}
	}

	public void ShowImageTeaser()
	{
		StaticData.popupState = EnumData.PopupState.on;
		popUp.SetActive(true);
		panelBanner.SetActive(true);
	}

	/// <summary>
	/// Plays the video that LoadVideo already loaded and shows it over the backdrop.
	/// </summary>
	public void ShowVideoTeaser()
	{
		StaticData.popupState = EnumData.PopupState.on;
		m_bFinish = false;
		popUp.SetActive(true);
		panelTeaser.SetActive(true);
		scrMedia.Play();
	}

	/// <summary>
	/// When playback ends, the teaser panel and backdrop are hidden and popupState is turned off.
	/// </summary>
	void OnEnd()
	{
		m_bFinish = true;
		SetPopUpDefaultCondition();
	}

	void OnReady()
	{
		loadingTeaser.SetActive(false);
	}

	/// <summary>
	/// Stops playback before hiding the panels so the video does not keep running behind the closed
	/// panel.
	/// </summary>
	public void skipVideo()
	{
		scrMedia.Stop();
		m_bFinish = true;
		SetPopUpDefaultCondition();
	}

	public void CloseBanner()
	{
		SetPopUpDefaultCondition();
	}
}
