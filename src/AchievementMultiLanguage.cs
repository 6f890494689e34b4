/*
 * Localises the achievement screen's labels once, when Unity first runs Start on this component.
 * Each Text field is assigned in the Inspector and is passed with a fixed key to
 * LanguageManager.instance.SafeTranslateText. Nothing in this class changes the labels again
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementMultiLanguage : MonoBehaviour {

	// Achievement
	public Text achievementBtnChip;
	public Text achievementBtnClaim;
	public Text achievementBtnClaimInactive;
	public Text achievementBtnTitleChips;
	public Text achivementLogo;
	public Text achievementRewardsTitle;
	// End Achievement

	// Use this for initialization
	void Start ()
	{
		// LanguageManager.instance must already exist when this Start runs, because every call
		// goes through it.
		LanguageManager.instance.SafeTranslateText(achievementBtnChip, "achievement_btn_chip");
		LanguageManager.instance.SafeTranslateText(achievementBtnClaim, "achievement_btn_claim");
		LanguageManager.instance.SafeTranslateText(achievementBtnClaimInactive, "achievement_btn_claim_inactive");
		LanguageManager.instance.SafeTranslateText(achievementBtnTitleChips, "achievement_btn_titlechips");
		LanguageManager.instance.SafeTranslateText(achivementLogo, "achievement_logo");
		LanguageManager.instance.SafeTranslateText(achievementRewardsTitle, "achievement_rewards_title");
	}

	}
