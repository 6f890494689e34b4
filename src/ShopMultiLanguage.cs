/*
 * Translates the shop's buy, convert and history panels and its convert confirmation popups once,
 * when the component starts. Each assigned Text is passed with its string key to
 * LanguageManager.instance.SafeTranslateText. The class holds no other state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMultiLanguage : MonoBehaviour
{
    public Text pokershopTitleBuy;
    public Text shopTitleConvert;
    public Text shopTitleHistory;
    public Text pokerToggleConvert;
    public Text pokershopToogleBuy;
    public Text shopToggleHistory;
    public Text pokershopSilver;
    public Text pokershopGold;
    public Text pokershopDiamond;
    public Text pokershopTitleSubtitle;
    public Text shopBtnConvertL;
    public Text shopBtnConvertR;
    public Text shopBtnConvertCoverL;
    public Text shopBtnConvertCoverR;
    public Text shopHeaderDate;
    public Text shopHeaderId;
    public Text shopHeaderProductId;
    public Text shopHeaderStatus;
    public Text shopHeaderValue;
    public Text pokershopAskConvert;
    public Text pokerBtnYes;
    public Text pokerConfirmBtnNo;
    public Text shopConvertFail;
    public Text btnOk;
    public Text shopConvertSucc;

    /// <summary>
    /// Runs once per component instance and needs LanguageManager.instance to exist already.
    /// </summary>
    void Start()
    {
        LanguageManager.instance.SafeTranslateText(pokershopTitleBuy, "pokershop_title_buy");
        LanguageManager.instance.SafeTranslateText(shopTitleConvert, "shop_title_convert");
        LanguageManager.instance.SafeTranslateText(shopTitleHistory, "shop_title_history");
        LanguageManager.instance.SafeTranslateText(pokerToggleConvert, "poker_toggle_convert");

        //- pokershop
        LanguageManager.instance.SafeTranslateText(pokershopToogleBuy, "pokershop_toogle_buy");
        LanguageManager.instance.SafeTranslateText(shopToggleHistory, "shop_toggle_history");
        LanguageManager.instance.SafeTranslateText(pokershopSilver, "pokershop_silver");
        LanguageManager.instance.SafeTranslateText(pokershopGold, "pokershop_gold");
        LanguageManager.instance.SafeTranslateText(pokershopDiamond, "pokershop_diamond");
        LanguageManager.instance.SafeTranslateText(pokershopTitleSubtitle, "pokershop_title_subtitle");
        // All four convert labels, left, right and their two cover counterparts, share
        // shop_btn_convert, so they always read the same.
        LanguageManager.instance.SafeTranslateText(shopBtnConvertL, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertR, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverL, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverR, "shop_btn_convert");

        // The five history table column headers each have their own key.
        LanguageManager.instance.SafeTranslateText(shopHeaderDate, "shop_header_date");
        LanguageManager.instance.SafeTranslateText(shopHeaderId, "shop_header_id");
        LanguageManager.instance.SafeTranslateText(shopHeaderProductId, "shop_header_product_id");
        LanguageManager.instance.SafeTranslateText(shopHeaderStatus, "shop_header_status");
        LanguageManager.instance.SafeTranslateText(shopHeaderValue, "shop_header_value");
        // The convert confirmation popup comes next: the question, the yes and no buttons, then
        // the fail and success messages. Its OK button uses the shared btn_ok key.
        LanguageManager.instance.SafeTranslateText(pokershopAskConvert, "pokershop_ask_convert");
        // Yes and No use poker-prefixed keys rather than shop ones.
        LanguageManager.instance.SafeTranslateText(pokerBtnYes, "poker_btn_yes");
        LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNo, "poker_confirm_btn_no");
        LanguageManager.instance.SafeTranslateText(shopConvertFail, "shop_convert_fail");
        LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
        LanguageManager.instance.SafeTranslateText(shopConvertSucc, "shop_convert_succ");
    }

}
