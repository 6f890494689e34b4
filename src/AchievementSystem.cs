/*
 * Shows the player's achievements in two tabs, one for entries that carry a title badge and one
 * for coin-only entries, and handles claiming their rewards. On start it fetches the full list
 * from the server; the parser splits entries by title id into two static lists, and the callback
 * rebuilds rows for whichever tab isTitle names. Clicking a row stores it in selectedAchievement
 * and fills the reward panel. The claim button posts that achievement, and the reply updates
 * currencies, picks a coin image by reward size, and schedules panel animations with Invoke before
 * fetching the list again.
 */
using CasinoMiniJSON;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AchievementSystem : MonoBehaviour
{
    [Header("PREFAB")]
    public Transform parentPosition;
    /// <summary>
    /// Row template cloned once per achievement; it must carry a PrefabAchievement component,
    /// because Init is called on it.
    /// </summary>
    public GameObject prefabAchievement;

    [Header("REWARDS")]
    public GameObject rewardContainer;
    public GameObject rewardTitle;
    public GameObject rewardCoin;
    /// <summary>
    /// At most one of rewardClaimOn, rewardClaimOff and rewardOverlay is shown at a time, chosen in
    /// Reward by the selected achievement's status.
    /// </summary>
    public GameObject rewardClaimOn;
    public GameObject rewardClaimOff;
    public GameObject rewardOverlay;

    public Image imgRewardTitle;
    public Image imgRewardCoin;

    public Text txtRewardTitle;
    public Text txtRewardCoin;

    [Header("ANIMATIONS")]
    public GameObject claimedReward;
    public GameObject panelTitle;
    public GameObject panelCoin;

    public Image imgBadge;
    public Text txtTitle;
    public Text txtCoin;

    // ANIMATION COIN
    public Image coinImageSilverSmall;
    public Image coinImageSilverMedium;
    public Image coinImageSilverLarge;

    public Image coinImageGoldSmall;
    public Image coinImageGoldMedium;
    public Image coinImageGoldLarge;

    public Image coinImageDiamondSmall;
    public Image coinImageDiamondMedium;
    public Image coinImageDiamondLarge;

    [Header("MISC")]
    public ScrollRect scrollRect;
    public ArrowRectScroll arrow;

    //list
    private List<GameObject> listCreatedObject = new List<GameObject>();

    //title/coin
    bool isTitle;

    /// <summary>
    /// Set by a row click through ListCallback; Reward and ClaimReward read it, so a claim needs a
    /// row to have been selected first.
    /// </summary>
    AchievementData selectedAchievement;

    private void Start()
    {
        // Set before the fetch so the first list built after the reply is the title tab.
        isTitle = true;
        GetAllAchievement();
    }

    private void ClearList()
    {
        // Destroys every row from the previous build, then empties the list so the next build
        // starts from zero entries.
        for (int i = listCreatedObject.Count, j = 0; j < i; j++)
        {
            Destroy(listCreatedObject[j]);
        }

        listCreatedObject.Clear();
    }

    private void CreateTitle()
    {
        ClearList();

        // A normalized position of 1 is the top of the scroll view, so each rebuilt list starts
        // scrolled to its first row.
        scrollRect.verticalNormalizedPosition = 1;
        arrow.ResetArrowVertical();

        for (int i = StaticData.listAchievementDataTitle.Count, j = 0; j < i; j++)
        {
            GameObject objPrefab = Instantiate(prefabAchievement);
            // After parenting, local position, rotation and scale are reset so the clone sits
            // under parentPosition without keeping the template's transform.
            objPrefab.transform.SetParent(parentPosition);
            objPrefab.transform.localPosition = Vector3.zero;
            objPrefab.transform.localEulerAngles = Vector3.zero;
            objPrefab.transform.localScale = Vector3.one;

            // Each row gets its data and ListCallback, which it uses to report a click back here.
            objPrefab.GetComponent<PrefabAchievement>().Init(StaticData.listAchievementDataTitle[j], ListCallback);
            listCreatedObject.Add(objPrefab);
        }
    }

    private void CreateCoin()
    {
        // Same build as CreateTitle but from the coin-only list; both share ListCallback and
        // listCreatedObject.
        ClearList();

        scrollRect.verticalNormalizedPosition = 1;
        arrow.ResetArrowVertical();

        for (int i = StaticData.listAchievementDataCoins.Count, j = 0; j < i; j++)
        {
            GameObject objPrefab = Instantiate(prefabAchievement);
            objPrefab.transform.SetParent(parentPosition);
            objPrefab.transform.localPosition = Vector3.zero;
            objPrefab.transform.localEulerAngles = Vector3.zero;
            objPrefab.transform.localScale = Vector3.one;

            objPrefab.GetComponent<PrefabAchievement>().Init(StaticData.listAchievementDataCoins[j], ListCallback);
            listCreatedObject.Add(objPrefab);
        }
    }

    private void ListCallback(AchievementData data)
    {
        selectedAchievement = data;

        // The previously highlighted row, held in shared static state, is unhighlighted before the
        // new selection's reward is shown.
        if(StaticData.overlaySelected != null)
        {
            StaticData.overlaySelected.GetComponent<PrefabAchievement>().SetSelected(false);
        }

        Reward();
    }

    private void Reward()
    {
        rewardContainer.SetActive(true);
        rewardCoin.SetActive(true);
        // The chip type enum is passed as its integer value to pick the currency sprite.
        GlobalSystem.instance.SpriteChipFormatter(imgRewardCoin, (int)selectedAchievement.chipType);
        txtRewardCoin.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, selectedAchievement.chipReward.ToString());

        if (selectedAchievement.hasTitle)
        {
            rewardTitle.SetActive(true);
            txtRewardTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, selectedAchievement.achievementTitle);

            // Finds the badge whose id equals the achievement id and stops at the first match; a
            // keyword of "0" leaves the current sprite in place.
            for (int i = StaticData.badgeList.Count, j = 0; j < i; j++)
            {
                if (StaticData.badgeList[j].id == selectedAchievement.achievementID)
                {
                    if (StaticData.badgeList[j].keyword != "0")
                    {
                        imgRewardTitle.sprite = BadgeManager.instance.LoadSprite(StaticData.badgeList[j].keyword);
                    }
                    break;
                }
            }
        }
        else
        {
            rewardTitle.SetActive(false);
        }

        // All three claim states are hidden first so a state from a previous selection does not
        // stay visible; a status outside the three cases leaves none shown.
        rewardClaimOn.SetActive(false);
        rewardOverlay.SetActive(false);
        rewardClaimOff.SetActive(false);

        switch (selectedAchievement.achievementStatusState)
        {
            case EnumData.AchievementStatusState.cleared:
                rewardClaimOn.SetActive(true);
                break;
            case EnumData.AchievementStatusState.clearedandclaimed:
                rewardOverlay.SetActive(true);
                break;
            case EnumData.AchievementStatusState.unclear:
                rewardClaimOff.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void BtnTitle()
    {
        // Switching tabs rebuilds the rows and hides the reward panel, since it belonged to a row
        // of the previous tab.
        CreateTitle();

        isTitle = true;

        rewardContainer.SetActive(false);
    }

    public void BtnChip()
    {
        CreateCoin();

        // Marks the coin tab so later fetches and claims use the coin-only list and animation.
        isTitle = false;

        rewardContainer.SetActive(false);
    }

    public void BtnClaim()
    {
        // Sends the claim for selectedAchievement; the UI changes only when the server reply
        // reaches ClaimRewardCallback.
        ClaimReward();
    }

    #region API
    private void GetAllAchievement()
    {
        // The spinner is hidden when the reply arrives, on success or error.
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.apiName = "axhGameAchievementList.php";
        // The parser builds an AchievementAPIResponse from the reply text, and the callback casts
        // the response back to that type.
        request.callback = GetAllAchievementCallback;
        request.parser = GetAllAchievementParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private void GetAllAchievementCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
        else
        {
            AchievementAPIResponse tempResponse = (AchievementAPIResponse)response;

            StaticData.listAchievementDataTitle = tempResponse.listAchievementBadgeData;
            StaticData.listAchievementDataCoins = tempResponse.listAchievementCoinData;

            int _idx1 = StaticData.listAchievementDataTitle.Count;
            int _idx2 = StaticData.listAchievementDataCoins.Count;

            // Counts achievements that are cleared but not yet claimed across both lists; any such
            // entry sets statusAchievement true. For example, one cleared title entry and none
            // among the coin entries gives a count of 1.
            int clearedCount = 0;

            for (int i = 0; i < StaticData.listAchievementDataTitle.Count; i++)
            {
                AchievementData data = StaticData.listAchievementDataTitle[i];

                if(data.achievementStatusState == EnumData.AchievementStatusState.cleared)
                {
                    clearedCount++;
                }
            }

            for (int i = 0; i < StaticData.listAchievementDataCoins.Count; i++)
            {
                AchievementData data = StaticData.listAchievementDataCoins[i];

                if (data.achievementStatusState == EnumData.AchievementStatusState.cleared)
                {
                    clearedCount++;
                }
            }

            if(clearedCount > 0)
            {
                StaticData.statusAchievement = true;
            }
            else
            {
                StaticData.statusAchievement = false;
            }

            // Rebuilds whichever tab is showing, so a refresh after a claim keeps the player on
            // the same tab.
            if (isTitle)
            {
                CreateTitle();
            }
            else
            {
                CreateCoin();
            }

            GlobalSystem.instance.ShowLoadingRotation(false);
        }
    }

    private APIResponse GetAllAchievementParser(string jsonText)
    {
        AchievementAPIResponse response = new AchievementAPIResponse();

        Dictionary<string, object> json = Json.Deserialize(jsonText) as Dictionary<string, object>;
        // Expects a top-level "list" array; each item becomes one AchievementData.
        List<object> listJson = json["list"] as List<object>;

        for (int i = listJson.Count, j = 0; j < i; j++)
        {
            Dictionary<string, object> data = listJson[j] as Dictionary<string, object>;
            AchievementData achievementData = new AchievementData();

            int _achievementtitleid = APIUtility.GetInt(data, "titleId");

            achievementData.achievementID = APIUtility.GetInt(data, "achievementId");
            achievementData.achievementDescription = APIUtility.GetString(data, "achievementName");
            achievementData.chipReward = APIUtility.GetInt(data, "achievementReward");
            // coinTypeId values 1, 2 and 3 map to silver, gold and diamond; any other value leaves
            // chipType at its default.
            int _coinTypeId = APIUtility.GetInt(data, "coinTypeId");
            if(_coinTypeId == 1)
            {
                achievementData.chipType = EnumData.CurrencyType.silver;
            }
            else if(_coinTypeId == 2)
            {
                achievementData.chipType = EnumData.CurrencyType.gold;
            }
            else if(_coinTypeId == 3)
            {
                achievementData.chipType = EnumData.CurrencyType.diamond;
            }
            // The numeric status is cast straight to the enum, so server values must match the
            // enum's numbering.
            achievementData.achievementStatusState = (EnumData.AchievementStatusState)APIUtility.GetInt(data, "achievementStatus");

            achievementData.currentProgress = APIUtility.GetInt(data, "memberAchievementCount");
            achievementData.maxProgress = APIUtility.GetInt(data, "achievementValue");

            achievementData.achievementTitle = APIUtility.GetString(data, "titleString");

            // A positive titleId puts the entry in the title list with hasTitle set; zero or below
            // puts it in the coin list. For example, titleId 4 goes to the title tab and titleId 0
            // goes to the coin tab.
            if (_achievementtitleid > 0)
            {
                achievementData.hasTitle = true;
                response.listAchievementBadgeData.Add(achievementData);
            }
            else
            {
                achievementData.hasTitle = false;
                response.listAchievementCoinData.Add(achievementData);
            }
        }

        return response;
    }

    private void ClaimReward()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.apiName = "axhClaimAchievement.php";

        List<SecurityEncryptionData> rSecurityEncryptionData = new List<SecurityEncryptionData>();
        // With encryption on, each value is encrypted on its own and sent with its own iv field;
        // index 0 is the member id and index 1 the achievement id, so the Add order must match the
        // indexes read below.
        if(NetworkConfig.IsUsingEncryption)
        {
            rSecurityEncryptionData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            rSecurityEncryptionData.Add(SecurityEncryptionUtility.Encrypt(selectedAchievement.achievementID.ToString()));

            request.formData.AddField("memberId", rSecurityEncryptionData[0].encrypted);
            request.formData.AddField("achievementId", rSecurityEncryptionData[1].encrypted);

            request.formData.AddField("ivMemberId", rSecurityEncryptionData[0].iv);
            request.formData.AddField("ivAchievementId", rSecurityEncryptionData[1].iv);
        }
        else
        {
            request.formData.AddField("memberId", StaticData.playerId);
            request.formData.AddField("achievementId", selectedAchievement.achievementID);
        }
        // The form fields already hold the encrypted strings, so the helper list is no longer
        // needed.
        rSecurityEncryptionData.Clear();

        request.callback = ClaimRewardCallback;
        request.parser = ClaimRewardParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private void ClaimRewardCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
        else
        {
            // The spinner is hidden before the animation starts, just as on the error path.
            GlobalSystem.instance.ShowLoadingRotation(false);
            ClaimRewardAchievementAPIResponse tempResponse = (ClaimRewardAchievementAPIResponse)response;

            // The reply carries the full currency list, which replaces the static one before the
            // HUD is refreshed.
            StaticData.listStaticCurrency = tempResponse.listCurrency;

            HUDSystem.instance.SetChips();

            // Clears every coin image first so only the one picked below is visible.
            ResetActiveCoinSprite();

            // Reward size picks the image: for silver, under 100000 is small, 100000 to 499999 is
            // medium and anything above is large; gold splits at 50000 and 100000, and diamond at
            // 25000 and 50000. For example, a silver reward of 250000 shows the medium silver
            // image. Any coin type other than 1 or 2 takes the diamond branch.
            if (tempResponse.coinType == 1)//silver
            {
                if(tempResponse.reward >= 0 && tempResponse.reward < 100000)
                {
                    coinImageSilverSmall.gameObject.SetActive(true);
                }
                else if(tempResponse.reward >= 100000 && tempResponse.reward < 500000)
                {
                    coinImageSilverMedium.gameObject.SetActive(true);
                }
                else
                {
                    coinImageSilverLarge.gameObject.SetActive(true);
                }
            }
            else if(tempResponse.coinType == 2)//gold
            {
                if (tempResponse.reward >= 0 && tempResponse.reward < 50000)
                {
                    coinImageGoldSmall.gameObject.SetActive(true);
                }
                else if (tempResponse.reward >= 50000 && tempResponse.reward < 100000)
                {
                    coinImageGoldMedium.gameObject.SetActive(true);
                }
                else
                {
                    coinImageGoldLarge.gameObject.SetActive(true);
                }
            }
            else //diamond
            {
                if (tempResponse.reward >= 0 && tempResponse.reward < 25000)
                {
                    coinImageDiamondSmall.gameObject.SetActive(true);
                }
                else if (tempResponse.reward >= 25000 && tempResponse.reward < 50000)
                {
                    coinImageDiamondMedium.gameObject.SetActive(true);
                }
                else
                {
                    coinImageDiamondLarge.gameObject.SetActive(true);
                }
            }

            if (isTitle)
            {
                txtTitle.text = tempResponse.title;
                txtCoin.text = GlobalUtility.CurrencyFormater(tempResponse.reward);

                // Same badge lookup as in Reward, but keyed by the achievement id that the server
                // returns.
                for (int i = StaticData.badgeList.Count, j = 0; j < i; j++)
                {
                    if (StaticData.badgeList[j].id == tempResponse.achievementId)
                    {
                        if (StaticData.badgeList[j].keyword != "0")
                        {
                            imgBadge.sprite = BadgeManager.instance.LoadSprite(StaticData.badgeList[j].keyword);
                        }
                        break;
                    }
                }

                claimedReward.SetActive(true);
                // Invoke calls methods by name, so renaming these methods breaks the calls. On the
                // title path the title panel appears at 0.25s and is hidden at 2.25s, the coin
                // panel appears at 2.5s and is hidden at 4.5s, and the list is fetched again at
                // 4.5s.
                Invoke("AnimateClaimRewardTitle", 0.25f);
                Invoke("AnimateClaimRewardCoin", 2.5f);
                Invoke("GetAllAchievement", 4.5f);
            }
            else
            {
                txtCoin.text = GlobalUtility.CurrencyFormater(tempResponse.reward);
                claimedReward.SetActive(true);
                // On the coin path the coin panel appears at 0.25s and is hidden at 2.25s, and the
                // list is fetched again at 2.5s.
                Invoke("AnimateClaimRewardCoin", 0.25f);
                Invoke("GetAllAchievement", 2.5f);
            }
        }
    }

    private APIResponse ClaimRewardParser(string jsonText)
    {
        ClaimRewardAchievementAPIResponse response = new ClaimRewardAchievementAPIResponse();

        Dictionary<string, object> json = Json.Deserialize(jsonText) as Dictionary<string, object>;
        // status and message sit at the top level, the reward details under "data", and the
        // currencies in the "chip" array.
        response.status = APIUtility.GetInt(json, "status");
        response.message = APIUtility.GetString(json, "message");

        Dictionary<string, object> data = json["data"] as Dictionary<string, object>;
        response.reward = APIUtility.GetInt(data, "rewards");
        response.title = APIUtility.GetString(data, "title");
        response.coinType = APIUtility.GetInt(data, "coin_type");
        response.achievementId = APIUtility.GetInt(data, "achievement_id");

        List<object> lCurrency = json["chip"] as List<object>;

        response.listCurrency = GlobalUtility.ParseCurrencyData(lCurrency);

        return response;
    }
    #endregion

    public void AnimateClaimRewardTitle()
    {
        panelTitle.SetActive(true);
        // DestroyPanelTitle hides it two seconds later.
        Invoke("DestroyPanelTitle", 2);
    }

    public void AnimateClaimRewardCoin()
    {
        panelCoin.SetActive(true);
        Invoke("DestroyPanelCoin", 2);
    }

    public void DestroyPanelCoin()
    {
        // x and y are reset to 0.2, keeping z, before the panel is hidden, so the panel has that
        // scale the next time it is shown.
        panelCoin.transform.localScale = new Vector3(0.2f, 0.2f, panelCoin.transform.localScale.z);

        panelCoin.SetActive(false);
        // Also hides the whole claim view and the reward panel; in both claim paths the coin panel
        // is the last step, so this ends the sequence.
        claimedReward.SetActive(false);
        rewardContainer.SetActive(false);
    }

    public void DestroyPanelTitle()
    {
        // Same scale reset as for the coin panel, keeping z, before hiding.
        panelTitle.transform.localScale = new Vector3(0.2f, 0.2f, panelTitle.transform.localScale.z);

        panelTitle.SetActive(false);
    }

    public void ResetActiveCoinSprite()
    {
        // Called before each claim picks its image, so images from an earlier claim do not stay
        // visible.
        coinImageSilverSmall.gameObject.SetActive(false);
        coinImageSilverMedium.gameObject.SetActive(false);
        coinImageSilverLarge.gameObject.SetActive(false);

        coinImageGoldSmall.gameObject.SetActive(false);
        coinImageGoldMedium.gameObject.SetActive(false);
        coinImageGoldLarge.gameObject.SetActive(false);

        coinImageDiamondSmall.gameObject.SetActive(false);
        coinImageDiamondMedium.gameObject.SetActive(false);
        coinImageDiamondLarge.gameObject.SetActive(false);
    }
}
