/*
 * Drives the record tab of the profile screen and its edit popup. SetData fills the statistics
 * texts and badge images from a PokerProfileData. In the edit popup the user picks a photo, either
 * from the gallery through UM_Camera or from a local file path, and picks a title. Each picked
 * image becomes RGB24, is scaled down to fit StaticData's maximum resolution, and is shown only in
 * the edit preview. BtnOKPopup then posts the nickname, title id and preview photo as a form. On a
 * status 1 reply, the callback writes avatar, title and achievement id into StaticData, reloads
 * both photos, refreshes the badges and saves. The chosen title is shared with PlayerProfileSystem
 * through its chosenTitle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerProfileRecordSystem : MonoBehaviour
{
    public Image playerPhoto;
    public Image playerBadge;
    public Text playerID, playerTitle, playerUsername, chipSilver, chipGold, chipDiamond, highestWin, totalGames, winRatio, bestCard, 
    sngEntries, sngWin, sngWinRatio, sngBiggestWin, sngTrophyGold, sngTrophySilver, sngTrophyBronze,
    tournTotalGamesDaily, tournTotalGamesWeekly, tournTotalGamesMonthly, tournWinRatio, tournBiggestWin, tournBiggestTournament, tournBestCard;

    public Image EditPhoto;
    public InputField EditUsername;
    public Image titleBadgePopUp;
    public Text titleNamePopUp;

    public GameObject loading;
    public GameObject loadingEdit;

    /// <summary>
    /// Filled by GetChipValue from StaticData.listStaticCurrency, matched by currency id 1, 2 and
    /// 3; each starts at 0 until a matching entry is found.
    /// </summary>
    private long silverLong, goldLong, diamondLong;

    public PokerProfileCustomizeAllListData CustomizeList;

    // LoadTitleManager
    private List<GameObject> listCreateGameObj = new List<GameObject>();
    /// <summary>
    /// One instance of this prefab is made per title under parentListTitle; the made rows are kept
    /// in a list so a rebuild can destroy them first.
    /// </summary>
    public GameObject prefabListTitle;
    public Transform parentListTitle;
    public GameObject gameobjectParentTitle;
    
    /// <summary>
    /// Takes the title list by reference from StaticData.ListTitle, which the profile callback
    /// fills before it calls this, then rebuilds the rows from it.
    /// </summary>
    public void Init()
    {
        CustomizeList.TitleList = StaticData.ListTitle;
        CreateListTitleAchievement();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler on the camera
    /// singleton per enable, so a picked image is not delivered twice or to a disabled object.
    /// </summary>
    void OnEnable()
    {
        SA.Common.Pattern.Singleton<UM_Camera>.Instance.OnImagePicked += OnImageLoad;
    }

    void OnDisable()
    {
        SA.Common.Pattern.Singleton<UM_Camera>.Instance.OnImagePicked -= OnImageLoad;
    }

    /// <summary>
    /// Copies the shown name and title into the popup every time it opens, so edits left from an
    /// earlier, cancelled opening are discarded.
    /// </summary>
    public void BtnOpenEditProfile()
    {
        PlayerProfileSystem.instance.OpenPopupEditProfile();
        EditUsername.text = playerUsername.text;
        titleNamePopUp.text = playerTitle.text;
    }

    /// <summary>
    /// Putting the shown photo back into the preview drops any picked but unsent image.
    /// </summary>
    public void BtnClosePopup()
    {
        PlayerProfileSystem.instance.DefaultPopupCondition();
        EditPhoto.sprite = playerPhoto.sprite;
    }

    /// <summary>
    /// The picked image arrives later through the OnImagePicked event in OnImageLoad, not as a
    /// return value.
    /// </summary>
    public void BtnChangePopup()
    {
        SA.Common.Pattern.Singleton<UM_Camera>.Instance.GetImageFromGallery();
    }

    /// <summary>
    /// A name under four characters, such as "abc", only shows a popup and sends nothing; the
    /// length counts every character of the raw text, spaces included.
    /// </summary>
    public void BtnOKPopup()
    {
        if(EditUsername.text.Length < 4)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "profile_popup_btn_ok", "btn_ok", null);
            return;
        }

        UploadDataToServer();
    }

    /// <summary>
    /// Destroys every tracked row and then empties the list, so a later rebuild starts from zero
    /// rows.
    /// </summary>
    private void ClearListTitleAchievement()
    {
        int leng = listCreateGameObj.Count;

        for (int i = 0; i < leng; i++)
        {
            Destroy(listCreateGameObj[i]);
        }
        listCreateGameObj.Clear();
    }

    /// <summary>
    /// Appends six titles with ids 1 to 6, all marked not in use, to whatever the list already
    /// holds; it does not replace it.
    /// </summary>
    private void dummyListTitle()
    {
        PokerProfileCustomizeTitleData titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 1;
        titleData.titleName = "brave";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);

        titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 2;
        titleData.titleName = "Great";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);

        titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 3;
        titleData.titleName = "Cool";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);
        
        titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 4;
        titleData.titleName = "Hooohhhhh";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);

        titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 5;
        titleData.titleName = "Uohhh";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);

        titleData = new PokerProfileCustomizeTitleData();
        titleData.titleID = 6;
        titleData.titleName = "Bad";
        titleData.inUsing = false;
        CustomizeList.TitleList.Add(titleData);
    }

    /// <summary>
    /// Rows appear in the same order as TitleList; the old rows are cleared first so repeated calls
    /// do not stack duplicates.
    /// </summary>
    public void CreateListTitleAchievement()
    {
        Debug.Log("Generate List Title");

        ClearListTitleAchievement();

        GameObject obj;
        int leng = CustomizeList.TitleList.Count;

        for(int i= 0; i < leng; i++)
        {
            obj = Instantiate(prefabListTitle);
            // SetParent keeps the world transform by default, so local position, rotation and
            // scale are reset right after to give every row the same placement inside the parent.
            obj.transform.SetParent(parentListTitle);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // Each row gets its title data and gameobjectParentTitle, which the row component uses
            // when the title is selected.
            obj.GetComponent<ProfileCustomizeTitleList>().Init(CustomizeList.TitleList[i], gameobjectParentTitle);
            Debug.Log("achievement id to be generated : "+ CustomizeList.TitleList[i].achievementId);
            listCreateGameObj.Add(obj);
        }

    }

    public void BtnOpenTitlePopUpRecord()
    {
        PlayerProfileSystem.instance.OpenPopupTitle();
    }

    /// <summary>
    /// Closing without confirming reopens the edit popup and puts the displayed title back into
    /// chosenTitle: its name, and title id 0, so the upload sends the current title.
    /// </summary>
    public void BtnCloseTitlePopUpRecord()
    {
        PlayerProfileSystem.instance.DefaultPopupCondition();
        PlayerProfileSystem.instance.OpenPopupEditProfile();

        PlayerProfileSystem.instance.chosenTitle.titleName = playerTitle.text;
        PlayerProfileSystem.instance.chosenTitle.titleID = 0;
    }

    /// <summary>
    /// Confirms the title choice. It reopens the edit popup, shows the chosen name and looks up the
    /// badge by achievementId in StaticData.badgeList. The first match ends the search; a keyword
    /// of "0" or no match leaves the badge image as it was. Nothing is sent to the server until
    /// BtnOKPopup.
    /// </summary>
    public void BtnOKTitlePopUpRecord()
    {
        PlayerProfileSystem.instance.DefaultPopupCondition();
        PlayerProfileSystem.instance.OpenPopupEditProfile();

        titleNamePopUp.text = PlayerProfileSystem.instance.chosenTitle.titleName;

        Debug.Log("choosen achievement Id OK : " + PlayerProfileSystem.instance.chosenTitle.achievementId);

        List<BadgeAchievementData> badgelist = StaticData.badgeList;
        int leng = badgelist.Count;

        for(int i = 0; i < leng; i++)
        {
            if(badgelist[i].id == PlayerProfileSystem.instance.chosenTitle.achievementId)
            {
                Debug.Log("Found achievement data");
                if(badgelist[i].keyword != "0")
                {
                    Debug.Log("get badge keyword");
                    titleBadgePopUp.sprite = BadgeManager.instance.LoadSprite(badgelist[i].keyword);
                    titleBadgePopUp.enabled = true;
                    Debug.Log("keyword : "+ badgelist[i].keyword);

                }
                break;
            }
        }
    }

    /// <summary>
    /// Callback given to CoreAPI.LoadImage in SetData; setting both images keeps the edit preview
    /// equal to the shown photo at load time.
    /// </summary>
    public void InitProfilePicture(Sprite sp)
    {
        playerPhoto.sprite = sp;
        EditPhoto.sprite = sp;
    }

    /// <summary>
    /// Sets the shown badge and the popup badge together so they match.
    /// </summary>
    public void InitProfileBadge(Sprite sp)
    {
        playerBadge.sprite = sp;
        titleBadgePopUp.sprite = sp;
    }

    /// <summary>
    /// Handles a gallery pick. Both photos are hidden behind the loading indicators while the
    /// texture is converted and possibly scaled. Only the edit preview receives the result; the
    /// shown photo changes only after a successful upload.
    /// </summary>
    private void OnImageLoad(UM_ImagePickResult result)
    {
        loading.SetActive(true);
        loadingEdit.SetActive(true);

        playerPhoto.gameObject.SetActive(false);
        EditPhoto.gameObject.SetActive(false);

        Texture2D primaryTexture = GlobalUtility.ChangeTextureFormat(result.image, TextureFormat.RGB24);
        Texture2D resizedTexture;

        if (primaryTexture.width > StaticData.maxWidthResolution || primaryTexture.height > StaticData.maxHeightResolution) //// Resolusi kebesaran, scale down
        {
            float widthRatio = (float)StaticData.maxWidthResolution / primaryTexture.width;
            float heightRatio = (float)StaticData.maxHeightResolution / primaryTexture.height;

            // The smaller ratio is applied to both sides so each fits and the aspect ratio is
            // kept. For example, with limits of 512 by 512 and a 2048 by 1024 picture, the ratios
            // are 0.25 and 0.5, and 0.25 gives 512 by 256.
            if (widthRatio < heightRatio)
            {
                resizedTexture = GlobalUtility.ScaleTexture(primaryTexture, (int)(primaryTexture.width * widthRatio), (int)(primaryTexture.height * widthRatio));
            } 
            else
            {
                resizedTexture = GlobalUtility.ScaleTexture(primaryTexture, (int)(primaryTexture.width * heightRatio), (int)(primaryTexture.height * heightRatio));
            }
            // The converted texture is released only when a scaled copy replaced it; in the other
            // branch it is the sprite's own texture and must stay alive.
            Destroy(primaryTexture);
        }
        else
        {
            resizedTexture = primaryTexture;
        }

        // The rect spans the whole texture and the pivot is its center.
        Sprite sp = Sprite.Create(resizedTexture, new Rect(0.0f, 0.0f, resizedTexture.width, resizedTexture.height), new Vector2(0.5f, 0.5f));

        loading.SetActive(false);
        loadingEdit.SetActive(false);
                
        playerPhoto.gameObject.SetActive(true);
        EditPhoto.gameObject.SetActive(true);

        // Only the preview changes here, and the upload later reads its pixels from this sprite.
        EditPhoto.sprite = sp;
        
    }

    public void LoadImageChar(string path)
    {
        StartCoroutine(LoadSprite(path));
    }

    private IEnumerator LoadSprite(string path)
    {
        loading.SetActive(true);
        loadingEdit.SetActive(true);
        
        playerPhoto.gameObject.SetActive(false);
        EditPhoto.gameObject.SetActive(false);

        string filePath = "file://" + path;
        WWW www = new WWW(filePath);
        yield return www;
        // The texture is taken only after the yield, once the load has finished, and the WWW
        // object is disposed right after.
        Texture2D originalTexture = www.texture;
        www.Dispose();

        Texture2D rgb24Texture = GlobalUtility.ChangeTextureFormat(originalTexture, TextureFormat.RGB24);
        Texture2D rescaledTexture;
        
        // Same fit-inside scaling as in OnImageLoad: when either side exceeds the limit, both
        // sides are multiplied by the smaller of the two ratios.
        if (rgb24Texture.width > StaticData.maxWidthResolution || rgb24Texture.height > StaticData.maxHeightResolution) //// Resolusi kebesaran, scale down
        {
            float widthRatio = (float)StaticData.maxWidthResolution / rgb24Texture.width;
            float heightRatio = (float)StaticData.maxHeightResolution / rgb24Texture.height;

            if (widthRatio < heightRatio)
            {
                rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * widthRatio), (int)(rgb24Texture.height * widthRatio));

            } 
            else
            {
                rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * heightRatio), (int)(rgb24Texture.height * heightRatio));
                
            }
        }
        else
        {
            rescaledTexture = rgb24Texture;
        }

        Sprite sp = Sprite.Create(rescaledTexture, new Rect(0.0f, 0.0f, rescaledTexture.width, rescaledTexture.height), new Vector2(0.5f, 0.5f));

        loading.SetActive(false);
        loadingEdit.SetActive(false);
        
        playerPhoto.gameObject.SetActive(true);
        EditPhoto.gameObject.SetActive(true);

        EditPhoto.sprite = sp;
    }

    /// <summary>
    /// Same gallery request as BtnChangePopup, so the result again lands in OnImageLoad.
    /// </summary>
    public void BrowseGalery()
    {

        SA.Common.Pattern.Singleton<UM_Camera>.Instance.GetImageFromGallery();
    }

    /// <summary>
    /// Fills the record tab from one PokerProfileData. The avatar load is started first and
    /// completes later through InitProfilePicture. The badge is found by the same badgeList search
    /// used elsewhere, and the rest of the fields are copied to texts.
    /// </summary>
    public void SetData(PokerProfileData data)
    {
        StartCoroutine(CoreAPI.instance.LoadImage(data.profileURLPhoto, InitProfilePicture, null));

        Debug.Log("data.achievement id : "+ data.achievementId);
        // An achievement id of 0 or less means no badge, so both badge images are hidden; any other
        // shows them.
        if(data.achievementId > 0)
        {
            playerBadge.enabled = true;
            titleBadgePopUp.enabled = true;

            List<BadgeAchievementData> badgelist = StaticData.badgeList;
            int leng = badgelist.Count;
            for(int i = 0; i < leng; i++)
            {
                // Only the first entry with a matching id is used; when its keyword is "0" both
                // images are enabled but keep their current sprite.
                if(badgelist[i].id == data.achievementId)
                {
                    Debug.Log("Found achievement data");
                    if(badgelist[i].keyword != "0")
                    {
                        Debug.Log("get badge keyword");
                        playerBadge.sprite = BadgeManager.instance.LoadSprite(badgelist[i].keyword);
                        titleBadgePopUp.sprite = BadgeManager.instance.LoadSprite(badgelist[i].keyword);
                        Debug.Log("keyword : "+ badgelist[i].keyword);
                    }
                    
                    break;
                }
            }
        }
        else
        {
            playerBadge.enabled = false;
            titleBadgePopUp.enabled = false;
        }

        Debug.Log("data.badgeUrl :"+ data.badgeUrl);

        // No separator is added, so profile id 123 shows as "ID123".
        playerID.text = "ID" + data.profileID.ToString();
        playerTitle.text = data.titleName;
        titleNamePopUp.text = "asdasdasdasdas";
        chipSilver.text = data.silverCoin.ToString();
        chipGold.text = data.goldCoin.ToString();
        chipDiamond.text = data.diamondCoin.ToString();
        playerUsername.text = data.profileName;
        // Only the highest win goes through CurrencyFormater; the other counts are plain ToString.
        highestWin.text = GlobalUtility.CurrencyFormater(data.profileHighestWin);
        totalGames.text = data.profileTotalGames.ToString();
        winRatio.text = data.profileWinRatio.ToString();
        bestCard.text = data.profileBestCard.ToString();

        sngEntries.text = data.entries.ToString();
        sngWin.text = data.win.ToString();
        // Only the sit-and-go ratio gets a percent sign, so 45 shows as "45%". The tournament
        // ratio below is shown bare.
        sngWinRatio.text = data.winRatio.ToString() + "%";
        // These values are already strings and are shown exactly as they came.
        sngBiggestWin.text = data.biggestWin;
        sngTrophyGold.text = data.goldWinCount.ToString();
        sngTrophySilver.text = data.silverWinCount.ToString();
        sngTrophyBronze.text = data.bronzeWinCount.ToString();

        tournTotalGamesDaily.text = data.dailyTournament.ToString();
        tournTotalGamesWeekly.text = data.weeklyTournament.ToString();
        tournTotalGamesMonthly.text = data.monthlyTournament.ToString();
        tournWinRatio.text = data.winRatioTournament.ToString();
        tournBiggestWin.text = data.biggestWinTournament;
        tournBiggestTournament.text = data.biggestTournament;
        tournBestCard.text = data.bestCardTournament;

        // This runs after every other field is set, so the popup title ends up showing
        // chosenTitle's name, replacing the text set earlier in this method.
        titleNamePopUp.text = PlayerProfileSystem.instance.chosenTitle.titleName;
    }

    /// <summary>
    /// Scans every currency entry; ids other than 1 to 3 are skipped, a later entry with the same
    /// id overwrites an earlier one, and a missing id leaves the field's previous value.
    /// </summary>
    private void GetChipValue()
    {
        int c = StaticData.listStaticCurrency.Count;

        for(int i = 0; i < c; i++)
        {
            if(StaticData.listStaticCurrency[i].id == 1)
            {
                silverLong = StaticData.listStaticCurrency[i].value;
            }
        
            if(StaticData.listStaticCurrency[i].id == 2)
            {
                goldLong = StaticData.listStaticCurrency[i].value;
            }

            if(StaticData.listStaticCurrency[i].id == 3)
            {
                diamondLong = StaticData.listStaticCurrency[i].value;
            }
        }
    }

    /// <summary>
    /// Takes the chip texts from the shared StaticData currency list, not from profile data, so
    /// they match what the rest of the game holds.
    /// </summary>
    private void SetChips()
    {
        GetChipValue();
        
        chipSilver.text = silverLong.ToString();
        chipGold.text = goldLong.ToString();
        chipDiamond.text = diamondLong.ToString();
    }

    /// <summary>
    /// Builds the axhUpdateAvatar.php form. With encryption on, each value is sent encrypted along
    /// with its iv field. The code reads encryptionResult by position: 0 holds the nickname and 1
    /// the title id, so the nickname must be added first. The loading rotation shown here is hidden
    /// in UploadAPICallback.
    /// </summary>
    private void UploadDataToServer()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest req = new APIRequest();
        req.apiName = "axhUpdateAvatar.php";

        List<SecurityEncryptionData> encryptionResult = new List<SecurityEncryptionData>();
        if(NetworkConfig.IsUsingEncryption)
        {
            encryptionResult.Add(SecurityEncryptionUtility.Encrypt(EditUsername.text.ToString()));
            req.formData.AddField("nickName", encryptionResult[0].encrypted);
            req.formData.AddField("ivNickName", encryptionResult[0].iv);
        }
        else
        {
            req.formData.AddField("nickName", EditUsername.text);

        }

        // A titleID of 0 means the title was not changed, so the current StaticData.titleId is
        // sent instead.
        if(PlayerProfileSystem.instance.chosenTitle.titleID == 0)
        {
            Debug.Log("no need update");

            if(NetworkConfig.IsUsingEncryption)
            {
                encryptionResult.Add(SecurityEncryptionUtility.Encrypt(StaticData.titleId.ToString()));
                req.formData.AddField("titleId", encryptionResult[1].encrypted);
                req.formData.AddField("ivTitleId", encryptionResult[1].iv);
            }
            else
            {
                req.formData.AddField("titleId", StaticData.titleId);
            }
        }
        else
        {
            if(NetworkConfig.IsUsingEncryption)
            {
                encryptionResult.Add(SecurityEncryptionUtility.Encrypt(PlayerProfileSystem.instance.chosenTitle.titleID.ToString()));
                req.formData.AddField("titleId", encryptionResult[1].encrypted);
                req.formData.AddField("ivTitleId", encryptionResult[1].iv);

            }
            else
            {
                req.formData.AddField("titleId", PlayerProfileSystem.instance.chosenTitle.titleID);
            }

            Debug.Log("update title");
        }

        req.callback = UploadAPICallback;
        req.parser = UploadAPIParser;
        // Clearing is done only after the encrypted strings were copied into the form, so the
        // request is unaffected.
        encryptionResult.Clear();

        // The preview sprite is always uploaded as JPEG, even when the photo was not changed.
        Texture2D texture2D = ImageUtility.GetTextureFromSprite(EditPhoto.sprite);
        req.formData.AddBinaryData("fileImage", texture2D.EncodeToJPG(), "profile_picture", "text/plain");

        StartCoroutine(CoreAPI.instance.SendRequestToServer(req));
    }

    /// <summary>
    /// Maps the update reply into an EditProfileAPIResponse. The badge path comes from the
    /// "titlePath" key and the achievement id from "achivement_id", keys spelled as the server
    /// sends them.
    /// </summary>
    private APIResponse UploadAPIParser(string jsonText)
    {
        EditProfileAPIResponse result = new EditProfileAPIResponse();
        Dictionary<string, object> rootDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
                Debug.Log(jsonText);

        result.status = APIUtility.GetInt(rootDict, "status");
        result.message = APIUtility.GetString(rootDict, "message");
        result.nickName = APIUtility.GetString(rootDict, "nickName");
        result.avatar = APIUtility.GetString(rootDict, "avatar");
        result.titleName = APIUtility.GetString(rootDict, "titleName");
        result.badgeUrl = APIUtility.GetString(rootDict, "titlePath");
        result.titleId = APIUtility.GetInt(rootDict, "titleId");
        result.achievementId = APIUtility.GetInt(rootDict, "achivement_id");

        return result;
    }

    /// <summary>
    /// A transport error shows a generic upload-error popup. A reply with status 1 applies the
    /// changes, and any other status shows the server's message in the popup.
    /// </summary>
    private void UploadAPICallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if(response.isError) {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "profile_error_upload", "btn_ok", null);
            return;
        }

        EditProfileAPIResponse res = (EditProfileAPIResponse)response;

        if (res.status == 1)
        {
            PokerProfileData tempData = new PokerProfileData();

            StaticData.playerAvatar = res.avatar;
            StaticData.titleName = res.titleName;
            StaticData.achievememtId = res.achievementId;

            if (!string.IsNullOrEmpty(res.badgeUrl))
            {
                // Builds a full http URL from the backend address and the returned relative path;
                // an empty path leaves the previous StaticData.playerBadge as it was.
                StaticData.playerBadge = "http://" + NetworkConfig.backendIPAddress + res.badgeUrl;
            }

            playerUsername.text = res.nickName;
            playerTitle.text = res.titleName;
            StaticData.titleId = res.titleId;

            // Both images reload from the avatar URL the server returned, so the shown photo
            // reflects what was stored rather than the local preview.
            StartCoroutine(CoreAPI.instance.LoadImage(StaticData.playerAvatar, null, playerPhoto));
            StartCoroutine(CoreAPI.instance.LoadImage(StaticData.playerAvatar, null, EditPhoto));

            // Same badge rule as SetData. A positive achievement id enables both badges, and the
            // first matching badgeList entry with a keyword other than "0" sets their sprite. Zero
            // or below clears the stored badge URL and hides both.
            if(res.achievementId > 0)
            {
                playerBadge.enabled = true;
                titleBadgePopUp.enabled = true;

                List<BadgeAchievementData> MyBadgelist = StaticData.badgeList;
                int l = MyBadgelist.Count;
                for(int i = 0; i < l; i++)
                {
                    if(MyBadgelist[i].id == res.achievementId)
                    {
                        Debug.Log("Found achievement data");
                        if(MyBadgelist[i].keyword != "0")
                        {
                            Debug.Log("get badge keyword");
                            playerBadge.sprite = BadgeManager.instance.LoadSprite(MyBadgelist[i].keyword);
                            titleBadgePopUp.sprite = BadgeManager.instance.LoadSprite(MyBadgelist[i].keyword);
                            Debug.Log("keyword : "+ MyBadgelist[i].keyword);
    
                        }
                        
                        break;
                    }
                }
            }
            else
            {
                StaticData.playerBadge = null;
                playerBadge.enabled = false;
                titleBadgePopUp.enabled = false;
            }

            // Popups close and GlobalUtility.SaveData runs only on this success path.
            PlayerProfileSystem.instance.DefaultPopupCondition();
            GlobalUtility.SaveData();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", res.message, "btn_ok", null);
        }
        
    }

}
