/*
 * Translates the table selection screen once, when the component starts: the title, the channel
 * labels, two buttons, and the silver, gold and diamond labels. Each Text is passed with its key
 * to LanguageManager.instance.SafeTranslateText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableSelectRegularMultiLanguage : MonoBehaviour
{
    public Text tableselectTitle;
    public Text tableselectChannelTitle;
    public Text tableselectBtnBuy;
    public Text tableselectBtnSpect;
    public Text tableselectChannel;
    public Text tableselectDiamond;
    public Text tableselectGold;
    public Text tableselectSilver;

    /// <summary>
    /// Runs once per component instance; LanguageManager.instance must be set before this scene's
    /// objects start.
    /// </summary>
    void Start()
    {
        LanguageManager.instance.SafeTranslateText(tableselectTitle, "tableselect_title");
        LanguageManager.instance.SafeTranslateText(tableselectChannelTitle, "tableselect_channel_title");
        LanguageManager.instance.SafeTranslateText(tableselectBtnBuy, "tableselect_btn_buy");
        LanguageManager.instance.SafeTranslateText(tableselectBtnSpect, "tableselect_btn_spect");
        LanguageManager.instance.SafeTranslateText(tableselectChannel, "tableselect_channel");
        LanguageManager.instance.SafeTranslateText(tableselectDiamond, "tableselect_diamond");
        LanguageManager.instance.SafeTranslateText(tableselectGold, "tableselect_gold");
        LanguageManager.instance.SafeTranslateText(tableselectSilver, "tableselect_silver");
    }

}
