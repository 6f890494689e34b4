/*
 * Sets the character-creation screen's labels to translated text once, when Unity calls Start, by
 * passing each Text field and its key to the shared LanguageManager instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateCharacterMultiLanguage : MonoBehaviour
{
    /// <summary>
    /// These Text references are public, so they are set outside this class, such as in the
    /// Inspector; Start gives each one its own key.
    /// </summary>
    public Text createcharBtnBrowse;
    public Text createcharPlaceholderFriendCode;
    public Text createcharPlaceholderNick;
    public Text createcharReferralCode;
    public Text btnOk;

    // Start is called before the first frame update
    private void Start()
    {
        // The five calls each change a different label, so their order does not matter.
        LanguageManager.instance.SafeTranslateText(createcharBtnBrowse, "createchar_btn_browse");
        LanguageManager.instance.SafeTranslateText(createcharPlaceholderFriendCode, "createchar_placeholder_friend_code");
        LanguageManager.instance.SafeTranslateText(createcharPlaceholderNick, "createchar_placeholder_nick");
        LanguageManager.instance.SafeTranslateText(createcharReferralCode, "createchar_referral_code");
        LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
    }
}
