/*
 * Runs an achievements screen with two tabs, one for achievements that grant a title and one for
 * achievements that pay coins. Both tab buttons call the same list endpoint, but each tab has its
 * own parser, which keeps only entries with a non-zero titleId (titles) or a titleId of 0 (coins).
 * On success the callback stores the list in StaticData and instantiates one row per entry,
 * handing each row claimReward. A claim posts the achievement ID, updates the currency, then shows
 * timed reward panels through Invoke calls before reloading the tab. The two tab flags are the
 * shared state that gates the buttons and picks the claim callback's branch.
 */
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class LobbyAchievement : MonoBehaviour
{

	/// <summary>
	/// Container the rows are parented to; after SetParent each row is reset to zero local position
	/// and rotation and unit scale so it lays out inside the container.
	/// </summary>
	public Transform achievementParent;
	public GameObject achievementPrefab;
	public GameObject achievementTitlePrefab;
	public GameObject achievementCoinsPrefab;
	public GameObject panelRewardPrefab;
	/// <summary>
	/// Scene panel hidden on every tab switch and shown again by refreshPanelReward after each
	/// successful list fetch.
	/// </summary>
	public GameObject panelReward;
	public ScrollRect scrollRect;
	/// <summary>
	/// Passed to every row's Init together with the row's data and claimReward.
	/// </summary>
	public Transform panelRewardParent;
	public ArrowRectScroll arrow;

	private	bool				isPanelRewardGenerated;
	/// <summary>
	/// True while the title tab is active. Its button sets it and ignores taps while it is set; it
	/// is cleared on a failed fetch, or after a claim, so the next call to the button refetches.
	/// </summary>
	private bool				isListAchievementTitle;
	/// <summary>
	/// Coins-tab counterpart of isListAchievementTitle, kept opposite to it by the two tab buttons.
	/// </summary>
	private bool				isListAchievementCoins;
	
	/// <summary>
	/// Rows from the latest build. Both tabs share this one list, and ClearList empties it, so only
	/// one tab's rows exist at a time.
	/// </summary>
	private List<GameObject> 	listGameObj = new List<GameObject>();

	/// <summary>
	/// Overlay shown for a claim and hidden again by destroyPanelCoin.
	/// </summary>
	public GameObject			claimedReward;
	public GameObject 			panelTitle;
	public Text 				titleText;
	public Image 				badgeImage;
	public GameObject 			panelCoin;
	public Text 				coinText;

	/// <summary>
	/// Nine coin images, one per currency and size. resetActiveCoinSprite hides all nine and
	/// claimRewardCallback then turns on exactly one.
	/// </summary>
	public Image				coinImageSilverSmall;
	public Image				coinImageSilverMedium;
	public Image				coinImageSilverLarge;
	public Image				coinImageGoldSmall;
	public Image				coinImageGoldMedium;
	public Image				coinImageGoldLarge;
	public Image				coinImageDiamondSmall;
	public Image				coinImageDiamondMedium;
	public Image				coinImageDiamondLarge;

	public List<Image>			imageBadgeList = new List<Image>();

	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Destroy only schedules removal until the end of the frame, but the list is emptied at once,
	/// so later code never sees the old rows in it.
	/// </summary>
	void ClearList()
	{
		int count = listGameObj.Count;
		for (int i = 0; i < count; i++)
		{
			Destroy(listGameObj[i]);
		}
		
		listGameObj.Clear();
	}

	/// <summary>
	/// Searches the whole scene by the default Instantiate clone name; GameObject.Find returns only
	/// an active object, and only the first match is destroyed.
	/// </summary>
	void removePanelReward()
	{

		GameObject pr = GameObject.Find ("Panel Reward(Clone)");
		if (pr) {
			Debug.Log ("name : " + pr.name);
			Destroy (pr);
		} else {
			Debug.Log ("panel reward not found");
		}
	}

	/// <summary>
	/// Rebuilds the title tab from StaticData.listAchievementDataTitle, creating a row only for
	/// entries with hasTitle set. Each row gets its data, panelRewardParent and claimReward, which
	/// takes an achievement ID.
	/// </summary>
	void createListAchievementTitle()
	{
		Debug.Log ("Generate Object List Achievement Title");

		// Old rows must go first, whichever tab built them, or the new rows would be appended
		// below them.
		ClearList ();

		int countData = StaticData.listAchievementDataTitle.Count;
		for (int i = 0; i < countData; i++)
		{

			if (StaticData.listAchievementDataTitle[i].hasTitle == true) {

				GameObject obj = Instantiate(achievementTitlePrefab);
				obj.transform.SetParent(achievementParent);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localEulerAngles = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				obj.GetComponent<ListAchievementTitle>().Init(StaticData.listAchievementDataTitle[i], panelRewardParent, claimReward);
				listGameObj.Add(obj);
			}

			// Checked once per entry: while no row has been made yet, the reward panel is turned
			// off.
			if (listGameObj.Count == 0) {

				panelReward.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Coins counterpart of createListAchievementTitle: rows are created only for entries whose
	/// hasTitle is false, from StaticData.listAchievementDataCoins.
	/// </summary>
	void createListAchievementCoins()
	{
		Debug.Log ("Generate Object List Achievement Coins");

		ClearList ();

		int countData = StaticData.listAchievementDataCoins.Count;
		for (int i = 0; i < countData; i++)
		{

			if (StaticData.listAchievementDataCoins[i].hasTitle == false) {

				GameObject obj = Instantiate(achievementCoinsPrefab);
				obj.transform.SetParent(achievementParent);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localEulerAngles = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				obj.GetComponent<ListAchievementCoins>().Init(StaticData.listAchievementDataCoins[i], panelRewardParent, claimReward);
				listGameObj.Add(obj);
			}

			// Checked once per entry: while no row has been made yet, this version turns the
			// reward panel on.
			if (listGameObj.Count == 0) {

				panelReward.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Fills the title list with six fixed sample entries, IDs 0 to 5, all with hasTitle set and a
	/// badge string equal to the title, mixing cleared-and-claimed, cleared and unclear states
	/// across silver, gold and diamond.
	/// </summary>
	void dummyDataTitle()
	{
		// A new list replaces, rather than extends, whatever a fetch stored.
		StaticData.listAchievementDataTitle = new List<AchievementData>();

		Debug.Log ("Generate Dummy Data for List Achievement Title");

		AchievementData dummyData = new AchievementData ();

		dummyData.achievementID = 0;
		dummyData.achievementTitle = "Fusce rhoncus nisi quis interdum posuere";
		dummyData.achievementDescription = "Phasellus semper, tellus ac cursus egestas, elit erat ornare elit, id dapibus nibh ante vitae augue.";
		dummyData.currentProgress = 1;
		dummyData.maxProgress = 1;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.clearedandclaimed;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 100;
		dummyData.chipType = EnumData.CurrencyType.silver;

		StaticData.listAchievementDataTitle.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 1;
		dummyData.achievementTitle = "Cras quis erat non nisi";
		dummyData.achievementDescription = "Integer vitae est nec eros egestas mattis. Suspendisse varius diam eu neque tempor venenatis.";
		dummyData.currentProgress = 3;
		dummyData.maxProgress = 3;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.cleared;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 1000;
		dummyData.chipType = EnumData.CurrencyType.gold;

		StaticData.listAchievementDataTitle.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 2;
		dummyData.achievementTitle = "Proin hendrerit augue";
		dummyData.achievementDescription = "Integer finibus ligula non mauris porta tempus.";
		dummyData.currentProgress = 3;
		dummyData.maxProgress = 5;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 10000;
		dummyData.chipType = EnumData.CurrencyType.diamond;

		StaticData.listAchievementDataTitle.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 3;
		dummyData.achievementTitle = "Aenean eu sem eget velit";
		dummyData.achievementDescription = "Duis id dolor facilisis, suscipit velit nec, tincidunt arcu.";
		dummyData.currentProgress = 6;
		dummyData.maxProgress = 10;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 200;
		dummyData.chipType = EnumData.CurrencyType.silver;

		StaticData.listAchievementDataTitle.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 4;
		dummyData.achievementTitle = "Quisque varius mauris et turpis";
		dummyData.achievementDescription = "Proin convallis dui ac nisi porttitor volutpat.";
		dummyData.currentProgress = 4;
		dummyData.maxProgress = 5;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 2000;
		dummyData.chipType = EnumData.CurrencyType.gold;

		StaticData.listAchievementDataTitle.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 5;
		dummyData.achievementTitle = "Vestibulum eget ex in sem lobortis dictum";
		dummyData.achievementDescription = "Aliquam nisi augue, blandit quis aliquam vitae, placerat sit amet enim. Duis feugiat quam ut luctus semper.";
		dummyData.currentProgress = 10;
		dummyData.maxProgress = 10;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.cleared;
		dummyData.hasTitle = true;
		dummyData.stringTitleBadge = dummyData.achievementTitle;
		dummyData.chipReward = 20000;
		dummyData.chipType = EnumData.CurrencyType.diamond;

		StaticData.listAchievementDataTitle.Add (dummyData);

	}

	/// <summary>
	/// Fills the coins list with six fixed sample entries, IDs 6 to 11, all with hasTitle false and
	/// no title string, across the same states and currencies.
	/// </summary>
	void dummyDataCoins()
	{
		StaticData.listAchievementDataCoins = new List<AchievementData>();

		Debug.Log ("Generate Dummy Data for List Achievement Coins");

		AchievementData dummyData = new AchievementData ();

		dummyData.achievementID = 6;
		dummyData.achievementDescription = "Etiam vulputate ligula non quam facilisis imperdiet.";
		dummyData.currentProgress = 2;
		dummyData.maxProgress = 3;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = false;
		dummyData.chipReward = 500;
		dummyData.chipType = EnumData.CurrencyType.silver;

		StaticData.listAchievementDataCoins.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 7;
		dummyData.achievementDescription = "Suspendisse dolor mauris, finibus et purus at, semper dictum eros.";
		dummyData.currentProgress = 5;
		dummyData.maxProgress = 5;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.clearedandclaimed;
		dummyData.chipReward = 5000;
		dummyData.chipType = EnumData.CurrencyType.gold;
		dummyData.hasTitle = false;

		StaticData.listAchievementDataCoins.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 8;
		dummyData.achievementDescription = "Praesent varius nunc nibh, in aliquet orci rutrum eu.";
		dummyData.currentProgress = 4;
		dummyData.maxProgress = 10;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = false;
		dummyData.chipReward = 50000;
		dummyData.chipType = EnumData.CurrencyType.diamond;

		StaticData.listAchievementDataCoins.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 9;
		dummyData.achievementDescription = "Vestibulum at nisl ullamcorper, fermentum dolor a, tincidunt turpis.";
		dummyData.currentProgress = 3;
		dummyData.maxProgress = 3;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.cleared;
		dummyData.hasTitle = false;
		dummyData.chipReward = 300;
		dummyData.chipType = EnumData.CurrencyType.silver;

		StaticData.listAchievementDataCoins.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 10;
		dummyData.achievementDescription = "In iaculis elit nec diam blandit, at ornare mi sagittis.";
		dummyData.currentProgress = 5;
		dummyData.maxProgress = 5;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.cleared;
		dummyData.hasTitle = false;
		dummyData.chipReward = 3000;
		dummyData.chipType = EnumData.CurrencyType.gold;

		StaticData.listAchievementDataCoins.Add (dummyData);

		dummyData = new AchievementData ();

		dummyData.achievementID = 11;
		dummyData.achievementDescription = "Fusce porta condimentum ex, at ultricies turpis tristique eu. Nullam dui lorem, venenatis vel lobortis finibus, pellentesque pellentesque lacus.";
		dummyData.currentProgress = 6;
		dummyData.maxProgress = 20;
		dummyData.achievementStatusState = EnumData.AchievementStatusState.unclear;
		dummyData.hasTitle = false;
		dummyData.chipReward = 30000;
		dummyData.chipType = EnumData.CurrencyType.diamond;

		StaticData.listAchievementDataCoins.Add (dummyData);
	}

	/// <summary>
	/// Title tab button, also invoked by name after a claim. It sets its flag and clears the coins
	/// flag, removes any leftover reward panel and hides the scene one, scrolls to the top and
	/// resets the arrow, then requests the list; rows are built later in the callback.
	/// </summary>
	public void btnAchievementTitle()
	{
		if (isListAchievementTitle != true) {

			isListAchievementTitle = true;

			isListAchievementCoins = false;

			removePanelReward ();

			panelReward.SetActive (false);

			refreshScrollRect ();

			arrow.ResetArrowVertical ();

			Debug.Log ("Show List Achievement Title");

			LobbyAchievementTitleCall ();
		}
	}

	/// <summary>
	/// Coins tab button, mirroring btnAchievementTitle with the flags swapped; it is also invoked
	/// by name after a coins claim.
	/// </summary>
	public void btnAchievementCoins()
	{
		if (isListAchievementCoins != true) {

			isListAchievementCoins = true;

			isListAchievementTitle = false;

			removePanelReward ();

			panelReward.SetActive (false);

			refreshScrollRect ();

			arrow.ResetArrowVertical ();

			Debug.Log ("Show List Achievement Coins");

			LobbyAchievementCoinsCall ();

		}
	}

	public void refreshScrollRect()
	{
		// On a vertical ScrollRect a normalized position of 1 is the top and 0 the bottom.
		scrollRect.verticalNormalizedPosition = 1;
	}

	/// <summary>
	/// Destroys a leftover reward panel clone if one is active and shows the scene's own panel.
	/// Both list callbacks call it before building rows.
	/// </summary>
	public void refreshPanelReward()
	{
		GameObject pr = GameObject.Find ("Panel Reward(Clone)");
		if (pr) {
			Destroy (pr);
		}

		panelReward.SetActive (true);
	}

	/// <summary>
	/// Posts a claim for one achievement ID on behalf of StaticData.playerId. The spinner shown
	/// here is hidden by claimRewardCallback after claimRewardResponse parses the reply.
	/// </summary>
	public void claimReward(int ID)
	{
		Debug.Log("Claim Reward for Achievement ID : " +ID);
		APIRequest request 	= new APIRequest();
		request.apiName		= "axhClaimAchievement.php";

		GlobalSystem.instance.ShowLoadingRotation(true);
		
		// Each value is encrypted separately with its own IV. Index 0 is the member and index 1
		// the achievement, so the order of the two Add calls must match the field names below.
		if(NetworkConfig.IsUsingEncryption)
		{
			List<SecurityEncryptionData> encList 	= new List<SecurityEncryptionData>();
			
			encList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encList.Add(SecurityEncryptionUtility.Encrypt(ID.ToString()));
			
			request.formData.AddField("memberId", encList[0].encrypted);
			request.formData.AddField("achievementId", encList[1].encrypted);
			request.formData.AddField("ivMemberId", encList[0].iv);
			request.formData.AddField("ivAchievementId", encList[1].iv);
			
			encList.Clear();
		}
		else
		{
			request.formData.AddField("memberId", StaticData.playerId);
			request.formData.AddField("achievementId", ID);
		}

		request.callback		= claimRewardCallback;
		request.parser 			= claimRewardResponse;
		// The coroutine runs on this MonoBehaviour, so deactivating or destroying this object
		// stops the request.
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Both tabs use this same endpoint; they differ only in the parser and callback they set.
	/// </summary>
	public void LobbyAchievementTitleCall()
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request		= new APIRequest();
		request.apiName 		= "axhGameAchievementList.php";
		request.callback		= LobbyAchievementTitleCallback;
		request.parser			= LobbyAchievementTitleResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// On error the message is logged, the loading spinner is hidden and the tab flag is cleared, so
	/// the tab's button fetches it again.
	/// </summary>
	public void LobbyAchievementTitleCallback(APIResponse response)
	{
		if(response.isError)
		{
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.ShowLoadingRotation(false);
			isListAchievementTitle = false;
		}
		else
		{
			LobbyAchievementAPIResponse			LobbyResponse	= (LobbyAchievementAPIResponse) response;

			// The rows read this stored list back when they are built.
			StaticData.listAchievementDataTitle	= LobbyResponse.achievementDataList;

			refreshPanelReward ();

			// With an empty result no rows are rebuilt; the rows from the last build are only
			// cleared.
			if(StaticData.listAchievementDataTitle.Count > 0)
			{
				createListAchievementTitle();
			}
			else
			{
				ClearList();
			}
			GlobalSystem.instance.ShowLoadingRotation(false);
		}
	}

	/// <summary>
	/// Turns the "list" array into AchievementData and keeps only entries with a non-zero titleId.
	/// A body that is not a JSON object leaves dict null, and a missing "list" key makes the
	/// indexer throw.
	/// </summary>
	public APIResponse LobbyAchievementTitleResponseParser(string jsonText)
	{
		LobbyAchievementAPIResponse response 	= new LobbyAchievementAPIResponse();

		Debug.Log(jsonText);

		var dict   = Json.Deserialize(jsonText) as Dictionary<string, object>;
		var list   = dict["list"] as List<object>;
		int count  = list.Count;

		var achievementDataList = new List<AchievementData>();

		Debug.Log("count: " + count);

		for(int i = 0; i < count; i++)
		{
			var currentData			= list[i] as Dictionary<string, object>;
		
			AchievementData data	= new AchievementData();

			data.achievementID		= APIUtility.GetInt(currentData, "achievementId");
			// achievementName fills the description; the title comes from titleString further
			// down.
			data.achievementDescription	= APIUtility.GetString(currentData, "achievementName");
			data.chipReward			= APIUtility.GetInt(currentData, "achievementReward");

			// coinTypeId 1, 2 and 3 map to silver, gold and diamond; any other value leaves
			// chipType untouched.
			int type				= APIUtility.GetInt(currentData, "coinTypeId");
			if(type == 1)
			{
				data.chipType = EnumData.CurrencyType.silver;
			}
			else if(type == 2)
			{
				data.chipType = EnumData.CurrencyType.gold;
			}
			else if(type == 3)
			{
				data.chipType = EnumData.CurrencyType.diamond;
			}

			// The integer is cast straight to the enum, so the server's numbers must match the
			// enum values; an unknown number becomes an unnamed value without error.
			data.achievementStatusState	= (EnumData.AchievementStatusState) APIUtility.GetInt(currentData, "achievementStatus");
			data.currentProgress	= APIUtility.GetInt(currentData, "memberAchievementCount");
			data.maxProgress		= APIUtility.GetInt(currentData, "achievementValue");


			//START - Create Address
			string ip 			= string.Empty;
			string ipPort 		= string.Empty;

			// The host is picked by run environment, and titleImageLink is appended to it with no
			// separator, so the link must carry its own leading slash.
			switch(NetworkConfig.runEnvironment)
			{
				case NetworkConfig.EnvironmentType.Staging:
					ip = "192.168.0.11";
					break;
				
				case NetworkConfig.EnvironmentType.Development:
					ip = "203.0.113.56";
					break;
				
				case NetworkConfig.EnvironmentType.Production:
					ip = "game-gate.example";
					break;

				case NetworkConfig.EnvironmentType.Local:
					ip = "127.0.0.1";
					break;
				
				default:
					break;
			}

			string ipAddress 	= "http://" + ip + APIUtility.GetString(currentData, "titleImageLink");
			//END - Create Address


			data.urlBadge				= ipAddress;


			int titleHas				= APIUtility.GetInt(currentData, "titleId");

			// A titleId of 0 means the entry has no title. Such entries are only flagged here and
			// are not added.
			if(titleHas == 0)
			{
				data.hasTitle = false;
			}
			else
			{
				data.hasTitle = true;
				data.achievementTitle		= APIUtility.GetString(currentData, "titleString");
				// Only titled entries reach the response, and titleString is read only for them.
				response.achievementDataList.Add(data);
			}



		}

		return response;
	}

	/// <summary>
	/// Same endpoint as the title call, routed to the coins parser and callback.
	/// </summary>
	public void LobbyAchievementCoinsCall()
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request		= new APIRequest();
		request.apiName 		= "axhGameAchievementList.php";
		request.callback		= LobbyAchievementTCoinsCallback;
		request.parser			= LobbyAchievementCoinsResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Coins counterpart of the title callback. On error it hides the spinner and clears the coins
	/// flag so the button can refetch. On success it stores the list, resets the reward panel, and
	/// rebuilds the rows or clears them for an empty list.
	/// </summary>
	public void LobbyAchievementTCoinsCallback(APIResponse response)
	{
		if(response.isError)
		{
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.ShowLoadingRotation(false);
			isListAchievementCoins = false;
		}
		else
		{
			LobbyAchievementAPIResponse			lobbyResponse	= (LobbyAchievementAPIResponse) response;
			
			StaticData.listAchievementDataCoins	= lobbyResponse.achievementDataList;

			refreshPanelReward ();
			
			if(StaticData.listAchievementDataCoins.Count > 0)
			{
				createListAchievementCoins();
			}
			else
			{
				ClearList();
			}
			GlobalSystem.instance.ShowLoadingRotation(false);
		}
	}
	
	/// <summary>
	/// Parses fields the same way as the title parser, but with the filter inverted: only entries
	/// whose titleId is 0 are kept.
	/// </summary>
	public APIResponse LobbyAchievementCoinsResponseParser(string jsonText)
	{
		LobbyAchievementAPIResponse response 	= new LobbyAchievementAPIResponse();
		
		Debug.Log(jsonText);
		
		var dict   = Json.Deserialize(jsonText) as Dictionary<string, object>;
		var list   = dict["list"] as List<object>;
		int count  = list.Count;
		
		var achievementDataList = new List<AchievementData>();
		
		for(int i = 0; i < count; i++)
		{
			var currentData			= list[i] as Dictionary<string, object>;
			
			AchievementData data	= new AchievementData();
			
			data.achievementID		= APIUtility.GetInt(currentData, "achievementId");
			data.achievementDescription	= APIUtility.GetString(currentData, "achievementName");
			data.chipReward			= APIUtility.GetInt(currentData, "achievementReward");
			
			int type				= APIUtility.GetInt(currentData, "coinTypeId");
			if(type == 1)
			{
				data.chipType = EnumData.CurrencyType.silver;
			}
			else if(type == 2)
			{
				data.chipType = EnumData.CurrencyType.gold;
			}
			else if(type == 3)
			{
				data.chipType = EnumData.CurrencyType.diamond;
			}
			
			data.achievementStatusState	= (EnumData.AchievementStatusState) APIUtility.GetInt(currentData, "achievementStatus");
			data.currentProgress		= APIUtility.GetInt(currentData, "memberAchievementCount");
			data.maxProgress			= APIUtility.GetInt(currentData, "achievementValue");
			
			
			//START - Create Address
			string ip 			= string.Empty;
			string ipPort 		= string.Empty;
			
			switch(NetworkConfig.runEnvironment)
			{
				case NetworkConfig.EnvironmentType.Staging:
					ip = "192.168.0.11";
					break;
				
				case NetworkConfig.EnvironmentType.Development:
					ip = "203.0.113.56";
					break;
				
				case NetworkConfig.EnvironmentType.Production:
					ip = "game-gate.example";
					break;

				case NetworkConfig.EnvironmentType.Local:
					ip = "127.0.0.1";
					break;
				
				default:
					break;
			}

			Debug.Log("ADDRESS: " + NetworkConfig.backendIPAddress);

			string ipAddress 	= "http://" + ip + APIUtility.GetString(currentData, "titleImageLink");

			//END - Create Address

			data.urlBadge				= ipAddress;


			int titleHas				= APIUtility.GetInt(currentData, "titleId");

			if(titleHas == 0)
			{
				data.hasTitle = false;
				response.achievementDataList.Add(data);
			}
			else
			{
				data.hasTitle = true;
			}
		}
		
		return response;
	}


	public void claimRewardAPI()
	{
		APIRequest request 	= new APIRequest();
		request.apiName		= "axhClaimAchievement.php";

		GlobalSystem.instance.ShowLoadingRotation(true);
		
		if(NetworkConfig.IsUsingEncryption)
		{
			List<SecurityEncryptionData> encList 	= new List<SecurityEncryptionData>();
			
			encList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			
			request.formData.AddField("memberId", encList[0].encrypted);
			request.formData.AddField("ivMemberId", encList[0].iv);
			
			encList.Clear();
		}
		else
		{
			request.formData.AddField("memberId", StaticData.playerId);
		}
		
		request.callback		= claimRewardCallback;
		request.parser 			= claimRewardResponse;
	}

	/// <summary>
	/// The spinner is hidden first on both outcomes. On success it stores the returned currency,
	/// refreshes the HUD chips and hides every coin image before showing one. The active tab flag
	/// picks the branch; with neither flag set, only the currency and HUD update run.
	/// </summary>
	public void claimRewardCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError)
		{
			Debug.Log(response.errorMessage);
		}
		else
		{
			ClaimAchievementAPIResponse			resp	= (ClaimAchievementAPIResponse) response;
			
			StaticData.listStaticCurrency			= resp.listCurrency;
			
			HUDSystem.instance.SetChips();

			resetActiveCoinSprite();

			// Timeline after a title claim: the title panel appears at 0.25 s and hides at 2.25 s,
			// the coin panel appears at 2.5 s and hides at 4.5 s, and the tab reloads at 4.5 s.
			if(isListAchievementTitle == true)
			{
				titleText.text = "" + resp.title;
				coinText.text = "" + GlobalUtility.CurrencyFormater(resp.reward);

				// Image size by amount: silver breaks at 100000 and 500000, gold at 50000 and
				// 100000, diamond at 25000 and 50000. Any coinType other than 1 or 2 is treated as
				// diamond. For example, 75000 gold shows the medium gold image, while a negative
				// reward fails both tests and gets the large image.
				if (resp.coinType == 1) {

					if (resp.reward >= 0 && resp.reward < 100000) {

						coinImageSilverSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 100000 && resp.reward < 500000) {

						coinImageSilverMedium.gameObject.SetActive (true);
					} else {

						coinImageSilverLarge.gameObject.SetActive (true);
					}

				} else if (resp.coinType == 2) {

					if (resp.reward >= 0 && resp.reward < 50000) {

						coinImageGoldSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 50000 && resp.reward < 100000) {

						coinImageGoldMedium.gameObject.SetActive (true);
					} else {

						coinImageGoldLarge.gameObject.SetActive (true);
					}

				} else {

					if (resp.reward >= 0 && resp.reward < 25000) {
						
						coinImageDiamondSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 25000 && resp.reward < 50000) {
						
						coinImageDiamondMedium.gameObject.SetActive (true);
					} else {
						
						coinImageDiamondLarge.gameObject.SetActive (true);
					}
				}

				claimedReward.SetActive(true);

				// The badge is loaded asynchronously from StaticData.urlBadge into badgeImage.
				StartCoroutine(CoreAPI.instance.LoadImage(StaticData.urlBadge, null, badgeImage));

				Invoke("animateClaimRewardTitle", 0.25f);

				Invoke ("animateClaimRewardCoin", 2.5f);

				// Clearing the flag lets the delayed btnAchievementTitle pass its guard and
				// refetch the list.
				isListAchievementTitle = false;

				// Invoke looks the method up by its string name, so renaming the method breaks
				// this call without any compile error.
				Invoke("btnAchievementTitle", 4.5f);

			}

			else if(isListAchievementCoins == true)
			{
				// Coins claim uses the same thresholds with no title text: the coin panel appears
				// at 0.25 s and hides at 2.25 s, and the tab reloads at 2.5 s.
				if (resp.coinType == 1) {
					
					if (resp.reward >= 0 && resp.reward < 100000) {
						
						coinImageSilverSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 100000 && resp.reward < 500000) {
						
						coinImageSilverMedium.gameObject.SetActive (true);
					} else {
						
						coinImageSilverLarge.gameObject.SetActive (true);
					}
					
				} else if (resp.coinType == 2) {
					
					if (resp.reward >= 0 && resp.reward < 50000) {
						
						coinImageGoldSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 50000 && resp.reward < 100000) {
						
						coinImageGoldMedium.gameObject.SetActive (true);
					} else {
						
						coinImageGoldLarge.gameObject.SetActive (true);
					}
					
				} else {
					
					if (resp.reward >= 0 && resp.reward < 25000) {
						
						coinImageDiamondSmall.gameObject.SetActive (true);
					} else if (resp.reward >= 25000 && resp.reward < 50000) {
						
						coinImageDiamondMedium.gameObject.SetActive (true);
					} else {
						
						coinImageDiamondLarge.gameObject.SetActive (true);
					}
				}

				claimedReward.SetActive(true);

				coinText.text = "" + GlobalUtility.CurrencyFormater(resp.reward);

				Invoke ("animateClaimRewardCoin", 0.25f);

				// Cleared so the delayed btnAchievementCoins call refetches instead of being
				// ignored.
				isListAchievementCoins = false;

				Invoke ("btnAchievementCoins", 2.5f);


			}
		}
	}

	/// <summary>
	/// Reached through Invoke by name; it shows the title panel and schedules its hiding 2 seconds
	/// later.
	/// </summary>
	public void animateClaimRewardTitle()
	{
		panelTitle.SetActive(true);

		Invoke("destroyPanelTitle", 2);
	}

	public void animateClaimRewardCoin()
	{
		panelCoin.SetActive (true);

		Invoke ("destroyPanelCoin", 2);
	}

	/// <summary>
	/// Before deactivating, x and y scale are set back to 0.2 with z kept, so the panel is at that
	/// scale when it is next shown. It also hides the claimedReward overlay, which ends the claim
	/// display for both tabs.
	/// </summary>
	public void destroyPanelCoin()
	{
		panelCoin.transform.localScale = new Vector3 (0.2f, 0.2f, panelCoin.transform.localScale.z);

		panelCoin.SetActive (false);
		claimedReward.SetActive (false);
	}

	/// <summary>
	/// Resets the title panel's scale the same way, but leaves claimedReward to destroyPanelCoin.
	/// </summary>
	public void destroyPanelTitle()
	{
		panelTitle.transform.localScale = new Vector3 (0.2f, 0.2f, panelTitle.transform.localScale.z);

		panelTitle.SetActive (false);
	}

	/// <summary>
	/// Called before one image is turned on, so a previous claim's image never stays visible.
	/// </summary>
	public void resetActiveCoinSprite()
	{
		coinImageSilverSmall.gameObject.SetActive (false);
		coinImageSilverMedium.gameObject.SetActive (false);
		coinImageSilverLarge.gameObject.SetActive (false);

		coinImageGoldSmall.gameObject.SetActive (false);
		coinImageGoldMedium.gameObject.SetActive (false);
		coinImageGoldLarge.gameObject.SetActive (false);

		coinImageDiamondSmall.gameObject.SetActive (false);
		coinImageDiamondMedium.gameObject.SetActive (false);
		coinImageDiamondLarge.gameObject.SetActive (false);
	}

	/// <summary>
	/// Reads status and message from the top level, reward, title and coin type from the "data"
	/// object, and currency from the "chip" array; a missing "data" or "chip" key makes the indexer
	/// throw. It turns the spinner on, and the callback turns it off.
	/// </summary>
	public APIResponse claimRewardResponse (string jsonText)
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		
		ClaimAchievementAPIResponse 				response		= new ClaimAchievementAPIResponse();
		
		Debug.Log("Claim Reward: " +jsonText);
		
		var dict  										= Json.Deserialize(jsonText) as Dictionary<string, object>;
		
		response.status 								= APIUtility.GetInt(dict, "status");
		response.message 								= APIUtility.GetString(dict, "message");
		
		var resultDict									= dict["data"] as Dictionary<string,object>;
	
		response.reward									= APIUtility.GetInt(resultDict, "rewards");
		response.title									= APIUtility.GetString(resultDict, "title");
		response.coinType								= APIUtility.GetInt(resultDict, "coin_type");


		var chipDataList								= dict["chip"] as List<object>;
		response.listCurrency							= GlobalUtility.ParseCurrencyData(chipDataList);
		
		return response;
	}

}
