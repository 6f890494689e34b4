/*
 * Localises the leaderboard screen's labels once, in Start, by passing each Inspector-assigned
 * Text field with a fixed key to LanguageManager.instance.SafeTranslateText.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardMultiLanguage : MonoBehaviour {

	// Leaderboard
	public Text leaderboardToggleRichest;
	public Text highestWin;
	public Text totalGames;
	public Text winRatio;
    public Text bestCard;
	public Text laederboardNoRecords;
	public Text btnSend;
	public Text mailleaderboardPlaceholderMail;
	// End Leaderboard

	// Use this for initialization
	void Start ()
	{
        LanguageManager.instance.SafeTranslateText(leaderboardToggleRichest, "leaderboard_toggle_richest");
        // The four statistics keys (highest_win, total_games, win_ratio and best_card) are the
        // same ones PokerMultiLanguage uses, so editing one of those translations changes both
        // screens.
        LanguageManager.instance.SafeTranslateText(highestWin, "highest_win");
		LanguageManager.instance.SafeTranslateText(totalGames, "total_games");
		LanguageManager.instance.SafeTranslateText(winRatio, "win_ratio");
        LanguageManager.instance.SafeTranslateText(bestCard, "best_card");
        LanguageManager.instance.SafeTranslateText(laederboardNoRecords, "leaderboard_no_records");
		LanguageManager.instance.SafeTranslateText(btnSend, "btn_send");
		// MailMultiLanguage uses this same mail placeholder key.
		LanguageManager.instance.SafeTranslateText(mailleaderboardPlaceholderMail, "mailleaderboard_placeholder_mail");
	}
}
