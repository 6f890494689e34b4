using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that logs in with a phone number and password. With both filled it stores them in
/// LoginSystem and calls the validate action; it also opens the change and forgot password forms.
/// </summary>
public class IxmezoLoginPhone : MonoBehaviour
{
	public InputField phoneNumber;
	public InputField phonePassword;

	public Text loginTitle;
	public Text loginPlaceholderPhone;
	public Text loginPlaceholderPwd;
	public Text loginBtnLogin;

	System.Action closePopup;
	System.Action validatePhoneLogin;
	System.Action openChangePassword;
	System.Action openForgotPassword;

	public void Init(System.Action actClosePopup, System.Action actValidatePhoneLogin, System.Action actOpenChangePassword, System.Action actOpenForgotPassword) {
		closePopup = actClosePopup;
		validatePhoneLogin = actValidatePhoneLogin;
		openChangePassword = actOpenChangePassword;
		openForgotPassword = actOpenForgotPassword;

		LanguageManager.instance.SafeTranslateText(loginTitle, "login_btn_phone_number");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderPhone, "login_regis_phone_placeholder");
		LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(loginBtnLogin, "login_title_login");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_ChangePassword()
	{
		openChangePassword();
	}

	public void Btn_ForgotPassword()
	{
		openForgotPassword();
	}

	public void Btn_Login()
	{
		if (string.IsNullOrEmpty(phoneNumber.text) || string.IsNullOrEmpty(phonePassword.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		} else {
			LoginSystem.instance.mobileNoLogin = phoneNumber.text;
			LoginSystem.instance.verifCodeLogin = phonePassword.text;
			validatePhoneLogin();
		}
	}
}
