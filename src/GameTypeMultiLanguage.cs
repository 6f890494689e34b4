/*
 * Sets the three game type button labels once, in Start, by passing each Inspector-assigned Text
 * field with a fixed key to LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTypeMultiLanguage : MonoBehaviour {

	// Game Type
	public Text gametypeBtnReg;
	public Text gametypeBtnSitngo;
	public Text gametypeBtnTourn;
	// End Game Type

	// Use this for initialization
	void Start ()
	{
		LanguageManager.instance.SafeTranslateText(gametypeBtnReg, "gametype_btn_reg");
		LanguageManager.instance.SafeTranslateText(gametypeBtnSitngo, "gametype_btn_sitngo");
		LanguageManager.instance.SafeTranslateText(gametypeBtnTourn, "gametype_btn_tourn");
	}
}
