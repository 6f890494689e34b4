using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that logs in with an email and password. With both filled it stores them in LoginSystem
/// and calls the login action.
/// </summary>
public class IxmezoLogin : MonoBehaviour
{
	public InputField loginEmail;
	public InputField loginPassword;

	public Text loginTitle;
	public Text loginPlaceholderEmail;
	public Text loginPwdHeader;
	public Text loginPlaceholderPwd;
	public Text loginBtnLogin;

	System.Action closePopup;
	System.Action loginEmailAction;

	/// <summary>
	/// Call this before the buttons are used, because both handlers invoke the stored actions with
	/// no null check.
	/// </summary>
	public void Init(System.Action actClosePopup, System.Action actLoginEmail, System.Action actForgotPassword) {
		closePopup = actClosePopup;
		loginEmailAction = actLoginEmail;

		LanguageManager.instance.SafeTranslateText(loginTitle, "login_title_login");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderEmail, "login_placeholder_email");
		LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
		// The login button reuses the title's key, so both show the same text.
		LanguageManager.instance.SafeTranslateText(loginBtnLogin, "login_title_login");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_Login()
	{
		if (string.IsNullOrEmpty(loginEmail.text) || string.IsNullOrEmpty(loginPassword.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		} else {
			// The values are stored here before the login action runs, since that action takes no
			// arguments.
			LoginSystem.instance.mobileNoLogin = loginEmail.text;
			LoginSystem.instance.verifCodeLogin = loginPassword.text;
			loginEmailAction();
		}
	}
}
