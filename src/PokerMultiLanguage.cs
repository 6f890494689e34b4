/*
 * Localises the poker table scene once, in Start. This covers the action buttons, hand history,
 * the settings menu, player statistics, the shop's buy and convert panels, and the convert,
 * stand-up and rematchmaking notice popups. Each Inspector-assigned Text is paired with a fixed
 * key and passed to LanguageManager.instance.SafeTranslateText. Many fields share a key, so one
 * translation entry drives several labels, while changing a key string in Start affects only the
 * field on that line.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerMultiLanguage : MonoBehaviour {

	// Poker
	public Text pokerBtnTip;
	public Text pokerBtnTipOverlay;
	public Text pokerBtnCallAny;
	public Text pokerBtnCheck;
	public Text pokerBtnCheckFold;
	public Text pokerBtnFold;
	public Text pokerBtnRaise;
	public Text pokerBtnAllIn;
	public Text pokerBtnCall;
	public Text pokerBtnCheckManual;
	public Text pokerBtnFoldManual;

	public Text pokerBtnHistory;

	public Text pokerSettingStandup;
	public Text pokerSettingStandupCover;
	public Text pokerSettingLobby;
	public Text pokerSettingLobbyCover;
	public Text pokerChngTable;
	public Text pokerChngTableCover;
	public Text pokerSettingHands;
	public Text pokerSettingSound;
	public Text pokerSettingMusic;

	public Text pokerBtnHistorySelected;

	public Text highestWin;
	public Text totalGames;
	public Text winRatio;
    public Text bestCard;

	public Text pokershopTitleBuy;
	public Text shopTitleConvert;
	public Text pokerToggleConvert;
	public Text pokershopToogleBuy;
	public Text pokershopSilver;
	public Text pokershopGold;
	public Text pokershopDiamond;
	public Text pokershopTitleSubtitle;
	public Text shopBtnConvertL;
	public Text shopBtnConvertR;
	public Text shopBtnConvertCoverL;
	public Text shopBtnConvertCoverR;
	public Text pokershopAskConvert;
	public Text pokerBtnYes;
	public Text pokerConfirmBtnNo;
	public Text globalTitleNoticeConvert;
	public Text shopConvertFail;
	public Text btnOk;
	public Text shopConvertSucc;
	public Text globalTitleNoticeStandup;
	public Text pokerAskStandUp;
	public Text pokerBtnYesStandup;
	public Text pokerConfirmBtnNoStandup;

	public Text globalTitleNoticeRematchmaking;
	public Text pokerRematchmakingTable;
	public Text btnRetry;
	// End Poker

	// Use this for initialization
	void Start ()
	{
		LanguageManager.instance.SafeTranslateText(pokerBtnTip, "poker_btn_tip");
		// The tip overlay gets the same key as the tip button, so both show the same text.
		LanguageManager.instance.SafeTranslateText(pokerBtnTipOverlay, "poker_btn_tip");
		LanguageManager.instance.SafeTranslateText(pokerBtnCallAny, "poker_btn_call_any");
		LanguageManager.instance.SafeTranslateText(pokerBtnCheck, "poker_btn_check");
		LanguageManager.instance.SafeTranslateText(pokerBtnCheckFold, "poker_btn_check_fold");
		LanguageManager.instance.SafeTranslateText(pokerBtnFold, "poker_btn_fold");
		LanguageManager.instance.SafeTranslateText(pokerBtnRaise, "poker_btn_raise");
		LanguageManager.instance.SafeTranslateText(pokerBtnAllIn, "poker_btn_all_in");
		LanguageManager.instance.SafeTranslateText(pokerBtnCall, "poker_btn_call");
		// The manual check and fold buttons reuse poker_btn_check and poker_btn_fold, so they read
		// the same as pokerBtnCheck and pokerBtnFold.
		LanguageManager.instance.SafeTranslateText(pokerBtnCheckManual, "poker_btn_check");
		LanguageManager.instance.SafeTranslateText(pokerBtnFoldManual, "poker_btn_fold");

		LanguageManager.instance.SafeTranslateText(pokerBtnHistory, "poker_btn_history");

		LanguageManager.instance.SafeTranslateText(pokerSettingStandup, "poker_setting_standup");
		// Each setting that has a Cover copy is translated twice with the same key, once for each
		// Text.
		LanguageManager.instance.SafeTranslateText(pokerSettingStandupCover, "poker_setting_standup");
		LanguageManager.instance.SafeTranslateText(pokerSettingLobby, "poker_setting_lobby");
		LanguageManager.instance.SafeTranslateText(pokerSettingLobbyCover, "poker_setting_lobby");
		LanguageManager.instance.SafeTranslateText(pokerChngTable, "poker_chng_table");
		LanguageManager.instance.SafeTranslateText(pokerChngTableCover, "poker_chng_table");
		LanguageManager.instance.SafeTranslateText(pokerSettingHands, "poker_setting_hands");
		LanguageManager.instance.SafeTranslateText(pokerSettingSound, "poker_setting_sound");
		LanguageManager.instance.SafeTranslateText(pokerSettingMusic, "poker_setting_music");

		LanguageManager.instance.SafeTranslateText(pokerBtnHistorySelected, "poker_btn_history");

        // The statistics keys are shared with LeaderboardMultiLanguage, so both screens show
        // identical captions.
        LanguageManager.instance.SafeTranslateText(highestWin, "highest_win");
		LanguageManager.instance.SafeTranslateText(totalGames, "total_games");
		LanguageManager.instance.SafeTranslateText(winRatio, "win_ratio");
        LanguageManager.instance.SafeTranslateText(bestCard, "best_card");

		LanguageManager.instance.SafeTranslateText(pokershopTitleBuy, "pokershop_title_buy");
		LanguageManager.instance.SafeTranslateText(shopTitleConvert, "shop_title_convert");
		LanguageManager.instance.SafeTranslateText(pokerToggleConvert, "poker_toggle_convert");
		LanguageManager.instance.SafeTranslateText(pokershopToogleBuy, "pokershop_toogle_buy");
		LanguageManager.instance.SafeTranslateText(pokershopSilver, "pokershop_silver");
		LanguageManager.instance.SafeTranslateText(pokershopGold, "pokershop_gold");
		LanguageManager.instance.SafeTranslateText(pokershopDiamond, "pokershop_diamond");
		LanguageManager.instance.SafeTranslateText(pokershopTitleSubtitle, "pokershop_title_subtitle");
		// All four convert buttons (left, right and their two covers) show shop_btn_convert.
		LanguageManager.instance.SafeTranslateText(shopBtnConvertL, "shop_btn_convert");
		LanguageManager.instance.SafeTranslateText(shopBtnConvertR, "shop_btn_convert");
		LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverL, "shop_btn_convert");
		LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverR, "shop_btn_convert");
		LanguageManager.instance.SafeTranslateText(pokershopAskConvert, "pokershop_ask_convert");
		LanguageManager.instance.SafeTranslateText(pokerBtnYes, "poker_btn_yes");
		LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNo, "poker_confirm_btn_no");
		// global_title_notice goes to both the convert notice title here and the rematchmaking
		// notice title below.
		LanguageManager.instance.SafeTranslateText(globalTitleNoticeConvert, "global_title_notice");
		LanguageManager.instance.SafeTranslateText(shopConvertFail, "shop_convert_fail");
		// btn_ok is the same key that LoginMultilanguage uses.
		LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
		LanguageManager.instance.SafeTranslateText(shopConvertSucc, "shop_convert_succ");
		// The stand-up confirmation has its own title key, but it reuses poker_btn_yes and
		// poker_confirm_btn_no from the convert confirmation.
		LanguageManager.instance.SafeTranslateText(globalTitleNoticeStandup, "global_title_notice_standup");
		LanguageManager.instance.SafeTranslateText(pokerAskStandUp, "poker_ask_stand_up");
		LanguageManager.instance.SafeTranslateText(pokerBtnYesStandup, "poker_btn_yes");
		LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNoStandup, "poker_confirm_btn_no");

		LanguageManager.instance.SafeTranslateText(globalTitleNoticeRematchmaking, "global_title_notice");
		// The rematchmaking popup pairs the shared notice title with a message key of its own and
		// the btn_retry button.
		LanguageManager.instance.SafeTranslateText(pokerRematchmakingTable, "poker_rematchmaking_table");
		LanguageManager.instance.SafeTranslateText(btnRetry, "btn_retry");

	}
}
