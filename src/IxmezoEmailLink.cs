/*
 * Runs the email-link form: Init stores two callbacks and translates the labels, and Btn_Link
 * checks the three fields before handing the email and password to LoginSystem and calling the
 * link callback. Btn_Close calls the close callback and then destroys the form. Init must run
 * first, because both buttons invoke the delegates it stores.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class IxmezoEmailLink : MonoBehaviour
{

	public InputField userEmail;

	public InputField linkPassword;
	public InputField linkConfirmPassword;

	public Text loginTitleConnect;
	public Text loginForgotPwdSubtitle;
	public Text loginPlaceholderEmail;
	public Text loginPwdHeader;
	public Text loginPlaceholderPwd;
	public Text loginEmailConfirmPwd;
	public Text loginPlaceholderPwdConfirm;
	public Text loginbtnConnect;

	System.Action closePopup;
	System.Action validateLinkEmail;
	bool checkEmailString;

	public void Init(System.Action actClosePopup, System.Action actValidateLinkEmail) {
		closePopup = actClosePopup;
		validateLinkEmail = actValidateLinkEmail;

		checkEmailString = false;
		LanguageManager.instance.SafeTranslateText(loginTitleConnect, "login_title_connect");
		LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderEmail, "login_placeholder_email");
		LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(loginEmailConfirmPwd, "login_email_confirm_pwd");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderPwdConfirm, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(loginbtnConnect, "login_btn_connect");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_Link()
	{
		checkEmailString = false;
		// All three fields must be non-empty; otherwise only the fill-all-fields popup appears and
		// nothing is stored.
		if (!string.IsNullOrEmpty (userEmail.text) && !string.IsNullOrEmpty (linkPassword.text) && !string.IsNullOrEmpty (linkConfirmPassword.text)) {
			for (int i = 0; i < userEmail.text.Length; i++) {
				if (userEmail.text.Contains ("@")) {
					if (userEmail.text.Contains (".com") || userEmail.text.Contains (".co.id")) {
						checkEmailString = true;
					}
				}
			}
			Debug.Log (" >> API Send-REGISTER IXMEZO - MAKE EMAIL VALIDATION with 'registerEmail.text'.");
			if (checkEmailString == false) {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, "login_btn_regis", "btn_ok");
			}
			else
			{
				// The password and its confirmation must match exactly, case included.
				if(linkPassword.text != linkConfirmPassword.text)
				{
					GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, "connect_pwd_confirm_not_match", "btn_ok");
				}
				else
				{
					Debug.Log ("API Login Email registration @ system.s");

					// These LoginSystem fields are set before validateLinkEmail is invoked, so
					// they already hold the entered values when it runs.
					LoginSystem.instance.mobileNoLogin = userEmail.text;
					LoginSystem.instance.verifCodeLogin = linkPassword.text;
					validateLinkEmail();

				}
			}
		} else {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, "connect_fill_all_fields", "btn_ok");
		}					
	}
}
