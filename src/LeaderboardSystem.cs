/*
 * Drives the leaderboard screen. It requests four ranking sets from the server, parses them into
 * one flat list of LeaderboardData, and builds a row for each entry whose ranking type matches the
 * toggle that is on. Each row's callbacks open either a profile popup or a mail popup over a
 * shared overlay. Sending mail is a second request; its reply is shown in a global popup, which
 * then closes the mail form. StaticData.popupState is set on when a popup opens and off in
 * DefaultCondition, and Update reads it so Escape closes popups before leaving the scene.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using CasinoMiniJSON;
using EnumData;

public class LeaderboardSystem : MonoBehaviour
{
	/// <summary>
	/// Arrow indicators for the list; ClearList resets their direction each time rows are rebuilt.
	/// </summary>
	[SerializeField]
	public ArrowRectScroll scrollRectArrowScript;
	public ScrollRect scrollRect;
	public Toggle togRichest;
	public Toggle togWinRatio;
	public Toggle togPlayTime;
	public Toggle togBiggestWin;
	public Transform parentList;
	public GameObject prefabListLeaderboard;
	public GameObject loadingIcon;
	public GameObject popOverlay;
	public GameObject popShowProfile;
	public GameObject popWriteMail;
	public GameObject noRecords;
	public Text profileID;
	public Text profileTitle;
	public Text profileUsername;
	public Text profileHighestWin;
	public Text profileTotalGames;
	public Text profileWinRatio;
	public Text profileBestCard;
	public Image profilePicture;
	public Image iconBadge;
	public InputField mailUsername;
	public InputField mailMessage;
	/// <summary>
	/// Ranking set currently shown; CreateListLeaderboard builds rows only for entries with this
	/// rankingType.
	/// </summary>
	private LeaderboardType leaderType;
	/// <summary>
	/// Every parsed entry from all four sets in one list, replaced wholesale by each successful
	/// leaderboard reply.
	/// </summary>
	public List<LeaderboardData> listLdrboardShow = new List<LeaderboardData>();
	/// <summary>
	/// Rows built by the last CreateListLeaderboard, kept so ClearList can destroy them.
	/// </summary>
	private List<ListLeaderboard> listCreatedObj = new List<ListLeaderboard>();

	void Start()
	{
		DefaultCondition();
		// Builds rows from whatever listLdrboardShow holds before any reply arrives; the reply
		// rebuilds them.
		InitToogle();
		// InitToogle leaves leaderType unchanged when no toggle is on, so in that case this value
		// decides the set shown after the reply.
		leaderType = LeaderboardType.richest;
		CallLeaderboardList();
	}

	void Update()
	{
		// Escape is ignored while a global load is running.
		if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
		{
			// Escape first closes any open popup and stays on the scene; it goes back only when no
			// popup is open.
			if (StaticData.popupState == PopupState.on)
			{
				DefaultCondition();
				GlobalSystem.instance.CloseAllPopup();
				return;
			}

			SceneUtility.BackToPreviousScene();
		}
	}

	public void CallLeaderboardList()
	{
		loadingIcon.SetActive(true);

		APIRequest request = new APIRequest();
		request.apiName = "axhLeaderBoard.php";

		var encData = new List<SecurityEncryptionData>();
		// With encryption on, the player id is sent as ciphertext, with its IV in a separate
		// field; otherwise it is sent plain.
		if (NetworkConfig.IsUsingEncryption)
		{
			encData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

			request.formData.AddField("playerId", encData[0].encrypted);
			request.formData.AddField("ivPlayerId", encData[0].iv);
		}
		else
		{
			request.formData.AddField("playerId", StaticData.playerId);
		}

		// The values are already copied into the form, so the list is no longer needed.
		encData.Clear();

		// The parser turns the reply text into a LeaderboardAPIResponse and the callback consumes
		// it; both are handed to CoreAPI with the request.
		request.callback = LeaderboardCallback;
		request.parser = LeaderboardResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Maps the first toggle found on, checked in the order richest, win ratio, play time, biggest
	/// win, to a ranking type, then rebuilds the rows.
	/// </summary>
	public void InitToogle()
	{
		if (togRichest.isOn)
		{
			leaderType = LeaderboardType.richest;
		}
		else if (togWinRatio.isOn)
		{
			// The win ratio toggle selects the totalWin set.
			leaderType = LeaderboardType.totalWin;
		}
		else if (togPlayTime.isOn)
		{
			leaderType = LeaderboardType.playTime;
		}
		else if (togBiggestWin.isOn)
		{
			leaderType = LeaderboardType.biggestWin;
		}

		CreateListLeaderboard();
	}

	void ClearList()
	{
		// Destroys the rows of the previous build so switching sets never stacks rows.
		for (int i = 0; i < listCreatedObj.Count; i++)
		{
			Destroy(listCreatedObj[i].gameObject);
		}
		listCreatedObj.Clear();

		scrollRectArrowScript.InitDirArrow();
	}

	void CreateListLeaderboard()
	{
		ClearList();

		// With ten entries per set, forty entries sit in the list and only the ten matching
		// leaderType become rows.
		for (int i = 0; i < listLdrboardShow.Count; i++)
		{
			if (listLdrboardShow[i].rankingType == leaderType)
			{
				GameObject list = Instantiate(prefabListLeaderboard);
				// SetParent keeps world position by default, so local position, rotation and scale
				// are reset next to seat the row in the list layout.
				list.transform.SetParent(parentList);
				list.transform.localPosition = Vector3.zero;
				list.transform.localEulerAngles = Vector3.zero;
				list.transform.localScale = Vector3.one;
				// The row gets its entry and the two popup openers, both of which take a
				// LeaderboardData.
				list.GetComponent<ListLeaderboard>().Init(listLdrboardShow[i], OpenPopShowProfile, OpenPopWriteMail);

				listCreatedObj.Add(list.GetComponent<ListLeaderboard>());
			}
		}

		// A value of 1 puts the scroll view at its top, so a rebuilt list starts at the first
		// rank.
		scrollRect.verticalNormalizedPosition = 1;
	}

	/// <summary>
	/// Hides the overlay and both popups and marks the popup state off, which Update reads to
	/// decide what Escape does.
	/// </summary>
	void DefaultCondition()
	{
		popOverlay.SetActive(false);
		popShowProfile.SetActive(false);
		popWriteMail.SetActive(false);
		StaticData.popupState = PopupState.off;
	}

	/// <summary>
	/// Blanks the profile popup so the next profile shown starts without old text or images while
	/// its pictures load.
	/// </summary>
	void ShowProfileReset()
	{
		profileID.text = string.Empty;
		profileTitle.text = string.Empty;
		profileUsername.text = string.Empty;
		profileHighestWin.text = string.Empty;
		profileTotalGames.text = string.Empty;
		profileWinRatio.text = string.Empty;
		profileBestCard.text = string.Empty;
		profilePicture.sprite = null;
		iconBadge.sprite = null;
	}

	void WriteMailReset()
	{
		mailUsername.text = string.Empty;
		mailMessage.text = string.Empty;
	}

	void OpenPopShowProfile(LeaderboardData dataLb)
	{
		popOverlay.SetActive(true);

		popShowProfile.SetActive(true);

		// Every field is wrapped in ColorTextConverter; the ID is gold, the rest white.
		profileID.text = GlobalUtility.ColorTextConverter(ColorTextType.gold, "ID" + dataLb.dataPokerPlayer.playerID.ToString());
		profileTitle.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + dataLb.dataPokerPlayer.titleName);
		profileUsername.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + dataLb.dataPokerPlayer.playerName);
		profileHighestWin.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + GlobalUtility.CurrencyFormater(dataLb.dataPokerPlayer.profileHighestWin));
		profileTotalGames.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + dataLb.dataPokerPlayer.profileTotalGames.ToString());
		// Win ratio is already a rounded int from the parser, so 57.6 from the server shows as
		// 58%.
		profileWinRatio.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + dataLb.dataPokerPlayer.profileWinRatio.ToString() + "%");
		profileBestCard.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + dataLb.dataPokerPlayer.profileBestCard.ToUpper());

		// Both images load only when the profile picture URL is set; with none, the badge is not
		// loaded either and both images keep their current sprites, which are null after
		// ShowProfileReset.
		if (!string.IsNullOrEmpty(dataLb.dataPokerPlayer.playerURLProfilePicture))
		{
			StartCoroutine(CoreAPI.instance.LoadImage(dataLb.dataPokerPlayer.playerURLProfilePicture, null, profilePicture));
			StartCoroutine(CoreAPI.instance.LoadImage(dataLb.dataPokerPlayer.playerURLIconBadge, null, iconBadge));
		}
		else
		{
			Debug.Log("no url images");
		}

		StaticData.popupState = PopupState.on;
	}

	void OpenPopWriteMail(LeaderboardData dataLb)
	{
		popOverlay.SetActive(true);

		popWriteMail.SetActive(true);
		// SendMail sends this field as the recipient, so the mail goes to whatever name it holds
		// at send time.
		mailUsername.text = dataLb.dataPokerPlayer.playerName;

		StaticData.popupState = PopupState.on;
	}

	public void BtnPopWriteMailSend()
	{
		// Trim makes whitespace-only input count as empty, yet SendMail sends the untrimmed text.
		if (!string.IsNullOrEmpty(mailUsername.text.Trim()) && !string.IsNullOrEmpty(mailMessage.text.Trim()))
		{
			SendMail();
		}
		else
		{
			// A missing recipient or message shows the send_mail text with an OK button and leaves
			// the form open.
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "send_mail", "btn_ok", null);
		}
	}

	/// <summary>
	/// Clears the form before hiding it so the next open starts empty.
	/// </summary>
	public void BtnPopWriteMailClose()
	{
		WriteMailReset();
		DefaultCondition();
	}

	public void BtnPopShowProfileClose()
	{
		ShowProfileReset();
		DefaultCondition();
	}

	void SendMail()
	{
		// Shows the global loading spinner until SendMailCallback hides it.
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "axhSendMail.php";

		var encData = new List<SecurityEncryptionData>();
		if (NetworkConfig.IsUsingEncryption)
		{
			// The order of encryption fixes the indexes: 0 is the player id, 1 the message and 2
			// the recipient, each paired with its own IV field.
			encData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encData.Add(SecurityEncryptionUtility.Encrypt(mailMessage.text.ToString()));
			encData.Add(SecurityEncryptionUtility.Encrypt(mailUsername.text.ToString()));

			request.formData.AddField("playerId", encData[0].encrypted);
			request.formData.AddField("mailBody", encData[1].encrypted);
			request.formData.AddField("recipient", encData[2].encrypted);
			request.formData.AddField("ivPlayerId", encData[0].iv);
			request.formData.AddField("ivMailBody", encData[1].iv);
			request.formData.AddField("ivRecipient", encData[2].iv);
		}
		else
		{
			request.formData.AddField("playerId", StaticData.playerId.ToString());
			request.formData.AddField("mailBody", mailMessage.text.ToString());
			request.formData.AddField("recipient", mailUsername.text.ToString());
		}

		request.callback = SendMailCallback;
		request.parser = SendMailResponseParser;

		encData.Clear();

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void SendMailCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		// On error the server message is shown and the mail form stays open with its text.
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok", null);
		}
		else
		{
			SendMailAPIResponse apiResponse = (SendMailAPIResponse)response;
			// On success the server's message is shown, and dismissing it runs
			// SendMailSuccessHide, which clears and closes the mail form.
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, apiResponse.message, string.Empty, SendMailSuccessHide);
		}
	}

	/// <summary>
	/// Reads only status and message from the reply; the cast in SendMailCallback needs this type.
	/// </summary>
	public APIResponse SendMailResponseParser(string jsonText)
	{
		SendMailAPIResponse response = new SendMailAPIResponse();
		var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;

		response.status = APIUtility.GetInt(dict, "status");
		response.message = APIUtility.GetString(dict, "message");

		return response;
	}

	void SendMailSuccessHide()
	{
		BtnPopWriteMailClose();
	}

	/// <summary>
	/// Hides the list spinner whether or not the call failed; on error the previous list and rows
	/// stay.
	/// </summary>
	public void LeaderboardCallback(APIResponse response)
	{
		loadingIcon.SetActive(false);
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
		}
		else
		{
			LeaderboardAPIResponse apiResponse = (LeaderboardAPIResponse)response;

			listLdrboardShow = apiResponse.leaderboardDataList; //set ke list

			// Rebuilds the rows for the current toggle from the new data.
			InitToogle();
		}
	}

	/// <summary>
	/// Reads the arrays richest, totalWin, playTime and biggestWin into one list, tagging each
	/// entry with its rankingType so CreateListLeaderboard can filter; the common player fields are
	/// read the same way in each set.
	/// </summary>
	public APIResponse LeaderboardResponseParser(string jsonText)
	{
		Debug.Log(jsonText);
		LeaderboardAPIResponse response = new LeaderboardAPIResponse();
		var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;

		#region Richest

		List<object> dataRichest = dict["richest"] as List<object>;

		int count = dataRichest.Count;

		// An empty richest list shows noRecords, which stays on, because nothing in this file ever
		// hides it again.
		if(count == 0)
		{
			noRecords.SetActive(true);
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				Dictionary<string, object> data = dataRichest[i] as Dictionary<string, object>;

				LeaderboardData leaderboard = new LeaderboardData();
				leaderboard.rankingType = LeaderboardType.richest;

				leaderboard.ranking = APIUtility.GetInt(data, "ranking");	// Urutan
				leaderboard.dataPokerPlayer.playerID = APIUtility.GetInt(data, "playerid");	//Player ID
				leaderboard.dataPokerPlayer.playerURLProfilePicture = APIUtility.GetString(data, "avatar");
				leaderboard.dataPokerPlayer.titleName = APIUtility.GetString(data, "title");
				leaderboard.dataPokerPlayer.playerName = APIUtility.GetString(data, "playerName");
				leaderboard.dataPokerPlayer.profileTotalGames = APIUtility.GetInt(data, "totalGame");
				// Win ratio arrives as a float and is rounded to an int; halves go to the even
				// neighbour, so 48.5 becomes 48.
				leaderboard.dataPokerPlayer.profileWinRatio = Mathf.RoundToInt(APIUtility.GetFloat(data, "winRatio"));
				leaderboard.dataPokerPlayer.profileBestCard = APIUtility.GetString(data, "bestCard");
				// Richest entries carry silver as their rank currency and their chip total in
				// richestChip.
				leaderboard.rankCurrencyId = CurrencyType.silver;
				// Here highestWin is a plain number, unlike the other sets, where it is an object
				// with currencyId and pot.
				leaderboard.dataPokerPlayer.profileHighestWin = APIUtility.GetLong(data, "highestWin");
				leaderboard.richestChip = APIUtility.GetLong(data, "chip");

				response.leaderboardDataList.Add(leaderboard);
			}
		}
		#endregion
		#region Total Win

		// Unlike richest, an empty array here adds nothing and does not touch noRecords.
		List<object> dataTotalWin = dict["totalWin"] as List<object>;
		count = dataTotalWin.Count;

		for (int i = 0; i < count; i++)
		{
			Dictionary<string, object> data = dataTotalWin[i] as Dictionary<string, object>;

			LeaderboardData leaderboard = new LeaderboardData();
			leaderboard.rankingType = LeaderboardType.totalWin;

			leaderboard.ranking = APIUtility.GetInt(data, "ranking");	// Urutan
			// The ranking value for this set is the integer win field.
			leaderboard.totalWin = APIUtility.GetInt(data, "win");
			leaderboard.dataPokerPlayer.playerID = APIUtility.GetInt(data, "playerid");	//Player ID
			leaderboard.dataPokerPlayer.playerURLProfilePicture = APIUtility.GetString(data, "avatar");
			leaderboard.dataPokerPlayer.titleName = APIUtility.GetString(data, "title");
			leaderboard.dataPokerPlayer.playerName = APIUtility.GetString(data, "playerName");
			leaderboard.dataPokerPlayer.profileTotalGames = APIUtility.GetInt(data, "totalGame");
			leaderboard.dataPokerPlayer.profileWinRatio = Mathf.RoundToInt(APIUtility.GetFloat(data, "winRatio"));
			leaderboard.dataPokerPlayer.profileBestCard = APIUtility.GetString(data, "bestCard");

			// Here highestWin is an object holding a currencyId and a pot.
			Dictionary<string,object> dataHW = data["highestWin"] as Dictionary<string,object>;
			CurrencyType cType = (CurrencyType)APIUtility.GetInt(dataHW, "currencyId");
			// Gold and diamond pots are multiplied by the CurrencyConverter factor to silver and
			// rounded, so with a factor of 100 a pot of 3 becomes 300; any other currency keeps
			// the pot unchanged.
			switch (cType)
			{
				case CurrencyType.gold :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.gold, (int)CurrencyType.silver)));
				break;

				case CurrencyType.diamond :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.diamond, (int)CurrencyType.silver)));
				break;

				default :
					leaderboard.dataPokerPlayer.profileHighestWin = APIUtility.GetInt(dataHW, "pot");
				break;
			}

			response.leaderboardDataList.Add(leaderboard);
		}
		#endregion
		#region Play Time

		List<object> dataPlayTime = dict["playTime"] as List<object>;
		count = dataPlayTime.Count;

		for (int i = 0; i < count; i++)
		{
			Dictionary<string, object> data = dataPlayTime[i] as Dictionary<string, object>;

			LeaderboardData leaderboard = new LeaderboardData();
			leaderboard.rankingType = LeaderboardType.playTime;

			leaderboard.ranking = APIUtility.GetInt(data, "ranking");	// Urutan
			// The raw time value goes through TimeConverter and is stored as playTime.
			leaderboard.playTime = GlobalUtility.TimeConverter(APIUtility.GetLong(data, "time"));
			leaderboard.dataPokerPlayer.playerID = APIUtility.GetInt(data, "playerid");	//Player ID
			leaderboard.dataPokerPlayer.playerURLProfilePicture = APIUtility.GetString(data, "avatar");
			leaderboard.dataPokerPlayer.titleName = APIUtility.GetString(data, "title");
			leaderboard.dataPokerPlayer.playerName = APIUtility.GetString(data, "playerName");
			leaderboard.dataPokerPlayer.profileTotalGames = APIUtility.GetInt(data, "totalGame");
			leaderboard.dataPokerPlayer.profileWinRatio = Mathf.RoundToInt(APIUtility.GetFloat(data, "winRatio"));
			leaderboard.dataPokerPlayer.profileBestCard = APIUtility.GetString(data, "bestCard");

			Dictionary<string,object> dataHW = data["highestWin"] as Dictionary<string,object>;
			CurrencyType cType = (CurrencyType)APIUtility.GetInt(dataHW, "currencyId");
			// Same currency conversion as in the totalWin set.
			switch (cType)
			{
				case CurrencyType.gold :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.gold, (int)CurrencyType.silver)));
				break;

				case CurrencyType.diamond :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.diamond, (int)CurrencyType.silver)));
				break;

				default :
					leaderboard.dataPokerPlayer.profileHighestWin = APIUtility.GetInt(dataHW, "pot");
				break;
			}

			response.leaderboardDataList.Add(leaderboard);
		}
		#endregion
		#region Biggest win

		List<object> dataBiggestWin = dict["biggestWin"] as List<object>;
		count = dataBiggestWin.Count;

		for (int i = 0; i < count; i++)
		{
			Dictionary<string, object> data = dataBiggestWin[i] as Dictionary<string, object>;

			LeaderboardData leaderboard = new LeaderboardData();
			leaderboard.rankingType = LeaderboardType.biggestWin;

			leaderboard.ranking = APIUtility.GetInt(data, "ranking");	// Urutan
			leaderboard.dataPokerPlayer.playerID = APIUtility.GetInt(data, "playerid");	//Player ID
			leaderboard.dataPokerPlayer.playerURLProfilePicture = APIUtility.GetString(data, "avatar");
			leaderboard.dataPokerPlayer.titleName = APIUtility.GetString(data, "title");
			leaderboard.dataPokerPlayer.playerName = APIUtility.GetString(data, "playerName");
			leaderboard.dataPokerPlayer.profileTotalGames = APIUtility.GetInt(data, "totalGame");
			leaderboard.dataPokerPlayer.profileWinRatio = Mathf.RoundToInt(APIUtility.GetFloat(data, "winRatio"));
			leaderboard.dataPokerPlayer.profileBestCard = APIUtility.GetString(data, "bestCard");

			// This set reads its amount from win, not highestWin, and stores it as
			// profileHighestWin, so the profile popup shows this win under highest win.
			Dictionary<string,object> dataHW = data["win"] as Dictionary<string,object>;
			CurrencyType cType = (CurrencyType)APIUtility.GetInt(dataHW, "currencyId");
			// Converted to silver the same way as in the other sets.
			switch (cType)
			{
				case CurrencyType.gold :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.gold, (int)CurrencyType.silver)));
				break;

				case CurrencyType.diamond :
					leaderboard.dataPokerPlayer.profileHighestWin = Mathf.RoundToInt((APIUtility.GetInt(dataHW, "pot") * GlobalUtility.CurrencyConverter((int)CurrencyType.diamond, (int)CurrencyType.silver)));
				break;

				default :
					leaderboard.dataPokerPlayer.profileHighestWin = APIUtility.GetInt(dataHW, "pot");
				break;
			}

			response.leaderboardDataList.Add(leaderboard);
		}
		#endregion
		
		// Entries are in set order, then server order within each set, and rows follow that order.
		return response;
	}
}
