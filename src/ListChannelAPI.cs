/*
 * Fetches the channel list for one game table's zone and hands it to a delegate supplied by the
 * caller. SendRequest shows the loading spinner, stores the callback and the chosen table, and
 * posts zoneId to axhOpenChannel.php through CoreAPI, on a coroutine run by this component.
 * ChannelSelectionResponseParser turns the reply into GameChannelData entries, each linked back to
 * the stored table. ChannelSelectionCallback then hides the spinner and calls the stored delegate.
 * callback and choosenTableData are plain fields, so each SendRequest replaces them for any
 * request still in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using CasinoMiniJSON;

public class ListChannelAPI : MonoBehaviour {
	private static ListChannelAPI instance;
	/// <summary>
	/// On first access this creates a GameObject named API List Channel and adds this component to
	/// it, which gives StartCoroutine a MonoBehaviour to run on. Later accesses return that same
	/// instance for as long as it exists.
	/// </summary>
	public static ListChannelAPI Instance {
		get {
			if (instance == null) {
				GameObject obj = new GameObject ("API List Channel");
				instance = obj.AddComponent<ListChannelAPI> ();
			}
			return instance;
		}
	}

	/// <summary>
	/// SendRequest sets this and the parser reads it, so that each parsed channel points back at
	/// the table it was requested for.
	/// </summary>
	private GameTableData choosenTableData;
	public System.Action<List<GameChannelData>> callback;

	public void SendRequest(GameTableData tableData, System.Action<List<GameChannelData>> callback) {
		GlobalSystem.instance.ShowLoadingRotation (true);

		APIRequest request = new APIRequest ();
		request.apiName = "axhOpenChannel.php";
		this.callback = callback;
		choosenTableData = tableData;
		request.formData.AddField ("zoneId", tableData.zoneID);
        // This shared flag is reset to 0 before every channel request.
        StaticData.reconnectIsExist = 0;
		request.callback = ChannelSelectionCallback;
		request.parser = ChannelSelectionResponseParser;

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	public void ChannelSelectionCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation (false);

		// On error the delegate receives null rather than an empty list, so callers must check for
		// null.
		if (response.isError) {
			Debug.Log (response.errorMessage);
			callback (null);
		} else {
			// The cast expects any response without an error to be the
			// RegularChannelSelectionAPIResponse built by ChannelSelectionResponseParser.
			RegularChannelSelectionAPIResponse apiResponse = (RegularChannelSelectionAPIResponse)response;
			callback (apiResponse.listChannel);
		}
	}

	public APIResponse ChannelSelectionResponseParser(string jsonText) {
		Debug.Log("Channel Selection Json: " + jsonText);
		RegularChannelSelectionAPIResponse apiResponse = new RegularChannelSelectionAPIResponse ();

		var dictionary = Json.Deserialize(jsonText) as Dictionary<string, object>;

		// The channel_data key must be present and must hold a list. A missing key makes the
		// dictionary indexer throw KeyNotFoundException, and an empty list gives an empty
		// listChannel.
		var listTableArray = dictionary ["channel_data"] as List<object>;
		for (int i = 0; i < listTableArray.Count; i++) {
			var tableDictionary = listTableArray [i] as Dictionary<string, object>;

			GameChannelData gameChannelData = new GameChannelData ();
			gameChannelData.zoneId = APIUtility.GetInt(tableDictionary, "zoneId");
			gameChannelData.channelStatus = APIUtility.GetInt(tableDictionary, "channel_status");
			gameChannelData.channelID = APIUtility.GetInt(tableDictionary, "channel");
			// The display name comes from the ID: for example, channel 3 gives "Channel 3".
			gameChannelData.channelName = "Channel " + gameChannelData.channelID;
			gameChannelData.currentNumber = APIUtility.GetInt(tableDictionary, "current_number");
			gameChannelData.thresholdNumber = APIUtility.GetInt(tableDictionary, "threshold_number");
			gameChannelData.socketUrl = APIUtility.GetString (tableDictionary, "socket_url");
			gameChannelData.gameTableData = choosenTableData;
			apiResponse.listChannel.Add (gameChannelData);
		}

		return apiResponse;
	}

    /// <summary>
    /// Builds ten local channels with IDs 1 to 10, each with currentNumber equal to its ID and
    /// thresholdNumber 10, and passes them to the stored callback without making any request. No
    /// zoneId, socketUrl or gameTableData is set on these entries. An earlier SendRequest must
    /// already have set callback, because invoking a null delegate throws.
    /// </summary>
    public void DummyData() {
        Debug.Log("Get Dummy Data for Channel");
        List<GameChannelData> listChannel = new List<GameChannelData>();

        GameChannelData gameChannelData = new GameChannelData();
        gameChannelData.channelID = 1;
        gameChannelData.channelName = "Channel 1";
        gameChannelData.currentNumber = 1;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 2;
        gameChannelData.channelName = "Channel 2";
        gameChannelData.currentNumber = 2;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 3;
        gameChannelData.channelName = "Channel 3";
        gameChannelData.currentNumber = 3;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 4;
        gameChannelData.channelName = "Channel 4";
        gameChannelData.currentNumber = 4;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 5;
        gameChannelData.channelName = "Channel 5";
        gameChannelData.currentNumber = 5;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 6;
        gameChannelData.channelName = "Channel 6";
        gameChannelData.currentNumber = 6;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 7;
        gameChannelData.channelName = "Channel 7";
        gameChannelData.currentNumber = 7;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 8;
        gameChannelData.channelName = "Channel 8";
        gameChannelData.currentNumber = 8;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 9;
        gameChannelData.channelName = "Channel 9";
        gameChannelData.currentNumber = 9;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        gameChannelData = new GameChannelData();
        gameChannelData.channelID = 10;
        gameChannelData.channelName = "Channel 10";
        gameChannelData.currentNumber = 10;
        gameChannelData.thresholdNumber = 10;
        listChannel.Add(gameChannelData);

        callback(listChannel);
    }
}
