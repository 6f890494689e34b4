/*
 * Localises the invite screen's copy and share buttons, its share popup and its title once, in
 * Start, looking up each Text field by its own fixed key through LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteMultiLanguage : MonoBehaviour {

	// Invite
	public Text inviteBtnCopy;
	public Text inviteBtnShare;
	public Text invitePopupShare;
	public Text inviteTitle;
	// End Invite

	// Use this for initialization
	void Start ()
	{
		LanguageManager.instance.SafeTranslateText(inviteBtnCopy, "invite_btn_copy");
		LanguageManager.instance.SafeTranslateText(inviteBtnShare, "invite_btn_share");
		LanguageManager.instance.SafeTranslateText(invitePopupShare, "invite_popup_share");
		LanguageManager.instance.SafeTranslateText(inviteTitle, "invite_title");
	}
}
