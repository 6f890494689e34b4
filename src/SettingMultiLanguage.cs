/*
 * Translates the settings screen once, when the component starts. This covers the FAQ page, the
 * language picker, the settings buttons, the contact form placeholders, the redeem popup, the
 * music, sound and vibration labels, and the page titles. The labels it translates are passed with
 * their keys to LanguageManager.instance.SafeTranslateText, and the fields are only read here.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMultiLanguage : MonoBehaviour
{
    public Text faq;
    public Text langBtnEng;
    public Text langBtnInd;
    public Text langBtnSimp;
    public Text langBtnTrad;
    public Text settingBtnContactUs;
    public Text settingBtnFaq;
    public Text settingBtnLang;
    public Text settingBtnLogin;
    public Text settingBtnLogout;
    public Text settingBtnPaste;
    public Text settingBtnProfile;
    public Text settingBtnRedeem;
    public Text settingBtnTeaser;
    public Text settingBtnTuto;
    public Text settingExitGame;
    public Text settingPlaceholderMessage;
    public Text settingPlaceholderSubject;
    public Text btnSend;
    public Text settingPopupBtnRedeem;
    public Text settingPopupBtnSend;
    public Text settingRedeemInputTitle;
    public Text settingRedeemInput;
    public Text settingRedeemFail;
    public Text settingRedeemTitle;
    public Text settingBtnOk;
    public Text settingTextMusic;
    public Text settingTextSound;
    public Text settingTextVibration;
    public Text settingTitleFaq;
    public Text settingTitleLang;
    public Text settingTitleSetting;

    /// <summary>
    /// Runs once per component instance; LanguageManager.instance must be set before it, because
    /// every call uses it.
    /// </summary>
    void Start ()
    {
	    //######### Setting ############
	    // faq page
	    LanguageManager.instance.SafeTranslateText(faq, "FAQ");
	    //- lang page popup
	    LanguageManager.instance.SafeTranslateText(langBtnEng, "lang_btn_eng");
	    LanguageManager.instance.SafeTranslateText(langBtnInd, "lang_btn_ind");
	    // Field names and keys differ here: langBtnSimp and langBtnTrad read lang_chn_simp and
	    // lang_chn_trad.
	    LanguageManager.instance.SafeTranslateText(langBtnSimp, "lang_chn_simp");
	    LanguageManager.instance.SafeTranslateText(langBtnTrad, "lang_chn_trad");
    	
	    //- setting btn panel
	    LanguageManager.instance.SafeTranslateText(settingBtnContactUs, "setting_btn_contact_us");
	    LanguageManager.instance.SafeTranslateText(settingBtnFaq, "setting_btn_faq");
	    LanguageManager.instance.SafeTranslateText(settingBtnLang, "setting_btn_lang");
	    LanguageManager.instance.SafeTranslateText(settingBtnLogin, "setting_btn_login");
	    LanguageManager.instance.SafeTranslateText(settingBtnLogout, "setting_btn_logout");
	    LanguageManager.instance.SafeTranslateText(settingBtnPaste, "setting_btn_paste");
	    LanguageManager.instance.SafeTranslateText(settingBtnProfile, "setting_btn_profile");
	    LanguageManager.instance.SafeTranslateText(settingBtnRedeem, "setting_btn_redeem");
	    LanguageManager.instance.SafeTranslateText(settingBtnTeaser, "setting_btn_teaser");
	    LanguageManager.instance.SafeTranslateText(settingBtnTuto, "setting_btn_tuto");
	    LanguageManager.instance.SafeTranslateText(settingExitGame, "setting_exit_game");
	    // The contact form placeholders are translated together with the buttons, so the input
	    // hints follow the same language.
	    LanguageManager.instance.SafeTranslateText(settingPlaceholderMessage, "setting_placeholder_message");
	    LanguageManager.instance.SafeTranslateText(settingPlaceholderSubject, "setting_placeholder_subject");
	    
	    //- redeem panel popup
	    LanguageManager.instance.SafeTranslateText(settingPopupBtnRedeem, "setting_popup_btn_redeem");
	    // The popup's send button uses the shared btn_send key rather than a setting_ key.
	    LanguageManager.instance.SafeTranslateText(settingPopupBtnSend, "btn_send");
	    // The redeem input and its title both read setting_redeem_input, so they always show the
	    // same text.
	    LanguageManager.instance.SafeTranslateText(settingRedeemInputTitle, "setting_redeem_input");
	    LanguageManager.instance.SafeTranslateText(settingRedeemInput, "setting_redeem_input");
	    LanguageManager.instance.SafeTranslateText(settingRedeemFail, "setting_redeem_fail");
	    LanguageManager.instance.SafeTranslateText(settingRedeemTitle, "setting_redeem_title");
	    // The popup's OK button uses the shared btn_ok key.
	    LanguageManager.instance.SafeTranslateText(settingBtnOk, "btn_ok");
	    
	    //- setting btn panel
	    LanguageManager.instance.SafeTranslateText(settingTextMusic, "setting_text_music");
	    LanguageManager.instance.SafeTranslateText(settingTextSound, "setting_text_sound");
	    LanguageManager.instance.SafeTranslateText(settingTextVibration, "setting_text_vibration");
	    // Page titles have keys separate from the buttons that share their names, for example
	    // setting_title_faq versus setting_btn_faq, so the two can be worded differently.
	    LanguageManager.instance.SafeTranslateText(settingTitleFaq, "setting_title_faq");
	    LanguageManager.instance.SafeTranslateText(settingTitleLang, "setting_title_lang");
	    LanguageManager.instance.SafeTranslateText(settingTitleSetting, "setting_title_setting");
    }
    
}
