/*
 * Reward detail panel for one achievement. Init makes the row's overlay the single selected one
 * through a shared StaticData slot and shows the chip reward. When the achievement has a title, it
 * also shows that title with a badge sprite found by achievement id. For the three handled
 * statuses it shows one of the inactive claim button, the active claim button or the clear
 * overlay. claimReward sends the achievement id to the callback, and LoadImage is a separate
 * coroutine that loads a sprite from a URL or from a local cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PanelReward : MonoBehaviour {

    public GameObject panelRewardItem;
    public Image coinImage;
    public Text coinText;
    public GameObject panelRewardTitle;
    public Image titleImage;
    public Text titleText;
    public GameObject overlayClear;

    public GameObject btnClaimInactive;
    public GameObject btnClaimActive;

    AchievementData data;
    Action<int> claim;

    /// <summary>
    /// Loads a sprite from the URL, preferring a copy cached locally under the last path segment. A
    /// successful download with no cached copy is saved to that cache afterwards.
    /// </summary>
    public IEnumerator LoadImage(string url, Action<Sprite> act = null, Image targetImage = null) {
        // An empty URL ends the coroutine at once, with no callback and no change to the image.
        if (!string.IsNullOrEmpty(url)) {
            // The cache key is the last path segment; for example, a URL ending in /images/pic.png
            // gives "pic.png".
            string[] urlPart = url.Split('/');
            string imageName = urlPart[urlPart.Length - 1];
            string localFilePath = ImageUtility.GetStoredImagePath(imageName);
            
            Debug.Log("local file path: " + localFilePath);
            
            bool isLocalized = false;
            // A non-empty stored path counts as a cached copy. The URL is swapped for a file URL,
            // so the same request reads the image from disk.
            if (!string.IsNullOrEmpty(localFilePath)) {
                isLocalized = true;
                url = "file:///" + localFilePath;
            }

            WWW www = new WWW(url);
            yield return www;

            // The target's current sprite is kept so it can be restored if anything in the try
            // block throws.
            Sprite defaultSprite = new Sprite();
            if (targetImage != null) {
                defaultSprite = targetImage.sprite;
            }

            try
            {
                Sprite sp = null;
                // When the request reports an error, sp stays null, and that null is what the
                // callback and the target image receive.
                if (string.IsNullOrEmpty(www.error))
                {
                    sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                }
                if (act != null)
                {
                    act(sp);
                }
                if (targetImage != null)
                {
                    targetImage.sprite = sp;
                    Debug.Log("Image loaded");
                    GlobalSystem.instance.ShowLoadingRotation(false);
                }

                // Only successful network downloads are saved; loads from the local cache are not
                // written again.
                if (!isLocalized && string.IsNullOrEmpty(www.error)) {
                    ImageUtility.SaveImageToLocal(imageName, www.bytes);
                }
            } catch (Exception e) {
                GlobalUtility.DebugLog("Fail, cannot load image. ~ " + url + " ~ " + e.Message);
                if (targetImage != null) {
                    targetImage.sprite = defaultSprite;
                }
            }
            www.Dispose();
        }
    }

    public void Init(AchievementData dataAchievement, Action<int> claimAction, GameObject overlaySelected) {
        data = dataAchievement;
        claim = claimAction;

        Debug.Log("SET All Text in panel reward WITH UTILITY");

        // StaticData.overlaySelected holds the one overlay shown as selected across all rows. The
        // previous overlay is hidden before it is replaced, so the highlight moves to the new row.
        // If the same overlay is chosen again, it is hidden and then shown again below.
        if(StaticData.overlaySelected == null)
        {
            StaticData.overlaySelected = overlaySelected;
        }
        else
        {
            StaticData.overlaySelected.SetActive(false);
            StaticData.overlaySelected = overlaySelected;
        }
        overlaySelected.SetActive(true);

        GlobalSystem.instance.SpriteChipFormatter(coinImage, (int)data.chipType);
        coinText.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.chipReward.ToString());
        

        if (data.hasTitle) {
            panelRewardTitle.SetActive(true);

            titleText.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, data.achievementTitle);
            List<BadgeAchievementData> badgeData = StaticData.badgeList;
            // The first badge whose id matches ends the search. A keyword of "0" leaves titleImage
            // unchanged; any other keyword is written back into the data and used to load the
            // sprite.
            for (int i = 0, count = badgeData.Count; i < count; i++) {
                if (badgeData[i].id == data.achievementID) {
                    Debug.Log("Found achievement data"); 
                    if (badgeData[i].keyword != "0") {
                        Debug.Log("get badge keyword"); 
                        data.badgeKeyword = badgeData[i].keyword;
                        titleImage.sprite = BadgeManager.instance.LoadSprite(data.badgeKeyword);
                        Debug.Log("keyword : " + data.badgeKeyword);
                    } 
                    break;
                }
            }
        }
        else {
            panelRewardTitle.SetActive(false);
        }

		// Each handled status first hides all three elements so that only one is left visible. Any
		// other status leaves them as they were.
		switch (data.achievementStatusState)
		{
            case EnumData.AchievementStatusState.unclear:
                hideOverlayAndButton();
                btnClaimInactive.SetActive(true);
                break;
            case EnumData.AchievementStatusState.cleared:
                hideOverlayAndButton();
                btnClaimActive.SetActive(true);
                break;
            case EnumData.AchievementStatusState.clearedandclaimed:
                hideOverlayAndButton();
                overlayClear.SetActive(true);
                break;
		}
    }
    
    void hideOverlayAndButton()
    {
        overlayClear.SetActive(false);
        btnClaimActive.SetActive(false);
        btnClaimInactive.SetActive(false);
    }

    public void claimReward () {
        Debug.Log("Claim reward for Achievement Name : " + data.achievementDescription);
        // The callback is invoked without a null check, so Init must run first with a non-null
        // action.
        claim(data.achievementID);
    }
}
