/*
 * Requests the event list from the server and keeps it in shared static data. Load_Event builds
 * the form fields and attaches the parser and callback. It then starts the request through the
 * CoreAPI coroutine. The parser turns the JSON reply into an EventAPIResponse. On success the
 * callback replaces StaticData.listEventData with that list; on error it only logs the message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CasinoMiniJSON;

internal class EventAPIResponse : APIResponse {
    public List<EventData> listEvent = new List<EventData>();
}
 
public class GameEventSystem : MonoBehaviour {
    // Use this for initialization
    void Start () {       
		    
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Load_Event(){	
        // The platform is set to android before it is sent, so platformID carries that value on
        // every call.
        StaticData.platformType = EnumData.PlatformType.android;
		APIRequest request = new APIRequest();
		request.apiName = "axhEvent.php";
        List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption) {
            // Encrypt order fixes the indexes: entry 0 is the key and entry 1 is the platform,
            // each sent with its IV in a companion field.
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.key.ToString()));
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.platformType.ToString()));
            request.formData.AddField("key", encryptedData[0].encrypted);
            request.formData.AddField("ivKey", encryptedData[0].iv);
            request.formData.AddField("platformID", encryptedData[1].encrypted);
            request.formData.AddField("ivPlatformID", encryptedData[1].iv);
        }
        else {
            request.formData.AddField("key", StaticData.key);
            request.formData.AddField("platformID", StaticData.platformType.ToString());
        }
        encryptedData.Clear();

		// The callback and parser are attached before the request starts, so CoreAPI can parse the
		// reply and hand it on.
		request.callback = EventCallback;
		request.parser = EventResponseParser; 
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}
	
	public void EventCallback(APIResponse response) {
		
        if(response.isError) {
			Debug.Log(response.errorMessage); 
        } else {
            EventAPIResponse jsonResult = (EventAPIResponse)response;

            Debug.Log(jsonResult.listEvent);

            StaticData.listEventData = jsonResult.listEvent;
        }
	}
	
	public APIResponse EventResponseParser(string jsonText) {
        EventAPIResponse response = new EventAPIResponse();
		Dictionary<string, object> N = Json.Deserialize(jsonText) as Dictionary<string, object>;

        // Only one event is read, from the top level of the reply, so the list always has exactly
        // one entry.
        EventData data = new EventData();

        data.eventID = APIUtility.GetInt(N, "eventId");
        data.urlEvent = APIUtility.GetString(N, "urlEvent");
        data.urlImage = APIUtility.GetString(N, "urlImage");
        data.urlThumbnail = APIUtility.GetString(N, "urlThumbnail");

        response.listEvent.Add(data);

        return response;
    }
}
