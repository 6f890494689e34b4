using System;
using System.Collections.Generic;

using CasinoMiniJSON;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form that changes a phone login's password. With every field filled and the new passwords
/// matching it stores the number and passwords in LoginSystem and posts the change; when the
/// server takes it, it hands itself to the validate action, which closes it.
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

	/// <summary>
	/// Call this before any button is used, because the handlers invoke these actions with no null
	/// check.
	/// </summary>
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
		// Empty fields are checked before the match, so the mismatch popup only shows once every
		// field is filled.
		if (string.IsNullOrEmpty(phoneNumber.text) || string.IsNullOrEmpty(oldPassword.text) || string.IsNullOrEmpty(newPassword.text) || string.IsNullOrEmpty(confirmPassword.text)) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		} else if (newPassword.text != confirmPassword.text) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_pwd_confirm_not_match", "btn_ok");
		} else {
			// The values are kept in LoginSystem, but the request below reads the input fields
			// itself.
			LoginSystem.instance.mobileNoLogin = phoneNumber.text;
			LoginSystem.instance.verifCodeLogin = oldPassword.text;
			LoginSystem.instance.newPassword = newPassword.text;
			SendChangePassword();
		}
	}

	void SendChangePassword()
	{
		// The callback turns this off on every reply, whether it is an error or not.
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "axhChangePassword.php";

		// Each encrypted value is sent with its own iv under a matching iv-prefixed field.
		if (NetworkConfig.IsUsingEncryption) {
			SecurityEncryptionData mobileNo = SecurityEncryptionUtility.Encrypt(phoneNumber.text);
			SecurityEncryptionData oldPass = SecurityEncryptionUtility.Encrypt(oldPassword.text);
			SecurityEncryptionData newPass = SecurityEncryptionUtility.Encrypt(newPassword.text);

			request.formData.AddField("mobileNo", mobileNo.encrypted);
			request.formData.AddField("oldPassword", oldPass.encrypted);
			request.formData.AddField("newPassword", newPass.encrypted);

			request.formData.AddField("ivMobileNo", mobileNo.iv);
			request.formData.AddField("ivOldPassword", oldPass.iv);
			request.formData.AddField("ivNewPassword", newPass.iv);
		} else {
			request.formData.AddField("mobileNo", phoneNumber.text);
			request.formData.AddField("oldPassword", oldPassword.text);
			request.formData.AddField("newPassword", newPassword.text);
		}

		request.callback = ChangePasswordCallback;
		request.parser = ChangePasswordResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void ChangePasswordCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
			return;
		}

		// The cast holds because the parser set above always builds this type.
		ChangePasswordAPIResponse res = (ChangePasswordAPIResponse)response;
		// Only status 1 counts as success; any other status shows the server's message and leaves
		// the form open.
		if (res.status == 1) {
			// The form does not destroy itself here; the action receives it and closes it.
			validatePhoneChangePass(gameObject);
		} else {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, res.message, "btn_ok");
		}
	}

	APIResponse ChangePasswordResponseParser(string jsonText)
	{
		ChangePasswordAPIResponse res = new ChangePasswordAPIResponse();

		// data is null when the text is not a JSON object.
		Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;

		res.status = APIUtility.GetInt(data, "status");
		res.message = APIUtility.GetString(data, "message");

		return res;
	}
}
