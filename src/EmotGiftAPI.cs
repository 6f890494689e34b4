/*
 * Fetches the emoticon and gift catalog for the current player from the server and stores it in
 * StaticData. SendRequest builds a form request carrying the player id, encrypted with its IV when
 * NetworkConfig enables encryption. It hands the request to CoreAPI's coroutine with Parser and
 * Callback attached. Parser builds an EmotGiftAPIResponse through AppendEmoticonsData, and
 * Callback copies its lists into StaticData before reporting to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using CasinoMiniJSON;
using System;

public class EmotGiftAPI : MonoBehaviour
{
    /// <summary>
    /// Lazy singleton: the first read of Instance creates a new GameObject and adds this component
    /// to it.
    /// </summary>
    private static EmotGiftAPI instance;
    public static EmotGiftAPI Instance
    {
        get
        {
            if (instance == null)
            {
                var obj = new GameObject("API Mail List");
                instance = obj.AddComponent<EmotGiftAPI>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only one caller callback is held, so a second SendRequest before the first reply replaces
    /// it.
    /// </summary>
    private Action<bool> callback;
    public void SendRequest(Action<bool> callback)
    {
        this.callback = callback;

        var apiRequest = new APIRequest();
        apiRequest.apiName = "axhEmotGift.php";

        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

            // The encrypted id and its IV travel as two separate fields, playerId and ivPlayerId.
            apiRequest.formData.AddField("playerId", encryptedData[0].encrypted);
            apiRequest.formData.AddField("ivPlayerId", encryptedData[0].iv);

            encryptedData.Clear();
        }
        else
        {
            apiRequest.formData.AddField("playerId", StaticData.playerId);
        }

        apiRequest.callback = Callback;
        apiRequest.parser = Parser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(apiRequest));
    }

    /// <summary>
    /// The bool given to the caller is true on error and false on success, and nothing is called
    /// when no callback was set.
    /// </summary>
    public void Callback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            if (callback != null)
            {
                callback(true);
            }
        }
        else
        {
            // The cast relies on Parser having built an EmotGiftAPIResponse.
            EmotGiftAPIResponse res = (EmotGiftAPIResponse)response;
            StaticData.listTopEmot = res.topEmot;
            StaticData.listTopItem = res.topItem;
            StaticData.listTopGift = res.topItem;
            StaticData.listEmotItem = res.allEmotItem;
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Expects top-level emotList and giftList objects, each holding a top array and an all array.
    /// Both emotAll and giftAll go into allEmotItem, emoticons first, so entries in that list are
    /// told apart only by emotType.
    /// </summary>
    public APIResponse Parser(string jsonText)
    {
        var response = new EmotGiftAPIResponse();
        var result = Json.Deserialize(jsonText) as Dictionary<string, object>;

        var emotList = result["emotList"] as Dictionary<string, object>;
        var giftList = result["giftList"] as Dictionary<string, object>;

        var emotTop = emotList["emotTop"] as List<object>;
        AppendEmoticonsData(emotTop, response.topEmot, EnumData.EmotType.Emot);

        var emotAll = emotList["emotAll"] as List<object>;
        AppendEmoticonsData(emotAll, response.allEmotItem, EnumData.EmotType.Emot); 

        var giftTop = giftList["giftTop"] as List<object>;
        AppendEmoticonsData(giftTop, response.topItem, EnumData.EmotType.Gift);

        var giftAll = giftList["giftAll"] as List<object>;
        AppendEmoticonsData(giftAll, response.allEmotItem, EnumData.EmotType.Gift);

        return response;
    }

    public void AppendEmoticonsData(List<object> source, List<EmoticonData> targetList , EnumData.EmotType type)
    {
        // Only the id key depends on type: emotId for Emot and giftId otherwise. Every other field
        // uses the same key for both types, so a gift's name is still read from emotName.
        for (int i = 0; i < source.Count; i++)
        {
            var jsonData = source[i] as Dictionary<string, object>;

            var data = new EmoticonData();
            if (type == EnumData.EmotType.Emot)
            {
                data.id = APIUtility.GetInt(jsonData, "emotId");
            }
            else
            {
                data.id = APIUtility.GetInt(jsonData, "giftId");
            }

            data.keywordName = APIUtility.GetString(jsonData, "emotName");
            data.keywordPrefab = APIUtility.GetString(jsonData, "keywordPrefab");
            data.price = APIUtility.GetInt(jsonData, "price");
            data.keywordEmoSprite = APIUtility.GetString(jsonData, "keywordIcon"); 
            data.showTime = APIUtility.GetInt(jsonData, "showTime");
            data.emotType = type;

            // Entries are appended rather than replacing the list, which is what lets the emoticon
            // and gift arrays share allEmotItem.
            targetList.Add(data);
        }
    }
}
