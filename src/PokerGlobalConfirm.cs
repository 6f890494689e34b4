using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with a title, a question and Yes/No buttons. Each button closes the popup and runs the
/// action it was given.
/// </summary>
public class PokerGlobalConfirm : MonoBehaviour
{
    public Text txtNotice;
    public Text txtConfirm;
    public Text txtYes;
    public Text txtNo;
    public Button btnYes;
    public Button btnNo;

    Action actionYes;
    Action actionNo;

    /// <summary>
    /// Shows the texts as given.
    /// </summary>
    public void Init(string noticeText, string confirmText, Action actYes, Action actNo)
    {
        gameObject.SetActive(true);
        actionYes = actYes;
        actionNo = actNo;

        txtNotice.text = noticeText;
        txtConfirm.text = confirmText;
    }

    /// <summary>
    /// As Init, with other button sprites; a null sprite leaves that button as it is.
    /// </summary>
    public void InitChange(string noticeText, string confirmText, Action actYes, Action actNo, Sprite spriteYes, Sprite spriteNo)
    {
        Init(noticeText, confirmText, actYes, actNo);

        if (spriteYes != null)
        {
            btnYes.image.sprite = spriteYes;
        }
        if (spriteNo != null)
        {
            btnNo.image.sprite = spriteNo;
        }
    }

    /// <summary>
    /// The texts are language keywords; content fills the question's {0}, {1}... A text that is
    /// no keyword is shown as it is.
    /// </summary>
    public void InitMultiLanguage(string noticeText, string confirmText, string btnTextYes, string btnTextNo, Action actYes, Action actNo, params string[] content)
    {
        gameObject.SetActive(true);
        actionYes = actYes;
        actionNo = actNo;

        LanguageManager.instance.SafeTranslateText(txtNotice, noticeText);
        LanguageManager.instance.SafeTranslateFormattedText(txtConfirm, confirmText, content);
        LanguageManager.instance.SafeTranslateText(txtYes, btnTextYes);
        LanguageManager.instance.SafeTranslateText(txtNo, btnTextNo);
    }

    public void BtnYes()
    {
        gameObject.SetActive(false);
        actionYes();
    }

    public void BtnNo()
    {
        gameObject.SetActive(false);
        actionNo();
    }
}
