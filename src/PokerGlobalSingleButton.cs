using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with a title, a message and one button. The button closes the popup and runs the action
/// it was given.
/// </summary>
public class PokerGlobalSingleButton : MonoBehaviour
{
    public Text txtNotice;
    public Text txtMessage;
    public Text txtButton;
    public Button btnSingle;

    Action actionSingle;

    /// <summary>
    /// Shows the texts as given, with spriteButton on the button.
    /// </summary>
    public void Init(string noticeText, string singleText, Action actSingle, Sprite spriteButton)
    {
        gameObject.SetActive(true);
        actionSingle = actSingle;

        txtNotice.text = noticeText;
        txtMessage.text = singleText;
        btnSingle.image.sprite = spriteButton;
    }

    /// <summary>
    /// The texts are language keywords; content fills the message's {0}, {1}... A text that is no
    /// keyword is shown as it is; with no button key the button reads OK ("btn_ok").
    /// </summary>
    public void InitMultiLanguage(string noticeText, string singleText, string btnText, Action actSingle, params string[] content)
    {
        gameObject.SetActive(true);
        actionSingle = actSingle;

        LanguageManager.instance.SafeTranslateText(txtNotice, noticeText);
        LanguageManager.instance.SafeTranslateFormattedText(txtMessage, singleText, content);
        LanguageManager.instance.SafeTranslateText(txtButton, string.IsNullOrEmpty(btnText) ? "btn_ok" : btnText);
    }

    public void BtnSingle()
    {
        gameObject.SetActive(false);
        actionSingle();
    }
}
