using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the achievement list. Pressing it hands its achievement to the list, which clears the
/// previous selection, and then marks this row as the one selected.
/// </summary>
public class PrefabAchievement : MonoBehaviour
{
    public Text achievementTitle;
    public Text achievementDescription;
    public Text progress;
    public GameObject overlayClear;
    public GameObject overlaySelected;

    AchievementData data;
    Action<AchievementData> callback;

    public void Init(AchievementData dataAchievement, Action<AchievementData> callbackAction)
    {
        data = dataAchievement;
        callback = callbackAction;

        achievementTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, data.achievementTitle);
        achievementDescription.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.achievementDescription);
        progress.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, GlobalUtility.CurrencyFormater(data.currentProgress) + "/" + GlobalUtility.CurrencyFormater(data.maxProgress));
        overlayClear.SetActive(data.achievementStatusState == EnumData.AchievementStatusState.clearedandclaimed);
        SetSelected(false);
    }

    public void BtnSelect()
    {
        callback(data);
        SetSelected(true);
        StaticData.overlaySelected = gameObject;
    }

    public void SetSelected(bool isSelected)
    {
        overlaySelected.SetActive(isSelected);
    }
}
