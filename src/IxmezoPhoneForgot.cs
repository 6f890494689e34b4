using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that asks for a new password of a phone login. With the number filled it stores it in
/// LoginSystem and calls the validate action.
/// </summary>
public class IxmezoPhoneForgot : MonoBehaviour
{
	public InputField phoneNumber;

	public Text forgotTitle;
	public Text forgotSubtitle;
	public Text forgotPlaceholderPhone;

	System.Action closePopup;
	System.Action validatePhoneForgotPass;

	public void Init(System.Action actClosePopup, System.Action actValidatePhoneForgotPass) {
		closePopup = actClosePopup;
		validatePhoneForgotPass = actValidatePhoneForgotPass;

		LanguageManager.instance.SafeTranslateText(forgotTitle, "login_btn_phone_number");
		LanguageManager.instance.SafeTranslateText(forgotSubtitle, "login_forgot_pwd_subtitle");
		LanguageManager.instance.SafeTranslateText(forgotPlaceholderPhone, "login_regis_phone_placeholder");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_Send()
	{
		if (string.IsNullOrEmpty(phoneNumber.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fill_phone_number", "btn_ok");
		} else {
			LoginSystem.instance.mobileNoLogin = phoneNumber.text;
			validatePhoneForgotPass();
		}
	}
}
