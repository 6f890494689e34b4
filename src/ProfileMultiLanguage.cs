/*
 * Translates the labels of the profile screen once, when the component starts. These cover the
 * stats panels for cash games, sit and go and tournaments, the history panel, and the frame, title
 * and profile edit popups. Each assigned Text is passed with its string key to
 * LanguageManager.instance.SafeTranslateText. Nothing else in the class reads or changes the
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileMultiLanguage : MonoBehaviour
{
    public Text profileToggleRecord;
    public Text profileToggleHistory;
    public Text profileSilverChip;
    public Text profileGoldChip;
    public Text profileDiamondChip;
    public Text highestWin;
    public Text totalGames;
    public Text winRatio;
    public Text bestCard;
    public Text profileBtnEditProfile;
    public Text profileTitleSitngo;
    public Text profileSitngoEntries;
    public Text profileSitngoWin;
    public Text winRatioSitngo;
    public Text profileBiggestWin;
    public Text profileTitleTourn;
    public Text totalGamesTourn;
    public Text winRatioTourn;
    public Text profileBiggestWinTourn;
    public Text profileBiggestTourn;
    public Text bestCardTourn;
    public Text profileTitleHistory;
    public Text btnOkFrame;
    public Text achievementEditTitle;
    public Text btnOkTitle;
    public Text profileBtnChngProfile;
    public Text btnOkProfile;

    /// <summary>
    /// Runs once per component instance and needs LanguageManager.instance set beforehand, since
    /// every call goes through it.
    /// </summary>
    void Start ()
    {
	    //- profile scene -------------------
	    LanguageManager.instance.SafeTranslateText(profileToggleRecord, "profile_toggle_record");
	    LanguageManager.instance.SafeTranslateText(profileToggleHistory, "profile_toggle_history");
    	
	    //- cash game tourney sitngo panel
	    LanguageManager.instance.SafeTranslateText(profileSilverChip, "profile_silver_chip");
	    LanguageManager.instance.SafeTranslateText(profileGoldChip, "profile_gold_chip");
	    LanguageManager.instance.SafeTranslateText(profileDiamondChip, "profile_diamond_chip");
	    LanguageManager.instance.SafeTranslateText(highestWin, "highest_win");
	    LanguageManager.instance.SafeTranslateText(totalGames, "total_games");
	    LanguageManager.instance.SafeTranslateText(winRatio, "win_ratio");
	    LanguageManager.instance.SafeTranslateText(bestCard, "best_card");
    	
	    //- profile btn edit
	    LanguageManager.instance.SafeTranslateText(profileBtnEditProfile, "profile_btn_edit_profile");
    	
	    //- profile sit and go
	    LanguageManager.instance.SafeTranslateText(profileTitleSitngo, "profile_title_sitngo");
	    LanguageManager.instance.SafeTranslateText(profileSitngoEntries, "profile_sitngo_entries");
	    LanguageManager.instance.SafeTranslateText(profileSitngoWin, "profile_sitngo_win");
	    // The sit and go win ratio reuses win_ratio, so it shows the same wording as the cash game
	    // panel above.
	    LanguageManager.instance.SafeTranslateText(winRatioSitngo, "win_ratio");
	    LanguageManager.instance.SafeTranslateText(profileBiggestWin, "profile_biggest_win");
    	
	    //- profile tourney
	    LanguageManager.instance.SafeTranslateText(profileTitleTourn, "profile_title_tourn");
	    // The tournament stats reuse total_games, win_ratio, profile_biggest_win and best_card
	    // from the panels above. Only the tournament title and profile_biggest_tourn have keys of
	    // their own.
	    LanguageManager.instance.SafeTranslateText(totalGamesTourn, "total_games");
	    LanguageManager.instance.SafeTranslateText(winRatioTourn, "win_ratio");
	    LanguageManager.instance.SafeTranslateText(profileBiggestWinTourn, "profile_biggest_win");
	    LanguageManager.instance.SafeTranslateText(profileBiggestTourn, "profile_biggest_tourn");
	    LanguageManager.instance.SafeTranslateText(bestCardTourn, "best_card");
    	
	    //- history panel
	    LanguageManager.instance.SafeTranslateText(profileTitleHistory, "profile_title_history");
	    // The history frame, title and profile popups each have an OK button, and all three share
	    // btn_ok, so they always show the same word.
	    LanguageManager.instance.SafeTranslateText(btnOkFrame, "btn_ok");
    	
	    //- history reward frame
	    LanguageManager.instance.SafeTranslateText(achievementEditTitle, "achievement_edit_title");
	    LanguageManager.instance.SafeTranslateText(btnOkTitle, "btn_ok");
    	
	    //- changen profile
	    LanguageManager.instance.SafeTranslateText(profileBtnChngProfile, "profile_btn_chng_profile");
	    LanguageManager.instance.SafeTranslateText(btnOkProfile, "btn_ok");
    }
    
}
