/*
 * Localises the phone login and registration labels, the verification popup and the guest warning
 * popup once, in Start. Each Inspector-assigned Text is paired with a fixed key for
 * LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMultilanguage : MonoBehaviour {

	// Connect Login Regist
	public Text connectTitleregister;
	public Text loginRegisPhonePlacholder;
	public Text loginBtnOkPhone;
	public Text loginTitleLogin;

	public Text loginBtnPhoneNumber;
	public Text logintextEula;
	public Text loginPopupVerifBtnOk;
	public Text loginPopupVerifBtnResend;
	public Text loginPopupVerifTitle;
	public Text loginVerifPhone;
	public Text globalTitleWarning;
	public Text PopupGuestWarningContent;
	public Text btnOk;
	public Text loginGuestWarningCancel;

	// End Connect Login Regist


	// Use this for initialization
	void Start ()
	{
		// LanguageManager.instance must already exist when this Start runs, because every call
		// dereferences it.
		LanguageManager.instance.SafeTranslateText(connectTitleregister, "connect_title_register");
		LanguageManager.instance.SafeTranslateText(loginRegisPhonePlacholder, "login_regis_phone_placeholder");
		LanguageManager.instance.SafeTranslateText(loginBtnOkPhone, "login_btn_ok_phone");
		LanguageManager.instance.SafeTranslateText(loginTitleLogin, "login_title_login");

		LanguageManager.instance.SafeTranslateText(loginBtnPhoneNumber, "login_btn_phone_number");
		LanguageManager.instance.SafeTranslateText(logintextEula, "login_text_eula");
		LanguageManager.instance.SafeTranslateText(loginPopupVerifBtnOk, "login_popup_verif_btn_ok");
		LanguageManager.instance.SafeTranslateText(loginPopupVerifBtnResend, "login_popup_verif_btn_resend");
		LanguageManager.instance.SafeTranslateText(loginPopupVerifTitle, "login_popup_verif_title");
		LanguageManager.instance.SafeTranslateText(loginVerifPhone, "login_verif_phone");
		LanguageManager.instance.SafeTranslateText(globalTitleWarning, "global_title_warning");
		// The guest warning content and cancel keys are shared with LobbyMultiLanguage, and btn_ok
		// is shared with PokerMultiLanguage. Editing those translations therefore changes every
		// screen that uses them.
		LanguageManager.instance.SafeTranslateText(PopupGuestWarningContent, "popup_guest_warning_content");
		LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
		LanguageManager.instance.SafeTranslateText(loginGuestWarningCancel, "login_guest_warning_cancel");
	}
}
