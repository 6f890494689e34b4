/*
 * Shows the player's mailbox: it fetches the mail list from the server, stores it in
 * StaticData.listMail, and builds one ListMail row per entry under parentMail. Reading one mail,
 * deleting one mail and deleting all mail each post to the same action endpoint with a different
 * typeId. All three share ActionMailCallback, which checks the isReadMail, isDeleteMail and
 * isDeleteAllMail flags set before the request to decide the follow-up. Deletes end by fetching
 * the list again, which rebuilds the rows through MailCallback and CreateMail.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using CasinoMiniJSON;

/// <summary>
/// Result type built by MailResponseParser. MailCallback casts the generic response back to it, so
/// that parser and callback must be registered together on the same request.
/// </summary>
internal class MailAPIResponse : APIResponse
{
	public List<MailData> listMail = new List<MailData>();
}

public class MailSystem : MonoBehaviour
{
	#region setting

	/// <summary>
	/// Set in Start and reset to null in OnDestroy, so other code sees null once this scene object
	/// is gone.
	/// </summary>
	public static MailSystem instance;
	// ArrowRect Script
	public ArrowRectScroll scrollRectArrowScript;
	public ScrollRect scrollRect;

	// LOADING
	public GameObject loadingIcon;

	// VIEW
	public GameObject mailUnavailable;
	public GameObject mailAvailable;

	// LIST
	public GameObject prefabMail;
	public Transform parentMail;
	public MailPopUp popup;

	/// <summary>
	/// Row index of the mail last opened through ReadMail, used by UpdateReadMail to find the row
	/// in listCreatedMail. The loop variable of the same name in CreateMail is local and does not
	/// change this field.
	/// </summary>
	private int mailIndex;
	private MailData selectedMail;	
	/// <summary>
	/// Tracks whether a mail popup is open, so Escape closes popups instead of leaving the scene.
	/// ReadMail, BtnSendMessage and BtnDeleteAll turn it on, and only the Escape handler turns it
	/// off.
	/// </summary>
	private EnumData.PopupState popupState;
	/// <summary>
	/// These flags record which action request is in flight, because all three actions share one
	/// callback and one parser. ActionMailCallback reads and clears them.
	/// </summary>
	private bool isReadMail;
	private bool isDeleteMail;
	private bool isDeleteAllMail;

	#endregion setting

	/// <summary>
	/// Rows created by CreateMail, in the same order as StaticData.listMail, so an index into one
	/// matches the other.
	/// </summary>
	public List<ListMail> listCreatedMail = new List<ListMail>();

	// Use this for initialization
	private void Start()
	{
		instance = this;
		// Requests the list at once; rows appear only after MailCallback runs.
		GetListMail();
	}

	// Update is called once per frame
	private void Update()
	{
		// for android
		if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
		{
			if (popupState == EnumData.PopupState.on)
			{
				HideOpenMail();
				HideProfilePopUp();
				HideWriteMail();
				GlobalSystem.instance.CloseAllPopup();
				popupState = EnumData.PopupState.off;
			}
			else {
				SceneUtility.BackToPreviousScene();
			}
		}
	}

    //Add instance destroy for clearing scene
    private void OnDestroy()
    {
        instance = null;
    }

	// check and clear message if not null
	public void ClearListMail() {
        // The count is taken once before looping. Destroy takes effect later in the frame, so the
        // list itself is emptied separately by Clear below.
        for(int i = listCreatedMail.Count, j = 0; j < i; j++) {
            Destroy(listCreatedMail[j].gameObject);
        }
        listCreatedMail.Clear();
	}

	// function to create mail, according to list
	// create mail
	public void CreateMail()
	{
		loadingIcon.SetActive(true);
		ClearListMail();

		int mailCount = StaticData.listMail.Count;
		GameObject mail = null;

		// An empty list takes the else branch, which shows the no-mail view in place of the list.
		if (mailCount > 0)
		{
			mailUnavailable.SetActive(false);
			mailAvailable.SetActive(true);

			for (int mailIndex = 0; mailIndex < mailCount; mailIndex++)
			{
				mail = Instantiate(prefabMail);
				// After reparenting, the local transform is reset, so each row sits at its
				// parent's origin with no rotation and unit scale whatever the prefab had.
				mail.transform.SetParent(parentMail);
				mail.transform.localPosition = Vector3.zero;
				mail.transform.localEulerAngles = Vector3.zero;
				mail.transform.localScale = Vector3.one;
				// Each row is given its position in StaticData.listMail along with its data.
				mail.GetComponent<ListMail>().Init(mailIndex, StaticData.listMail[mailIndex]);
				// list!
				listCreatedMail.Add(mail.GetComponent<ListMail>());
			}
			// The scroll arrows are set up only when there are rows to scroll.
			scrollRectArrowScript.InitDirArrow();
		}
		else {
			mailUnavailable.SetActive(true);
			mailAvailable.SetActive(false);
		}
		// scroll to top
		scrollRect.verticalNormalizedPosition = 1;
		loadingIcon.SetActive(false);
	}

	/// <summary>
	/// Relies on ReadMail having set mailIndex. If the rows were rebuilt into a shorter list since
	/// then, the indexer throws ArgumentOutOfRangeException.
	/// </summary>
	public void UpdateReadMail(MailData data)
	{
		listCreatedMail[mailIndex].UpdateBackground(data);
	}

	/// <summary>
	/// Posts a delete for one mail with typeId 2. It sets isDeleteMail so that ActionMailCallback
	/// fetches the list again when the server answers.
	/// </summary>
	public void DeleteMail(MailData data)
	{
		loadingIcon.SetActive(true);

		selectedMail = data;
		isDeleteMail = true;

		APIRequest request = new APIRequest();
		request.apiName = "axhActionMail.php";

		List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
		// With encryption on, each value is encrypted separately and sent with its own iv field.
		// Entries 0, 1 and 2 must stay in that order to pair with the playerId, mailId and typeId
		// fields and their iv twins.
		if (NetworkConfig.IsUsingEncryption)
		{
			encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryptions.Add(SecurityEncryptionUtility.Encrypt(data.mailID.ToString()));
			encryptions.Add(SecurityEncryptionUtility.Encrypt("2"));

			request.formData.AddField("playerId", encryptions[0].encrypted);
			request.formData.AddField("mailId", encryptions[1].encrypted);
			request.formData.AddField("typeId", encryptions[2].encrypted);
			request.formData.AddField("ivPlayerId", encryptions[0].iv);
			request.formData.AddField("ivMailId", encryptions[1].iv);
			request.formData.AddField("ivTypeId", encryptions[2].iv);
		}
		else
		{
			// Without encryption, the same three fields are sent as plain values and no iv fields
			// are added.
			request.formData.AddField("playerId", StaticData.playerId);
			request.formData.AddField("mailId", data.mailID);
			request.formData.AddField("typeId", 2);
		}

		request.callback = ActionMailCallback;
		request.parser = ActionMailResponseParser;
		encryptions.Clear();

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	// function for detail mail
	public void ReadMail(int index, MailData data)
	{
		loadingIcon.SetActive(true);

		selectedMail = data;
		isReadMail = true;
		popupState = EnumData.PopupState.on;

		//	OPEN POP UP DETAIL MAIL
		mailIndex = index;
		popup.ShowOpenMail(data);

		APIRequest request = new APIRequest();
		request.apiName = "axhActionMail.php";

		List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption)
		{
			encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryptions.Add(SecurityEncryptionUtility.Encrypt(data.mailID.ToString()));
			encryptions.Add(SecurityEncryptionUtility.Encrypt("1"));

			request.formData.AddField("playerId", encryptions[0].encrypted);
			request.formData.AddField("mailId", encryptions[1].encrypted);
			request.formData.AddField("typeId", encryptions[2].encrypted);
			request.formData.AddField("ivPlayerId", encryptions[0].iv);
			request.formData.AddField("ivMailId", encryptions[1].iv);
			request.formData.AddField("ivTypeId", encryptions[2].iv);
		}
		else
		{
			request.formData.AddField("playerId", StaticData.playerId);
			request.formData.AddField("mailId", data.mailID);
			request.formData.AddField("typeId", 1);
		}

		request.callback = ActionMailCallback;
		request.parser = ActionMailResponseParser;
		encryptions.Clear();

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void HideOpenMail()
	{
		popup.HideOpenMail();
	}


	// write mail function
	public void HideWriteMail()
	{
		popup.HideWriteMail();
	}

	private void HideProfilePopUp()
	{
	}

	public void BtnSendMessage()
	{
		popupState = EnumData.PopupState.on;
		popup.ShowWriteMail();
	}

	public void BtnDeleteAll()
	{
		popupState = EnumData.PopupState.on;
		popup.ShowDeleteAllMail(ConfirmDeleteAllMail);
	}

	/// <summary>
	/// Posts delete-all with typeId 3. mailId is empty because no single mail is targeted; the
	/// encrypted path still encrypts that empty value so every field keeps its iv.
	/// </summary>
	public void ConfirmDeleteAllMail()
	{
		loadingIcon.SetActive(true);

		isDeleteAllMail = true;

		APIRequest request = new APIRequest();
		request.apiName = "axhActionMail.php";

		List<SecurityEncryptionData> encryptions = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption)
		{
			encryptions.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryptions.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
			encryptions.Add(SecurityEncryptionUtility.Encrypt("3"));

			request.formData.AddField("playerId", encryptions[0].encrypted);
			request.formData.AddField("mailId", encryptions[1].encrypted);
			request.formData.AddField("typeId", encryptions[2].encrypted);
			request.formData.AddField("ivPlayerId", encryptions[0].iv);
			request.formData.AddField("ivMailId", encryptions[1].iv);
			request.formData.AddField("ivTypeId", encryptions[2].iv);
		}
		else
		{
			request.formData.AddField("playerId", StaticData.playerId);
			request.formData.AddField("mailId", string.Empty);
			request.formData.AddField("typeId", 3);
		}

		request.callback = ActionMailCallback;
		request.parser = ActionMailResponseParser;
		encryptions.Clear();

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	// API
	// GET LIST MAIL
	public void GetListMail()
	{
		Debug.Log("Get List Mail");

		loadingIcon.SetActive(true);

		APIRequest request = new APIRequest();
		request.apiName = "axhMail.php";
		request.callback = MailCallback;
		request.parser = MailResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void MailCallback(APIResponse response)
	{
		// The icon is hidden before the error check so it also goes away on failure. On success,
		// CreateMail shows it again and then hides it.
		loadingIcon.SetActive(false);

		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			return;
		}

		MailAPIResponse res = (MailAPIResponse)response;

		// BE CAREFUL
		StaticData.listMail = res.listMail;

		// Counts unread mails plus unclaimed referral rewards, so a mail that is both counts
		// twice. For example, 3 unread mails with one unclaimed referral among them give 4. Only
		// whether the total is above zero is kept, in StaticData.statusMail.
		int totalNews = 0;

		// check mail counter
		for (int j = 0; j < StaticData.listMail.Count; j++)
		{
			MailData data = StaticData.listMail[j];
			if (!data.isAlreadyRead)
			{
				totalNews++;
			}

			if (data.rewardType == EnumData.MailRewardType.referralReward)
			{
				if (!data.isClaimed)
				{
					totalNews++;
				}
			}
		}


		if (totalNews > 0)
			StaticData.statusMail = true;
		else StaticData.statusMail = false;

		CreateMail();
	}

	/// <summary>
	/// Expects a JSON object with a "mail" array and turns each element into a MailData. A missing
	/// "mail" key throws KeyNotFoundException, and a sendTime that does not match the format makes
	/// ParseExact throw FormatException.
	/// </summary>
	public APIResponse MailResponseParser(string jsonText)
	{
		Debug.Log("email data : " + jsonText);

		MailAPIResponse response = new MailAPIResponse();

		Dictionary<string, object> dicRESS = Json.Deserialize(jsonText) as Dictionary<string, object>;
		List<object> listDICRESS = dicRESS["mail"] as List<object>;
		int count = listDICRESS.Count;

		Debug.Log("Mail Count: " + count);

		for (int i = 0; i < count; i++)
		{
			Dictionary<string, object> obj = listDICRESS[i] as Dictionary<string, object>;
			MailData data = new MailData();

			data.mailID = APIUtility.GetInt(obj, "mailId");
			data.mailSender = APIUtility.GetString(obj, "sender");
			data.mailTitle = APIUtility.GetString(obj, "mailTitle");
			data.mailContent = APIUtility.GetString(obj, "mailBody");
			data.isAlreadyRead = APIUtility.GetBool(obj, "isRead");
			// Any integer casts to the enum, even one with no matching member.
			data.rewardType = (EnumData.MailRewardType)APIUtility.GetInt(obj, "rewardType");
			data.isClaimed = APIUtility.GetBool(obj, "isClaimed");
			string mailDateRaw = APIUtility.GetString(obj, "sendTime");
			// 2015-07-24 08:13:13
			// yyyy-MM-dd HH:mm:ss
			string format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";

			// The null provider means the current culture is used. The parsed date is written back
			// as text in DateTime's default current-culture format, so the stored string can
			// differ from the raw sendTime.
			data.mailDateReceived = DateTime.ParseExact(mailDateRaw, format, null).ToString();

			response.listMail.Add(data);
		}

		return response;
	}

	// API
	// ACTION EMAIL
	public void ActionMailCallback(APIResponse response)
	{
		loadingIcon.SetActive(false);
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			isReadMail = false;
			isDeleteMail = false;
			isDeleteAllMail = false;
			return;
		}

		ActionMailAPIResponse res = (ActionMailAPIResponse)response;

		if (isReadMail)
		{
			isReadMail = false;
		}

		if (isDeleteMail)
		{
			isDeleteMail = false;
			GetListMail();
		}

		// Delete-all switches to the empty view at once, clears the local list and also refetches.
		// MailCallback then replaces StaticData.listMail with whatever the server returns.
		if (isDeleteAllMail)
		{
			if (mailAvailable.activeSelf)
			{
				this.scrollRectArrowScript.InitDirArrow();
				mailAvailable.SetActive(false);
			}
			isDeleteAllMail = false;
			GetListMail();
			StaticData.listMail.Clear();
			mailUnavailable.SetActive(true);
			scrollRect.verticalNormalizedPosition = 1f;
		}
	}

	/// <summary>
	/// Reads only status and message, which is all the three actions need.
	/// </summary>
	public APIResponse ActionMailResponseParser(string jsonText)
	{
		ActionMailAPIResponse response = new ActionMailAPIResponse();

		Dictionary<string, object> dicRESS = Json.Deserialize(jsonText) as Dictionary<string, object>;
		response.status = APIUtility.GetInt(dicRESS, "status");
		response.message = APIUtility.GetString(dicRESS, "message");

		return response;
	}
}
