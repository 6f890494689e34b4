/*
 * Loads the daily-login rewards and shows them as a row of buttons. Start requests
 * axhDailyLogin.php, and LobbyDailyResponseParser turns the JSON into RewardDailyLoginData
 * entries. LobbyDailyCallback stores those entries in StaticData.listRewardData and rebuilds the
 * buttons from that list. The static instance is set in Start and cleared in OnDestroy, and
 * ShowReward hands a reward to the reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using CasinoMiniJSON;

public class LobbyDaily : MonoBehaviour {
	public static LobbyDaily instance;
	public LobbyReward rewardPopUpScript;
	public ArrowRectScroll arrowScrollScript;
	public Transform dailyEventParent;
	public GameObject dailyEventPrefab;
	public GameObject loadingIcon;
	private List<GameObject> listGameObj = new List<GameObject>();

	void Start() {
		instance = this;
		loadingIcon.SetActive(true);
		APIRequest api = new APIRequest();
		api.apiName = "axhDailyLogin.php";
		api.callback = LobbyDailyCallback;
		api.parser = LobbyDailyResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(api));
	}
	void OnDestroy() {
		instance = null;
	}

	private void ClearList() {
		for (int z = 0; z < listGameObj.Count; z++) {
			Destroy(listGameObj[z]);
		}
		listGameObj.Clear();
	}
	private void CreateListDailyLogin() {
		// Earlier buttons are destroyed first, so repeated responses do not stack rows.
		ClearList();
		
		for(int i = 0; i < StaticData.listRewardData.Count; i++) {
			GameObject btn = Instantiate(dailyEventPrefab);
			btn.transform.SetParent(dailyEventParent);
			// SetParent keeps the world transform, so local position, rotation and scale are reset
			// to place the button at the parent's origin at unit size.
			btn.transform.localPosition = Vector3.zero;
			btn.transform.localEulerAngles = Vector3.zero;
			btn.transform.localScale = Vector3.one;
			btn.GetComponent<LoginBonus>().Init(StaticData.listRewardData[i], i);
			listGameObj.Add(btn);
		}

		arrowScrollScript.InitDirArrow();
	}

	public void LobbyDailyCallback(APIResponse response) {
		loadingIcon.SetActive(false);

		// On error only the loading icon is hidden; the previous list and buttons stay.
		if (response.isError) {
			Debug.Log(response.errorMessage);
		}
		else {
			LobbyDailyAPIResponse apiResponse = (LobbyDailyAPIResponse)response;
			StaticData.listRewardData = apiResponse.rewardDailyLoginDataList;
			CreateListDailyLogin();
		}
	}
	public APIResponse LobbyDailyResponseParser(string jsonText) {
		LobbyDailyAPIResponse response = new LobbyDailyAPIResponse();
		Dictionary<string, object> responseObj = Json.Deserialize(jsonText) as Dictionary<string, object>;
		// Each item of the 'dailyLogin' array becomes one entry, in array order, which is also the
		// index each button receives.
		List<object> dailyLoginObj = responseObj["dailyLogin"] as List<object>;
		for (int i = 0, count = dailyLoginObj.Count; i < count; i++) {
			Dictionary<string, object> data = dailyLoginObj[i] as Dictionary<string, object>;
			RewardDailyLoginData dailyReward = new RewardDailyLoginData();
			dailyReward.rewardClaimFlag = APIUtility.GetBool(data, "isClaimed");
			dailyReward.rewardStringValue = GlobalUtility.CurrencyFormater(APIUtility.GetLong(data, "dailyLoginValue"));
			dailyReward.currType = (EnumData.CurrencyType)APIUtility.GetInt(data, "chipTypeId");
			dailyReward.stackSize = 1;

			response.rewardDailyLoginDataList.Add(dailyReward);
		}

		return response;
	}

	public void ShowReward(RewardDailyLoginData data) {
		rewardPopUpScript.Init(data);
	}
}
