/*
 * Fills one achievement row with a gold title, a white description and a current/max progress
 * count such as 3/10.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListAchievement : MonoBehaviour {

	public Text achievementTitle;
	public Text achievementDescription;
	public Text progress;
	public Text txtTitleBadge;
	public Image badgeIcon;
	public GameObject overlayClear;

	AchievementData data;

	public void Init(AchievementData dataAchievement)
	{
		data = dataAchievement;
		achievementTitle.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.gold, data.achievementTitle);
		achievementDescription.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, data.achievementDescription);
		progress.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, data.currentProgress.ToString () + "/" + data.maxProgress.ToString ());
		// Only the cleared-and-claimed state changes the overlay, and Init only ever turns it on,
		// never off, so a row that had it on keeps it.
		if (data.achievementStatusState == EnumData.AchievementStatusState.clearedandclaimed) {
			overlayClear.SetActive (true);
		}
	}
		
}
