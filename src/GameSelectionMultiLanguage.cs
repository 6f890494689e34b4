/*
 * Localises the game selection screen in Start. Every Text in each array gets that array's single
 * shared key, and then the title gets its own key.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSelectionMultiLanguage : MonoBehaviour {

	// Game Select
	public Text[] gameselectComingSoon;
	public Text[] gameselectMaintenance;
	public Text gameselectTitle;
	// End Game Select

	// Use this for initialization
	void Start ()
	{
		// An empty array simply skips its loop. Both arrays must be assigned, because a null array
		// throws NullReferenceException at Length.
		for (int i = 0; i < gameselectComingSoon.Length; i++)
		{
			LanguageManager.instance.SafeTranslateText(gameselectComingSoon[i], "gameselect_coming_soon");
		}
		for (int i = 0; i < gameselectMaintenance.Length; i++)
		{
			LanguageManager.instance.SafeTranslateText(gameselectMaintenance[i], "gameselect_maintenance");
		}
		LanguageManager.instance.SafeTranslateText(gameselectTitle, "gameselect_title");
	}
}
