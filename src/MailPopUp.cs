/*
 * Drives the mail popup: reading a mail, writing one, deleting all mail and claiming a mail's
 * reward. Opening a mail stores it in mailData, which the close, delete and claim buttons later
 * use. Sending and claiming post a form to the server through CoreAPI, and each request's parser
 * builds the response type its callback casts to. Confirmed claims write the new currency total
 * into StaticData, play the HUD effects and reload the mail list through MailSystem.
 */
using UnityEngine;
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine.UI;

/// <summary>
/// Parsed reply of the send-mail request: a status code and a server message.
/// </summary>
internal class SendMailAPIResponse : APIResponse {
	public int status;
	public string message;
}

public class MailPopUp : MonoBehaviour {
	public GameObject overlay;
	public GameObject openMail;
	public GameObject writeMail;
	public Text txtMailSender;
	public Text txtMailContent;
	public InputField inputFieldMailTitle;
	public InputField inputFieldMailContent;
	public Button claimButton;
	MailData mailData;
	System.Action delegateAct;
	ClaimRewardAPIResponse claimData;

	void UpdateOverlay(bool isActive, bool isButtonON = false) {
		overlay.SetActive(isActive);
		// The overlay's Button is disabled unless isButtonON is true; every call in this class
		// uses the default false.
		overlay.GetComponent<Button>().enabled = isButtonON;
	}

