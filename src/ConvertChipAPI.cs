/*
 * Sends a chip-currency conversion request and stores the player's updated currency list on
 * success. The caller supplies both currency ids, the amount and an Action<bool>.
 * SendRequestToServer keeps that callback and builds the form, encrypting each field when
 * encryption is on. Parser reads "playerCoin" into a ConvertChipResponse, and Callback either
 * copies it into StaticData or reports the error. One instance is created on demand through
 * Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;

public class ConvertChipResponse : APIResponse
{
    public List<CurrencyData> listCurrency = new List<CurrencyData>() { };
}

public class ConvertChipAPI : MonoBehaviour {
    static ConvertChipAPI instance;
    public static ConvertChipAPI Instance
    {
        get
        {
            // On first access this creates a new GameObject to hold the component. Later calls
            // return that same instance.
            if (instance == null)
            {
                GameObject go = new GameObject("API Convert Chip");
                instance = go.AddComponent<ConvertChipAPI>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only one pending callback is kept. A second request sent before the first reply arrives
    /// overwrites it, so both replies go to the later caller.
    /// </summary>
    Action<bool> callback;

    public void SendRequestToServer(int originCurId, int resultCurId, int value, Action<bool> callback)
    {
        this.callback = callback;
        Debug.Log("Want to convert " + originCurId + " to " + resultCurId + " value " + value);
        APIRequest request = new APIRequest();
        request.apiName = "axhConvertChips.php";
        if (NetworkConfig.IsUsingEncryption)
        {
            // Each value is encrypted separately, and each field is paired with an "iv" field that
            // carries its own IV, in the same order.
            List<SecurityEncryptionData> listData = new List<SecurityEncryptionData>();
            listData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            listData.Add(SecurityEncryptionUtility.Encrypt(originCurId.ToString()));
            listData.Add(SecurityEncryptionUtility.Encrypt(resultCurId.ToString()));
            listData.Add(SecurityEncryptionUtility.Encrypt(value.ToString()));

            request.formData.AddField("memberId", listData[0].encrypted);
            request.formData.AddField("originCurId", listData[1].encrypted);
            request.formData.AddField("resultCurId", listData[2].encrypted);
            request.formData.AddField("value", listData[3].encrypted);

            request.formData.AddField("ivMemberId", listData[0].iv);
            request.formData.AddField("ivOriginCurId", listData[1].iv);
            request.formData.AddField("ivResultCurId", listData[2].iv);
            request.formData.AddField("ivValue", listData[3].iv);

            listData.Clear();
        }
        else
        {
            request.formData.AddField("memberId", StaticData.playerId.ToString());
            request.formData.AddField("originCurId", originCurId.ToString());
            request.formData.AddField("resultCurId", resultCurId.ToString());
            request.formData.AddField("value", value.ToString());
        }

        request.parser = Parser;
        request.callback = Callback;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    void Callback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log("ERROR CONVERT CHIP " + response.errorMessage);
            // The bool passed to the caller is true on error and false on success.
            callback(true);
            return;
        }

        ConvertChipResponse thisRes = (ConvertChipResponse)response;
        // On success the global currency list is replaced with the parsed list.
        StaticData.listStaticCurrency = thisRes.listCurrency;
        callback(false);
    }

    APIResponse Parser(string jsonText)
    {
        Debug.Log("Convert result " + jsonText);
        ConvertChipResponse result = new ConvertChipResponse();
        Dictionary<string, object> dict =
        Json.Deserialize(jsonText) as Dictionary<string, object>;

        // The currency array is read from the "playerCoin" key of the top-level JSON object.
        List<System.Object> arrCurrency = dict["playerCoin"] as List<System.Object>;
        List<CurrencyData> listCurrency = GlobalUtility.ParseCurrencyData(arrCurrency);

        result.listCurrency = listCurrency;

        return result;
    }
}
