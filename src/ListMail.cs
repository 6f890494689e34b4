/*
 * Fills one mail row with a background that reflects read state, the sender name (or the title
 * when there is no sender), translated labels and the received date. The read and delete buttons
 * forward to MailSystem, and read also passes the row's index. UpdateBackground lets a caller
 * switch the row to the read sprite after the mail is opened.
 */
using UnityEngine;
using UnityEngine.UI;


public class ListMail : MonoBehaviour {

    public Image background;
    public Image photoSender;
    public Text txtTitle;
    public Text txtDateReceived;
    public Text mailDateReceived;
    public Text mailBtnDeletePrefab;
    public Text mailBtnReadMail;

    public Sprite backgroundAlreadyRead;

    MailData mailData;
    int mailIndex;

    public void Init (int index, MailData data)
    {
        mailData = data;
        mailIndex = index;

        // This only ever switches to the read sprite and never back, so a reused row keeps the
        // read look.
        if(mailData.isAlreadyRead){
            background.sprite = backgroundAlreadyRead;
        }

        if(string.IsNullOrEmpty(mailData.mailSender)) {
            txtTitle.text = data.mailTitle;
        }   
        else {
            txtTitle.text = data.mailSender;
        }

        LanguageManager.instance.SafeTranslateText(mailDateReceived, "mail_date_received");
        LanguageManager.instance.SafeTranslateText(mailBtnDeletePrefab, "mail_btn_delete_prefab");
        LanguageManager.instance.SafeTranslateText(mailBtnReadMail, "mail_btn_read_mail");

        txtDateReceived.text = data.mailDateReceived;
    }

    /// <summary>
    /// Like Init, this only ever applies the read sprite and never restores the unread one.
    /// </summary>
    public void UpdateBackground (MailData data)
    {
        if(data.isAlreadyRead){
            background.sprite = backgroundAlreadyRead;
        }
    }

    public void BtnRead () {
        GlobalSystem.instance.playSoundTap();
        Debug.Log("MAIL ID : " + mailData.mailID);
        // The index stored in Init goes along with the data, so MailSystem gets the row's position
        // as well as its contents.
        MailSystem.instance.ReadMail(mailIndex, mailData);
    }

    public void BtnDelete () {
        GlobalSystem.instance.playSoundEndTap();
        Debug.Log("MAIL ID : " + mailData.mailID);
        MailSystem.instance.DeleteMail(mailData);
    }
}
