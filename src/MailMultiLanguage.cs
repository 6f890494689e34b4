/*
 * Localises the mailbox once, in Start, through LanguageManager. It sets the delete, write and
 * delete-popup buttons and the unavailable message, then the claim and send buttons and the
 * compose placeholders.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailMultiLanguage : MonoBehaviour {

	// Mail
	public Text mailBtnDeleteMail;
	public Text mailBtnWriteMail;
	public Text mailUnavailble;
	public Text mailBtnDeletePopup;

	public Text btnClaim;
	public Text btnSend;
	public Text mailPlaceholderMail;
	public Text mailPlaceholderNick;
	// End Mail

	// Use this for initialization
	void Start ()
	{
		LanguageManager.instance.SafeTranslateText(mailBtnDeleteMail, "mail_btn_delete_mail");
		LanguageManager.instance.SafeTranslateText(mailBtnWriteMail, "mail_btn_write_mail");
		LanguageManager.instance.SafeTranslateText(mailUnavailble, "mail_unavailable");
		LanguageManager.instance.SafeTranslateText(mailBtnDeletePopup, "mail_btn_delete_popup");

		// These four labels reuse keys from other screens. Claim uses achievement_btn_claim, send
		// uses btn_send, and the placeholders use the mailleaderboard keys, so their text follows
		// those translations.
		LanguageManager.instance.SafeTranslateText(btnClaim, "achievement_btn_claim");
		LanguageManager.instance.SafeTranslateText(btnSend, "btn_send");
		LanguageManager.instance.SafeTranslateText(mailPlaceholderMail, "mailleaderboard_placeholder_mail");
		LanguageManager.instance.SafeTranslateText(mailPlaceholderNick, "mailleaderboard_placeholder_nick");
	}
}
