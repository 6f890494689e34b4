/*
 * Sets the poker table, welcome, tutorial and finish labels to translated text once, when the
 * component starts. Each assigned Text is passed with its string key to
 * LanguageManager.instance.SafeTranslateText. This class sets the labels only in Start, so it does
 * not apply a later language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerTutoMultiLanguage : MonoBehaviour
{
    public Text pokerSitHere;
    public Text pokerBtnFold;
    public Text pokerBtnCheck;
    public Text pokerBtnCall;
    public Text pokerBtnRaise;
    public Text pokertutoPopupWelcome;
    public Text btnOkWelcome;
    public Text pokertutoClickAnywhere;
    public Text pokertutoRaiseText;
    public Text globalTitleNotice;
    public Text pokertutoFinishTuto;
    public Text btnOkFinish;
    public Text btnOkIntro;
    /// <summary>
    /// The Init labels have no call counterpart and reuse the in-game fold, check and raise keys.
    /// </summary>
    public Text pokerBtnFoldInit;
    public Text pokerBtnCheckInit;
    public Text pokerBtnRaiseInit;
    //- tutorial scene
    public Text pokerBtnFoldTutorial;
    public Text pokerBtnCheckTutorial;
    public Text pokerBtnCallTutorial;
    public Text pokerBtnRaiseTutorial;

    /// <summary>
    /// Runs once per component instance; every key goes through LanguageManager.instance, which
    /// must already be set when this scene's objects start.
    /// </summary>
    void Start()
    {
	    //- for in game btn
	    LanguageManager.instance.SafeTranslateText(pokerSitHere, "poker_sit_here");
	    LanguageManager.instance.SafeTranslateText(pokerBtnFold, "poker_btn_fold");
	    LanguageManager.instance.SafeTranslateText(pokerBtnCheck, "poker_btn_check");
	    LanguageManager.instance.SafeTranslateText(pokerBtnCall, "poker_btn_call");
	    LanguageManager.instance.SafeTranslateText(pokerBtnRaise, "poker_btn_raise");
    	
	    LanguageManager.instance.SafeTranslateText(pokertutoPopupWelcome, "pokertuto_popup_welcome");
	    // The welcome, finish and intro OK buttons all share btn_ok, so they always show the same
	    // word.
	    LanguageManager.instance.SafeTranslateText(btnOkWelcome, "btn_ok");
	    LanguageManager.instance.SafeTranslateText(pokertutoClickAnywhere, "pokertuto_click_anywhere");
	    LanguageManager.instance.SafeTranslateText(pokertutoRaiseText, "pokertuto_raise_text");
    	
	    LanguageManager.instance.SafeTranslateText(globalTitleNotice, "global_title_notice");
	    LanguageManager.instance.SafeTranslateText(pokertutoFinishTuto, "pokertuto_finish_tuto");
	    LanguageManager.instance.SafeTranslateText(btnOkFinish, "btn_ok");
    	
	    LanguageManager.instance.SafeTranslateText(btnOkIntro, "btn_ok");
    	
	    // for init pref
	    LanguageManager.instance.SafeTranslateText(pokerBtnFoldInit, "poker_btn_fold");
	    LanguageManager.instance.SafeTranslateText(pokerBtnCheckInit, "poker_btn_check");
	    LanguageManager.instance.SafeTranslateText(pokerBtnRaiseInit, "poker_btn_raise");
    	
	    //- for scene tutorial
	    LanguageManager.instance.SafeTranslateText(pokerBtnFoldTutorial, "poker_btn_fold");
	    // The tutorial scene's buttons use the same four keys as the in-game ones, so changing one
	    // translation changes both sets.
	    LanguageManager.instance.SafeTranslateText(pokerBtnCheckTutorial, "poker_btn_check");
	    LanguageManager.instance.SafeTranslateText(pokerBtnCallTutorial, "poker_btn_call");
	    LanguageManager.instance.SafeTranslateText(pokerBtnRaiseTutorial, "poker_btn_raise");
    }
    
}
