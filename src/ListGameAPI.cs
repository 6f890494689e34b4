/*
 * Loads the list of Regular game tables from axhOpenGame.php and returns it through a delegate
 * supplied by the caller. SendRequest shows the spinner and starts the CoreAPI coroutine on this
 * lazily created component. TableSelectionResponseParser turns the JSON into GameTableData
 * objects. TableSelectionCallback then hides the spinner and forwards the list, or null on error.
 */
using UnityEngine;
using System.Collections.Generic;
using CasinoMiniJSON;

public class ListGameAPI : MonoBehaviour {
	private static ListGameAPI instance;
	public static ListGameAPI Instance {
		get {
			if (instance == null) {
				GameObject obj = new GameObject ("API List Game");
				instance = obj.AddComponent<ListGameAPI> ();
			}
			return instance;
		}
	}

	public System.Action<List<GameTableData>> callback;

	public void SendRequest(System.Action<List<GameTableData>> callback) {
		GlobalSystem.instance.ShowLoadingRotation (true);

		APIRequest request = new APIRequest ();
		request.apiName = "axhOpenGame.php";
		this.callback = callback;
		request.callback = TableSelectionCallback;
		request.parser = TableSelectionResponseParser;

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	public void TableSelectionCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation (false);

		// Callers get null on error; otherwise they get a list, which may be empty.
		if (response.isError) {
			Debug.Log (response.errorMessage);
			callback (null);
		} else {
			RegularTableSelectionAPIResponse apiResponse = (RegularTableSelectionAPIResponse)response;
			callback (apiResponse.listTable);
		}
	}

	public APIResponse TableSelectionResponseParser(string jsonText) {
		Debug.Log("Table Selection Json: " + jsonText);
		RegularTableSelectionAPIResponse apiResponse = new RegularTableSelectionAPIResponse ();

		var dictionary = Json.Deserialize( jsonText ) as Dictionary<string, object>;

		// The JSON is nested three levels deep: arrData holds zones, the Regular zone's zoneDetail
		// holds levels, and each level's zoneDetail holds tables. For example, a Regular zone with
		// two levels of three tables each yields six entries, ordered by level and then by table.
		var mainArray = dictionary ["arrData"] as List<object>;
		for (int i = 0; i < mainArray.Count; i++) {
			var zoneDictionary = mainArray [i] as Dictionary<string, object>;
			string zoneName = APIUtility.GetString (zoneDictionary, "zoneName");
			if (zoneName == "Regular") {
				var levelArray = zoneDictionary ["zoneDetail"] as List<object>;
				for (int j = 0; j < levelArray.Count; j++) {
					var levelDictionary = levelArray [j] as Dictionary<string, object>;

					var listTableArray = levelDictionary ["zoneDetail"] as List<object>;
					for (int k = 0; k < listTableArray.Count; k++) {
						var tableDictionary = listTableArray [k] as Dictionary<string, object>;

						GameTableData tableData = new GameTableData ();
						tableData.zoneID = APIUtility.GetInt (tableDictionary, "zoneId");
						tableData.zoneName = APIUtility.GetString (tableDictionary, "zoneName");
						// All three currency fields read the same currencyTypeId, so the blind,
						// fee and reward currencies are always equal. The int is cast to the enum
						// without any range check.
						tableData.blindCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt (tableDictionary, "currencyTypeId");
						tableData.feeCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt (tableDictionary, "currencyTypeId");
						tableData.rewardCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt (tableDictionary, "currencyTypeId");
						tableData.blind_Small = APIUtility.GetInt (tableDictionary, "smallBlind");
						tableData.blind_Big = APIUtility.GetInt (tableDictionary, "bigBlind");
						tableData.buy_In = APIUtility.GetLong (tableDictionary, "buyin");
						tableData.tip_Value = APIUtility.GetLong (tableDictionary, "tipValue");
						tableData.tableSocketUrl = APIUtility.GetString (tableDictionary, "socket_url");
						apiResponse.listTable.Add (tableData);
					}
				}

				// Only the first zone named Regular is read. If there is none, the list stays
				// empty.
				break;
			}
		}

		return apiResponse;
	}
}

/// <summary>
/// The list starts empty so that the parser can add to it directly.
/// </summary>
internal class RegularTableSelectionAPIResponse : APIResponse {
	public List<GameTableData> listTable = new List<GameTableData>();
}
