/*
 * Runs the profile screen. Start requests axhProfile.php. The parser turns the reply JSON into
 * profile statistics, coin totals, a title list and history, and also pushes the coin totals into
 * StaticData and the HUD. The callback hands these to the record and history systems, stores the
 * title list in StaticData and then initialises the tab whose toggle is on. This class also owns
 * the popup overlay: each Open method resets all popups through DefaultOverlay, shows one and sets
 * StaticData.popupState on. Update reads that state so Escape closes popups before it leaves the
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parser fills profileData, historyData and titleDataList; the lists start empty, so a reply
/// without titles still yields an empty list rather than null.
/// </summary>
internal class PlayerProfileSystemAPIResponse : APIResponse
{
    public PokerProfileData profileData;
    public PokerProfileHistoryData historyData;
    public PokerProfileCustomizeAllListData customizeData;
    public List<AchievementData> listData = new List<AchievementData>();
    public List<PokerProfileCustomizeTitleData> titleDataList = new List<PokerProfileCustomizeTitleData>();
}

public class PlayerProfileSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so it is null before this object's Start has run
    /// and after it is destroyed.
    /// </summary>
    public static PlayerProfileSystem instance;

    public PlayerProfileRecordSystem record;
    public PlayerProfileHistorySystem history;
    public PlayerProfileCustomizeSystem customize;

    public Toggle togRecord, togHistory, togCustomize;
    public GameObject panelRecord, panelHistory, panelCustomize, overlayPopup, popListFrame, popListTitle, popBuyConfirm, popEditProfile;

    /// <summary>
    /// Shared with the record system; a titleID of 0 here tells the upload to keep the current
    /// StaticData.titleId.
    /// </summary>
    public PokerProfileCustomizeTitleData chosenTitle;

    public PokerProfileCustomizeAllListData CustomizeList;

    private static Dictionary<string, int> fp;

    /// <summary>
    /// The instance is set before anything else so the callbacks and other components can reach it,
    /// and the session id is loaded before the request is built.
    /// </summary>
    private void Start()
    {
        instance = this;

        GlobalSystem.instance.ShowLoadingRotation(true);

        DataUtility.LoadSessionID();

        APIRequest req = new APIRequest();
        req.apiName = "axhProfile.php";

        req.callback = PlayerProfileSystemCallback;
        req.parser = PlayerProfileSystemResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(req));

    }

    /// <summary>
    /// Escape is ignored while loading. With a popup open it closes this screen's popups and all
    /// global popups; otherwise it returns to the previous scene.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            if (StaticData.popupState == EnumData.PopupState.on)
            {
                DefaultOverlay();
                GlobalSystem.instance.CloseAllPopup();
            }
            else
            {
                SceneUtility.BackToPreviousScene();
            }
        }
    }

    private void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Called from the parser after the coin loop has updated StaticData's currency values, so the
    /// HUD reads the new totals.
    /// </summary>
    public void hudUpdateChip()
    {
        HUDSystem.instance.SetChips();
    }

    /// <summary>
    /// Only the first toggle that is on, checked in the order record, history, customize, gets its
    /// Init; with none on, nothing is initialised.
    /// </summary>
    private void InitToogleProfile()
    {
        if (togRecord.isOn)
        {
            record.Init();
        }
        else if (togHistory.isOn)
        {
            history.Init();
        }
        else if (togCustomize.isOn)
        { 
            customize.Init();
        }
        return;
    }

    /// <summary>
    /// Hides the overlay and all four popups and marks the popup state off; every Open method calls
    /// this first, so at most one popup is visible.
    /// </summary>
    private void DefaultOverlay()
    {
        overlayPopup.SetActive(false);
        popListFrame.SetActive(false);
        popListTitle.SetActive(false);
        popBuyConfirm.SetActive(false);
        popEditProfile.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    public void DefaultPopupCondition()
    {
        DefaultOverlay();
    }

    /// <summary>
    /// Each panel's visibility follows its toggle, and then the active tab is initialised again.
    /// </summary>
    public void ToggleSubtitute()
    {
        DefaultOverlay();
        panelRecord.SetActive(togRecord.isOn);
        panelHistory.SetActive(togHistory.isOn);
        panelCustomize.SetActive(togCustomize.isOn);

        InitToogleProfile();

        Debug.Log("Record: " + togRecord.isOn + " History: " + togHistory.isOn + " Customize: " + togCustomize.isOn);
    }

    public void OpenPopupEditProfile()
    {
        DefaultOverlay();
        overlayPopup.SetActive(true);
        popEditProfile.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void OpenPopupFrame()
    {
        DefaultOverlay();
        overlayPopup.SetActive(true);
        popListFrame.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void OpenPopupTitle()
    {
        DefaultOverlay();
        overlayPopup.SetActive(true);
        popListTitle.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// On error the result is only logged and the screen stays empty. On success
    /// StaticData.ListTitle must be set before InitToogleProfile, because record.Init copies the
    /// list from there.
    /// </summary>
    public void PlayerProfileSystemCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            PlayerProfileSystemAPIResponse profilesystemResponse = (PlayerProfileSystemAPIResponse)response;
            record.SetData(profilesystemResponse.profileData);
            history.SetDataFromServer(profilesystemResponse.historyData);
            StaticData.ListTitle = profilesystemResponse.titleDataList;
            InitToogleProfile();
        }
    }

    /// <summary>
    /// The keys statistic, playerInfo, sitngo, coin and history are read with the dictionary
    /// indexer, so a reply lacking any of them throws. titleList and custom are checked with
    /// ContainsKey first.
    /// </summary>
    public APIResponse PlayerProfileSystemResponseParser(string jsonText)
    {
        Debug.Log("PROFILE: " + jsonText);

        PlayerProfileSystemAPIResponse result = new PlayerProfileSystemAPIResponse();
        Dictionary<string, object> rootDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
        Dictionary<string, object> statistic = rootDict["statistic"] as Dictionary<string, object>;
        Dictionary<string, object> playerInfo = statistic["playerInfo"] as Dictionary<string, object>;
        PokerProfileData tempData = new PokerProfileData();
        tempData.profileID = APIUtility.GetInt(playerInfo, "playerid");
        tempData.profileURLPhoto = APIUtility.GetString(playerInfo, "avatar");
        tempData.titleName = APIUtility.GetString(playerInfo, "title");
        tempData.badgeUrl = APIUtility.GetString(playerInfo, "titleLink");
        tempData.achievementId = APIUtility.GetInt(playerInfo, "achivement_id");
        tempData.profileName = APIUtility.GetString(playerInfo, "playerName");
        tempData.profileHighestWin = APIUtility.GetLong(playerInfo, "highestWin");
        tempData.profileTotalGames = APIUtility.GetInt(playerInfo, "totalGame");
        // The float ratio is cast to int and truncated, so 66.7 becomes 66.
        tempData.profileWinRatio = (int)APIUtility.GetFloat(playerInfo, "winRatio");
        tempData.profileBestCard = APIUtility.GetString(playerInfo, "bestCard");

        Dictionary<string, object> sngDataDictionary = statistic["sitngo"] as Dictionary<string, object>;
        tempData.entries = APIUtility.GetInt(sngDataDictionary, "totalPlay");
        tempData.winRatio = (int)APIUtility.GetFloat(sngDataDictionary, "winRatio");
        tempData.goldWinCount = APIUtility.GetInt(sngDataDictionary, "firstWinner");
        tempData.silverWinCount = APIUtility.GetInt(sngDataDictionary, "secondWinner");
        tempData.bronzeWinCount = APIUtility.GetInt(sngDataDictionary, "thirdWinner");

        Debug.Log(tempData.badgeUrl);

        List<object> coinDict = rootDict["coin"] as List<object>;
        int clc = coinDict.Count;

        for (int i = 0; i < clc; i++)
        {
            Dictionary<string, object> chipdict = coinDict[i] as Dictionary<string, object>;
            string ctypeid = APIUtility.GetString(chipdict, "coin_type_id");
            Debug.Log("COIN TYPE: " + ctypeid);
            // Coin types are compared as strings, and any type other than "1", "2" or "3" is
            // skipped. Each known type writes into listStaticCurrency at fixed positions 0, 1 and
            // 2, so that list must already hold at least three entries in that order.
            switch(ctypeid)
            {
                case "1" :
                    tempData.silverCoin = APIUtility.GetLong(chipdict, "coin_total");
                    StaticData.listStaticCurrency[0].value = tempData.silverCoin;
                    Debug.Log("SILVER COIN: " + tempData.silverCoin);
                    break;
                case "2" :
                    tempData.goldCoin = APIUtility.GetLong(chipdict, "coin_total");
                    StaticData.listStaticCurrency[1].value = tempData.goldCoin;
                    Debug.Log("GOLD COIN: " + tempData.goldCoin);
                    break;
                case "3" :
                    tempData.diamondCoin = APIUtility.GetLong(chipdict, "coin_total");
                    StaticData.listStaticCurrency[2].value = tempData.diamondCoin;
                    Debug.Log("DIAMOND COIN: " + tempData.diamondCoin);
                    break;
            }

        }

        hudUpdateChip();

        // A missing titleList leaves the result's title list empty.
        List<object> titleListDict = playerInfo.ContainsKey("titleList") ? playerInfo["titleList"] as List<object> : null;

        if (titleListDict != null)
        {
            int cleng = titleListDict.Count;
            for (int i = 0; i < cleng; i++)
            {
                Dictionary<string, object> titledata = titleListDict[i] as Dictionary<string, object>;
                PokerProfileCustomizeTitleData tempTitle = new PokerProfileCustomizeTitleData();
                tempTitle.achievementId = APIUtility.GetInt(titledata, "achievement_id");
                tempTitle.titleID = APIUtility.GetInt(titledata, "titleId");
                tempTitle.titleName = APIUtility.GetString(titledata, "achievementTitle");
                tempTitle.titleImageUrl = APIUtility.GetString(titledata, "titlePath");
                tempTitle.inUsing = APIUtility.GetBool(titledata, "is_used");

                result.titleDataList.Add(tempTitle);
            }
        }

        result.profileData = tempData;

        PokerProfileHistoryData historyData = new PokerProfileHistoryData();
        Dictionary<string, object> history = rootDict["history"] as Dictionary<string, object>;
        List<object> gamehistory = history["gameHistory"] as List<object>;

        int gHistoryCount = gamehistory.Count;

        for (int i = 0; i < gHistoryCount; i++)
        {
            // Each game history entry is stored as its ToString text, whatever JSON type it is.
            string gameName = gamehistory[i].ToString();
            historyData.GameRecords.Add(gameName);
        }

        List<object> emoticonHistory = history["emoticonHistory"] as List<object>;
        int emoticonHistoryDictCount = emoticonHistory.Count;

        for (int i = 0; i < emoticonHistoryDictCount; i++)
        {
            Dictionary<string, object> emoticonHistoryDataDict = emoticonHistory[i] as Dictionary<string, object>;
            PokerProfileHistoryEmoticonData emoticonHistoryData = new PokerProfileHistoryEmoticonData();

            // Every emoticon entry becomes one record holding its id and use count, kept in reply
            // order.
            emoticonHistoryData.receivedEmoticonImageID = APIUtility.GetInt(emoticonHistoryDataDict, "emoticonId");
            emoticonHistoryData.emoticonUsedCounter = APIUtility.GetInt(emoticonHistoryDataDict, "count");

            historyData.EmoticonHistory.Add(emoticonHistoryData);
        }

        result.historyData = historyData;

        Dictionary<string, object> customDictionary = rootDict.ContainsKey("custom") ? rootDict["custom"] as Dictionary<string, object> : null;

        return result;
    }
}
