/*
 * Holds one achievement's progress, limits, text, badge and chip reward in public fields on a
 * Unity component, so Unity serializes them and other scripts read or set them directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small Data class
/// Store Data important for Achievement
/// </summary>
[System.Serializable]
public class AchievementData : MonoBehaviour
{
	public int achievementID;

	public int currentProgress;

	public int maxProgress;

	public string achievementTitle;

	public string achievementDescription;

	public string stringTitleBadge;

	public string badgeKeyword;

	public string urlBadge;

	public bool isClearFlag = false;

	public Image imageBadge;

	public EnumData.AchievementStatusState achievementStatusState;

	public bool hasTitle;

	public int chipReward;

	public EnumData.CurrencyType chipType;
}
