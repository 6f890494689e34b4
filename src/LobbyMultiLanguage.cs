/*
 * Localises the lobby's labels once, when Unity first runs Start on this component: its buttons,
 * chat toggles, promo and event titles, guest login warning, rating prompt and daily login. Each
 * Inspector-assigned Text is paired with a fixed key and translated through
 * LanguageManager.instance.SafeTranslateText. Nothing here updates the labels again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyMultiLanguage : MonoBehaviour {

	// Lobby
	public Text lobbyBtnInbox;
	public Text lobbyBtnInvite;
	public Text lobbyBtnLeaderboard;
	public Text lobbyChat;
	public Text lobbyChatSelected;
	public Text lobbyTitleEvent;
	public Text lobbyTitlePromo;
	public Text lobbyBtnQr;
	public Text lobbyPopupPromoWeb;
	public Text lobbyBtnLoginGuest;
	public Text lobbyGuestWarningCancel;
	public Text popupGuestWarningContent;
	public Text globalPopupGuestWarning;
	public Text lobbyBtnNo;
	public Text lobbyBtnRateLater;
	public Text lobbyBtnRateNow;
	public Text lobbyReviewContent;
	public Text lobbySubTitle;
	public Text lobbyBtnSend;
	public Text lobbyToggleSystem;
	public Text lobbyChatToggleGlobal;
	public Text lobbyTitleDailyLogin;
	public Text lobbyBtnDailyLogin;
	// End Lobby

	// Use this for initialization
	void Start ()
	{
		LanguageManager.instance.SafeTranslateText(lobbyBtnInbox, "lobby_btn_inbox");
		LanguageManager.instance.SafeTranslateText(lobbyBtnInvite, "lobby_btn_invite");
		LanguageManager.instance.SafeTranslateText(lobbyBtnLeaderboard, "lobby_btn_leaderboard");
		LanguageManager.instance.SafeTranslateText(lobbyChat, "lobby_chat");
		// The normal and selected chat labels both use lobby_chat, so they show the same text in
		// either state.
		LanguageManager.instance.SafeTranslateText(lobbyChatSelected, "lobby_chat");
		LanguageManager.instance.SafeTranslateText(lobbyTitleEvent, "lobby_title_event");
		LanguageManager.instance.SafeTranslateText(lobbyTitlePromo, "lobby_title_promo");
		LanguageManager.instance.SafeTranslateText(lobbyBtnQr, "lobby_btn_qr");
		LanguageManager.instance.SafeTranslateText(lobbyPopupPromoWeb, "lobby_popup_promo_web");
		LanguageManager.instance.SafeTranslateText(lobbyBtnLoginGuest, "lobby_btn_login_guest");
		// The guest warning cancel and content keys are the same ones LoginMultilanguage uses, so
		// the login and lobby guest warnings change together.
		LanguageManager.instance.SafeTranslateText(lobbyGuestWarningCancel, "login_guest_warning_cancel");
		LanguageManager.instance.SafeTranslateText(popupGuestWarningContent, "popup_guest_warning_content");
		LanguageManager.instance.SafeTranslateText(globalPopupGuestWarning, "global_popup_guest_warning");
		// lobby_btn_no is a key of its own rather than the poker_confirm_btn_no key that
		// PokerMultiLanguage uses.
		LanguageManager.instance.SafeTranslateText(lobbyBtnNo, "lobby_btn_no");
		LanguageManager.instance.SafeTranslateText(lobbyBtnRateLater, "lobby_btn_rate_later");
		LanguageManager.instance.SafeTranslateText(lobbyBtnRateNow, "lobby_btn_rate_now");
		LanguageManager.instance.SafeTranslateText(lobbyReviewContent, "lobby_review_content");
		LanguageManager.instance.SafeTranslateText(lobbySubTitle, "lobby_sub_title");
		LanguageManager.instance.SafeTranslateText(lobbyBtnSend, "lobby_btn_send");
		LanguageManager.instance.SafeTranslateText(lobbyToggleSystem, "lobby_toggle_system");
		LanguageManager.instance.SafeTranslateText(lobbyChatToggleGlobal, "lobby_chat_toggle_global");
		LanguageManager.instance.SafeTranslateText(lobbyTitleDailyLogin, "lobby_title_daily_login");
		LanguageManager.instance.SafeTranslateText(lobbyBtnDailyLogin, "lobby_btn_daily_login");
	}
}
