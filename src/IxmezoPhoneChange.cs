using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that changes a phone login's password. With every field filled and the new passwords
/// matching it stores the number and passwords in LoginSystem and hands itself to the validate
/// action, which closes it.
/// </summary>
public class IxmezoPhoneChange : MonoBehaviour
{
	public InputField phoneNumber;
	public InputField oldPassword;
	public InputField newPassword;
	public InputField confirmPassword;

	public Text changeTitle;
	public Text changePlaceholderPhone;
	public Text changePlaceholderPwd;
	public Text changeConfirmPwd;

	System.Action closePopup;
	System.Action<GameObject> validatePhoneChangePass;

	public void Init(System.Action actClosePopup, System.Action<GameObject> actValidatePhoneChangePass) {
		closePopup = actClosePopup;
		validatePhoneChangePass = actValidatePhoneChangePass;

		LanguageManager.instance.SafeTranslateText(changeTitle, "login_btn_phone_number");
		LanguageManager.instance.SafeTranslateText(changePlaceholderPhone, "login_regis_phone_placeholder");
		LanguageManager.instance.SafeTranslateText(changePlaceholderPwd, "login_placeholder_pwd");
		LanguageManager.instance.SafeTranslateText(changeConfirmPwd, "login_email_confirm_pwd");
	}

	public void Btn_Close()
	{
		closePopup();
		Destroy(gameObject);
	}

	public void Btn_Change()
	{
		if (string.IsNullOrEmpty(phoneNumber.text) || string.IsNullOrEmpty(oldPassword.text) || string.IsNullOrEmpty(newPassword.text) || string.IsNullOrEmpty(confirmPassword.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		} else if (newPassword.text != confirmPassword.text) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_pwd_confirm_not_match", "btn_ok");
		} else {
			LoginSystem.instance.mobileNoLogin = phoneNumber.text;
			LoginSystem.instance.verifCodeLogin = oldPassword.text;
			LoginSystem.instance.newPassword = newPassword.text;
			validatePhoneChangePass(gameObject);
		}
	}
}
