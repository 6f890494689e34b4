/*
 * Sends form posts to the backend as coroutines and turns the replies into APIResponse objects for
 * a caller's callback; it also loads cached or remote images and pings a host in a loop.
 * SendRequestToServer copies the request into instance fields and steps ExecuteAPI by hand.
 * ExecuteAPI adds the platform, key and session fields and waits for the reply or the timeout. The
 * JSON is then checked with CheckStatus or, for requests with a fixed URL, CheckStatusExternal.
 * The URL, form, timeout and reply live in fields, so each request's state is read back from the
 * instance after ExecuteAPI finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CoreAPI {

    public delegate void APICallback(APIResponse response);
    public delegate APIResponse APIResponseParser(string jsonText);
    /// <summary>
    /// Holds the most recently constructed CoreAPI; the constructor does nothing else.
    /// </summary>
    public static CoreAPI instance;

    private string url = "";
    private string jsonMessage;
    private double elapsedSeconds;
    private bool isSuccess;
    /// <summary>
    /// True when url already holds a complete address, so ExecuteAPI skips building it from the API
    /// name.
    /// </summary>
    private bool isFixUrl;
    private string pingDestination;

    private WWWForm form;

    /// <summary>
    /// Seconds a request may run; each request sets its own value, and it is put back to
    /// defaultTimeOut afterward.
    /// </summary>
    int requestTimeOut = 30;
    int defaultTimeOut = 30;

    private enum APICallbackStatus
    {
        FAILED,
        SUCCESS
    }

    public CoreAPI()
    {
        instance = this;
    }

    IEnumerator ExecuteAPI()
    {
        if (isFixUrl == false)
        {
            url = NetworkUtility.ConstructBackendURL(url);
        }

        // Cleared on every run, so a later request without a fixUrl gets its address built again.
        isFixUrl = false;

        SetBasicForm(form);

        WWW www = new WWW(url, form);

        System.DateTime startTime = System.DateTime.Now;

        // Polled once per frame; breaking on the timeout leaves isDone false, and the check below
        // treats that as a failure.
        while (www.isDone == false)
        {
            elapsedSeconds = (System.DateTime.Now - startTime).TotalSeconds;

            if(elapsedSeconds >= requestTimeOut)
            {
                break;
            }

            yield return null;
        }

        // Success needs a finished download with no error; on failure jsonMessage still holds the
        // previous reply, but isSuccess tells SendRequestToServer to ignore it.
        if (string.IsNullOrEmpty(www.error) && www.isDone == true)
        {
            jsonMessage = www.text;
            isSuccess = true;
        }
        else
        {
            isSuccess = false;
        }
        www.Dispose();
    }

    void SetBasicForm(WWWForm form)
    {
        // Encrypted mode encrypts the three values separately and sends each ciphertext with its
        // own IV field; the order of allData decides which ciphertext and IV belong together.
        if(NetworkConfig.IsUsingEncryption)
        {
            //- create encrypted form data
            List<SecurityEncryptionData> allData = new List<SecurityEncryptionData>();

            int platformId = NetworkUtility.GetPlatformId();

            allData.Add(SecurityEncryptionUtility.Encrypt(platformId.ToString()));
            allData.Add(SecurityEncryptionUtility.Encrypt(StaticData.key));
            allData.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));

            //- add to form
            form.AddField("platformId", allData[0].encrypted);
            form.AddField("key", allData[1].encrypted);
            form.AddField("sessionId", allData[2].encrypted);
            form.AddField("ivPlatformId", allData[0].iv);
            form.AddField("ivKey", allData[1].iv);
            form.AddField("ivSessionId", allData[2].iv);
            allData.Clear();
        }
        else
        {
            Debug.Log("EXECUTE ST 2");
            form.AddField("platformId", NetworkUtility.GetPlatformId());
            form.AddField("key", StaticData.key);
            // The session id is left out only in the Shop Big scene on the staging environment;
            // every other scene or environment sends it.
            if ((SceneUtility.currentScene == "Shop Big" && NetworkConfig.runEnvironment == NetworkConfig.EnvironmentType.Staging) == false)
            {
                form.AddField("sessionId", StaticData.apiSession);
            }
        }
    }

    /// <summary>
    /// Any transport failure or timeout is reported the same way: status 400, not connected, and
    /// both the error and timeout flags set.
    /// </summary>
    void SetErrorInfo(APIResponse response)
    {
        response.callStatus = 400;
        response.isConnect = false;
        response.isError = true;
        response.isTimeOut = true;
        response.errorMessage = "Can't connect to server!!";
    }

    public IEnumerator SendRequestToServer(APIRequest request)
    {
        form = request.formData;
        url = request.apiName;

        // A fixUrl replaces the API name as the full address, and its reply is later checked by
        // CheckStatusExternal instead of CheckStatus.
        if (string.IsNullOrEmpty(request.fixUrl) == false)
        {
            url = request.fixUrl;
            isFixUrl = true;
        }

        requestTimeOut = request.timeout;

        IEnumerator execute = ExecuteAPI();

        // ExecuteAPI is stepped by hand and its yields are passed on, so the caller's coroutine
        // waits frame by frame until the request ends.
        while (execute.MoveNext())
        {
            yield return execute.Current;
        }

        APIResponse response = new APIResponse();

        if (isSuccess == false)
        {
            SetErrorInfo(response);

            // After a failure the popup state is switched off, except in the Loading, Login and
            // Lobby scenes.
            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login" && SceneUtility.currentScene != "Lobby")
            {
                StaticData.popupState = EnumData.PopupState.off;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(request.fixUrl) == false)
            {
                CheckStatusExternal(response, jsonMessage);
            }
            else
            {
                CheckStatus(response, jsonMessage);
            }

            // The parser runs only when the status check passed. Its result replaces the response
            // entirely, so callStatus and the flags then come from whatever the parser builds.
            if (response.isError == false)
            {
                if (request.parser != null)
                {
                    response = request.parser(jsonMessage);
                }
            }
        }

        // Restored before the callback runs, whether the request succeeded or not.
        requestTimeOut = defaultTimeOut;

        // The callback runs on success and failure alike; with no callback, the response is
        // dropped.
        if (request.callback != null)
        {
            request.callback(response);
        }
    }

    void CheckStatus(APIResponse response, string json)
    {
        if (string.IsNullOrEmpty(json) == false)
        {
            Dictionary<string, object> jsonResponse = CasinoMiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

            // A missing status key, or a reply that is not a JSON object, reads as 0 and becomes
            // an error. For example, {"status":1} passes with callStatus 1, while {"message":"x"}
            // fails with the message x.
            int status = APIUtility.GetInt(jsonResponse, "status");

            if (status == 0)
            {
                response.callStatus = status;
                response.isConnect = true;
                response.isError = true;
                response.errorMessage = APIUtility.GetString(jsonResponse, "message");

                if (string.IsNullOrEmpty(response.errorMessage) == true)
                {
                    response.errorMessage = "Unknown Error";
                }
            }
            else
            {
                response.callStatus = status;
                response.isConnect = true;
                response.isError = false;
                response.errorMessage = string.Empty;
            }

            // Status 9 is not 0, so the response stays a success. The user is still logged out and
            // shown the server's message in a single-button popup.
            if (status == 9)
            {
                response.errorMessage = APIUtility.GetString(jsonResponse, "message");
                GlobalSystem.instance.Logout();

                GlobalSystem.instance.SetPopupSingleBtn(string.Empty, response.errorMessage, null);
            }
        }
        else
        {
            // An empty reply counts as connected but failed, with status 0.
            response.callStatus = 0;
            response.isConnect = true;
            response.isError = true;
            response.errorMessage = "Server Error : Empty json given";
        }
    }

    void CheckStatusExternal(APIResponse response, string json)
    {
        if (string.IsNullOrEmpty(json) == false)
        {
            Dictionary<string, object> jsonResponse = CasinoMiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

            // External replies use code 100 for success and carry their error text in the status
            // field, not in message.
            int status = APIUtility.GetInt(jsonResponse, "code");

            if (status != 100)
            {
                response.callStatus = status;
                response.isConnect = true;
                response.isError = true;
                response.errorMessage = APIUtility.GetString(jsonResponse, "status");

                if (string.IsNullOrEmpty(response.errorMessage) == true)
                {
                    response.errorMessage = "Unknown Error";
                }
            }
            else
            {
                response.callStatus = status;
                response.isConnect = true;
                response.isError = false;
                response.errorMessage = string.Empty;
            }
        }
        else
        {
            response.callStatus = 0;
            response.isConnect = true;
            response.isError = true;
            response.errorMessage = "Server Error : Empty json given";
        }
    }

    /// <summary>
    /// Loads an image from the local cache when its file name has been stored, otherwise from the
    /// URL, and caches the bytes after a successful remote load.
    /// </summary>
    public IEnumerator LoadImage(string url, System.Action<Sprite> act = null, Image targetImage = null)
    {
        if(string.IsNullOrEmpty(url) == false)
        {
            // The last path segment is the cache key; for example, a/b/c.png gives c.png, so two
            // URLs ending in the same file name share one cached image.
            string[] urlPart = url.Split('/');
            string imageName = urlPart[urlPart.Length - 1];

            string localFilePath = ImageUtility.GetStoredImagePath(imageName);

            bool isLocalized = false;

            // A stored path switches the load to the local file, and isLocalized stops those bytes
            // from being saved again.
            if(string.IsNullOrEmpty(localFilePath) == false)
            {
                isLocalized = true;
                url = "file:///" + localFilePath;
            }

            WWW www = new WWW(url);

            yield return www;

            //- get default image
            Sprite defaultSprite = new Sprite();

            // The target's current sprite is kept so it can be put back if building or applying
            // the new sprite throws.
            if(targetImage != null)
            {
                defaultSprite = targetImage.sprite;
            }

            try
            {
                Sprite sp = null;

                // On a download error sp stays null, so the callback receives null and the target
                // image's sprite is set to null.
                if (string.IsNullOrEmpty(www.error) == true)
                {
                    sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                }

                if (act != null)
                {
                    act(sp);
                }

                if(targetImage != null)
                {
                    targetImage.sprite = sp;
                }

                // Only successful remote loads are written to the local cache.
                if (isLocalized == false && sp != null)
                {
                    ImageUtility.SaveImageToLocal(imageName, www.bytes);
                }
            }
            catch(System.Exception e)
            {
                GlobalUtility.DebugLog("Fail, cannot load image. ~ " + url + " ~ " + e.Message);

                if (targetImage != null)
                {
                    targetImage.sprite = defaultSprite;
                }
            }
        }
    }

    public void SetPingAddress()
    {
        pingDestination = NetworkConfig.pingDestination;
    }

    /// <summary>
    /// SetPingAddress must run before this, so that pingDestination holds an address.
    /// </summary>
    public IEnumerator PingConnection(System.Action<int> Callback)
    {
        // Runs until the coroutine is stopped. Each round waits up to 6 seconds for the ping,
        // checking every 0.1 seconds, reports the time, then pauses 4 seconds.
        while (true)
        {
            Ping pingGoogle = new Ping(pingDestination);
            float startTime = Time.time;

            while (!pingGoogle.isDone && Time.time < startTime + 6)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // Every branch passes pingGoogle.time, so the callback gets the round-trip
            // milliseconds when the ping finished, and Unity's -1 when the 6 seconds ran out
            // first.
            if (pingGoogle.isDone)
            {
                Callback(pingGoogle.time);
            }
            else if (!pingGoogle.isDone && pingGoogle.time == -1)
            {
                Callback(pingGoogle.time);
            }
            else
            {
                Callback(pingGoogle.time);
            }
            pingGoogle.DestroyPing();

            yield return new WaitForSeconds(4);
        }
    }
}
