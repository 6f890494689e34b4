using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that registers an email login. It checks that all fields are filled, the email's shape and
/// that the passwords match. It then stores the values in LoginSystem and calls the register
/// action. Its login button switches to the login form.
/// </summary>
public class IxmezoRegister : MonoBehaviour
{
	public InputField registerEmail;
	public InputField registerPassword;
	public InputField registerConfirmPassword;

	public Text registerTitle;
	public Text registerPlaceholderEmail;
	public Text registerPwdHeader;
	public Text registerPlaceholderPwd;
	public Text registerConfirmPwd;
	public Text registerPlaceholderPwdConfirm;
	public Text registerBtnLogin;

	System.Action closePopup;
	System.Action openPopupLogin;
	System.Action registerEmailAction;

	public void Init(System.Action actClosePopup, System.Action actOpenPopupLogin, System.Action actRegisterEmail) {
		closePopup = actClosePopup;
		openPopupLogin = actOpenPopupLogin;
		registerEmailAction = actRegisterEmail;

		LanguageManager.instance.SafeTranslateText(registerTitle, "connect_title_register");
		LanguageManager.instance.SafeTranslateText(registerPlaceholderEmail, "login_placeholder_email");
		LanguageManager.instance.SafeTranslateText(registerPwdHeader, "login_pwd_header");
		LanguageManager.instance.SafeTranslateText(registerPlaceholderPwd, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(registerConfirmPwd, "login_email_confirm_pwd");
		LanguageManager.instance.SafeTranslateText(registerPlaceholderPwdConfirm, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(registerBtnLogin, "login_title_login");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_Login()
	{
		// The login form is opened before this one is removed.
		openPopupLogin();
		Destroy(gameObject);
	}

	public void Btn_Register()
	{
		// The checks run in order: empty fields, then email shape, then matching passwords. Only
		// the first failure is shown.
		if (string.IsNullOrEmpty(registerEmail.text) || string.IsNullOrEmpty(registerPassword.text) || string.IsNullOrEmpty(registerConfirmPassword.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		} else if (!registerEmail.text.Contains("@") || !(registerEmail.text.Contains(".com") || registerEmail.text.Contains(".co.id"))) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_btn_regis", "btn_ok");
		} else if (registerPassword.text != registerConfirmPassword.text) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_pwd_confirm_not_match", "btn_ok");
		} else {
			// The email goes into mobileNoLogin and the password into verifCodeLogin, since the
			// register action takes no arguments.
			LoginSystem.instance.mobileNoLogin = registerEmail.text;
			LoginSystem.instance.verifCodeLogin = registerPassword.text;
			registerEmailAction();
		}
	}
}