	public void ShowOpenMail(MailData data) {
		mailData = data;
		// With no sender, the mail title is shown in the sender line instead.
		if (string.IsNullOrEmpty(mailData.mailSender)) {
			txtMailSender.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailTitle);
		}
		else {
			txtMailSender.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailSender);
		}

		txtMailContent.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailContent);
		// Only the local object is marked read here.
		mailData.isAlreadyRead = true;

		// The claim button shows for any reward type except noReward, and only while the mail is
		// unclaimed; referralReward follows the same rule as the default.
		switch (data.rewardType) {
			case EnumData.MailRewardType.noReward:
				claimButton.gameObject.SetActive(false);
				break;
			
			case EnumData.MailRewardType.referralReward:
				if (!data.isClaimed) {
					claimButton.gameObject.SetActive(true);
				}
				else {
					claimButton.gameObject.SetActive(false);
				}
				break;

			default:
				if (!data.isClaimed) {
					claimButton.gameObject.SetActive(true);
				}
				else {
					claimButton.gameObject.SetActive(false);
				}
				break;
		}

		openMail.SetActive(true);
		UpdateOverlay(true);
	}
	public void HideOpenMail() {
		openMail.SetActive(false);
		UpdateOverlay(false);
	}

	public void ShowWriteMail() {
		writeMail.SetActive(true);
		UpdateOverlay(true);
	}
	public void HideWriteMail() {
		writeMail.SetActive(false);
		UpdateOverlay(false);

		// Both inputs are cleared on hide, so the next write view opens empty.
		inputFieldMailTitle.text = string.Empty;
		inputFieldMailContent.text = string.Empty;
	}

	public void ShowDeleteAllMail(System.Action act) {
		// The action is kept until the user confirms; choosing no passes null and nothing runs.
		delegateAct = act;

		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "mail_delete_all_mail", BtnDeleteAllMailYes, null, "poker_btn_yes", "poker_confirm_btn_no");
	}
	private void BtnDeleteAllMailYes() {
		delegateAct();
	}

	public void BtnOpenMailClose() {
		HideOpenMail();
		// The read flag set in ShowOpenMail reaches MailSystem only here, on close; deleting does
		// not call it.
		MailSystem.instance.UpdateReadMail(mailData);
	}
	public void BtnOpenMailDelete() {
		MailSystem.instance.DeleteMail(mailData);
		HideOpenMail();
	}
	public void BtnWriteMailClose() {
		HideWriteMail();
	}
	public void BtnWriteMailSend() {
		// Both fields must hold more than whitespace, but the untrimmed text is what gets sent.
		if (!string.IsNullOrEmpty(inputFieldMailTitle.text.Trim()) && !string.IsNullOrEmpty(inputFieldMailContent.text.Trim())) {
			SendMail();
		}
		else {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
		}
	}
	public void BtnClaimReward() {
		ClaimReward();
	}



	void SendMail() {
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest api = new APIRequest();
		api.apiName = "axhSendMail.php";

		if (NetworkConfig.IsUsingEncryption) {
			// Each value is encrypted on its own; list positions 0, 1 and 2 are player id, body
			// and title, and each field gets a matching iv field.
			List<SecurityEncryptionData> encryptionData = new List<SecurityEncryptionData>();
			encryptionData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryptionData.Add(SecurityEncryptionUtility.Encrypt(inputFieldMailContent.text));
			encryptionData.Add(SecurityEncryptionUtility.Encrypt(inputFieldMailTitle.text));

			api.formData.AddField("playerId", encryptionData[0].encrypted);
			api.formData.AddField("mailBody", encryptionData[1].encrypted);
			// The title input is sent under the 'recipient' key.
			api.formData.AddField("recipient", encryptionData[2].encrypted);
			api.formData.AddField("ivPlayerId", encryptionData[0].iv);
			api.formData.AddField("ivMailBody", encryptionData[1].iv);
			api.formData.AddField("ivRecipient", encryptionData[2].iv);

			encryptionData.Clear();
		}
		else {
			api.formData.AddField("playerId", StaticData.playerId);
			api.formData.AddField("mailBody", inputFieldMailContent.text);
			api.formData.AddField("recipient", inputFieldMailTitle.text);
		}

		api.callback = SendMailCallback;
		api.parser = SendMailResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(api));
	}
	public void SendMailCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
		}
		else {
			SendMailAPIResponse apiResponse = (SendMailAPIResponse)response;

			// For status 9 the callback returns with no popup, and the write view stays open.
			if (apiResponse.status == 9) {
				return;
			}

			// Any other status shows the server's message; dismissing it closes the write view and
			// reloads the mail list.
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, apiResponse.message, string.Empty, SendMailSuccessHideAndRefresh);
		}
	}
	public APIResponse SendMailResponseParser(string jsonText) {
		SendMailAPIResponse apiResponse = new SendMailAPIResponse();

		Dictionary<string, object> responseObj = Json.Deserialize(jsonText) as Dictionary<string, object>;
		apiResponse.status = APIUtility.GetInt(responseObj, "status");
		apiResponse.message = APIUtility.GetString(responseObj, "message");

		return apiResponse;
	}
	void SendMailSuccessHideAndRefresh() {
		HideWriteMail();
		MailSystem.instance.GetListMail();
	}





	void ClaimReward() {
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest api = new APIRequest();
		api.apiName = "axhMailClaimed.php";

		if (NetworkConfig.IsUsingEncryption) {
			List<SecurityEncryptionData> encryptionData = new List<SecurityEncryptionData>();
			encryptionData.Add(SecurityEncryptionUtility.Encrypt(mailData.mailID.ToString()));

			api.formData.AddField("mailId", encryptionData[0].encrypted);
			api.formData.AddField("ivMailId", encryptionData[0].iv);

			encryptionData.Clear();
		}
		else {
			api.formData.AddField("mailId", mailData.mailID);
		}

		api.callback = ClaimRewardCallback;
		api.parser = ClaimRewardResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(api));
	}
	public void ClaimRewardCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError) {
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
		}
		else {
			ClaimRewardAPIResponse apiResponse = (ClaimRewardAPIResponse)response;
			// Kept so UpdateFinalChip can read the currency type and total after the popup is
			// dismissed.
			claimData = apiResponse;

			// An empty message means success: the popup fills in the reward amount and a
			// translated currency name, which stays empty for any type other than silver, gold or
			// diamond.
			if (string.IsNullOrEmpty(apiResponse.message)) {
				string currText = string.Empty;
				if (apiResponse.currencyType == (int)EnumData.CurrencyType.silver)
					currText = LanguageManager.instance.GetTranslationString("pokershop_silver");
				else if (apiResponse.currencyType == (int)EnumData.CurrencyType.gold)
					currText = LanguageManager.instance.GetTranslationString("pokershop_gold");
				else if (apiResponse.currencyType == (int)EnumData.CurrencyType.diamond)
					currText = LanguageManager.instance.GetTranslationString("pokershop_diamond");

				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "mail_claim_succ", string.Empty, ClaimRewardSuccessHideAndRefresh, apiResponse.chipRewards.ToString(), currText);
			}
			else {
				// A server message is shown as it is, yet dismissing it runs the same currency
				// update and refresh.
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, apiResponse.message, string.Empty, ClaimRewardSuccessHideAndRefresh);
			}
		}
	}
	public APIResponse ClaimRewardResponseParser(string jsonText) {
		ClaimRewardAPIResponse apiResponse = new ClaimRewardAPIResponse();

		Dictionary<string, object> responseObj = Json.Deserialize(jsonText) as Dictionary<string, object>;
		// JSON 'rewards' maps to chipRewards, and 'coinTypeId' maps to currencyType.
		apiResponse.chipRewards = APIUtility.GetLong(responseObj, "rewards");
		apiResponse.message = APIUtility.GetString(responseObj, "message");
		apiResponse.currencyType = APIUtility.GetInt(responseObj, "coinTypeId");
		apiResponse.coinTotal = APIUtility.GetLong(responseObj, "coinTotal");

		return apiResponse;
	}
	void ClaimRewardSuccessHideAndRefresh() {
		UpdateFinalChip();
		HideOpenMail();
		MailSystem.instance.GetListMail();
	}
	private void UpdateFinalChip() {
		// The currency slot follows the type: silver 0, gold 1, diamond 2. For example, a gold
		// claim with coinTotal 5000 sets listStaticCurrency[1].value to 5000. Any other type
		// changes no slot but still runs the effects below.
		if (claimData.currencyType == (int)EnumData.CurrencyType.diamond) {
			StaticData.listStaticCurrency[2].value = claimData.coinTotal;
		}
		else if (claimData.currencyType == (int)EnumData.CurrencyType.gold) {
			StaticData.listStaticCurrency[1].value = claimData.coinTotal;
		}
		else if (claimData.currencyType == (int)EnumData.CurrencyType.silver) {
			StaticData.listStaticCurrency[0].value = claimData.coinTotal;
		}

		HUDSystem.instance.SetGlobalChipAnimation();

		UpdateChipSound();
	}

	private void UpdateChipSound() {
		AudioSource audioGlobal = gameObject.GetComponent<AudioSource> ();
		// Plays the chip sound and lights the HUD glow for the claimed currency type.
		PlaySoundClipType(EnumData.SfxType.chipsGet);
		HUDSystem.instance.SetChipGlowAnimation(true, claimData.currencyType);
	}

	void PlaySoundClipType(EnumData.SfxType type) {
		GlobalSystem.instance.soundUtilityScript.PlaySingleType (type);
	}
}
