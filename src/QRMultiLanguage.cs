/*
 * Translates the QR scene's instruction label when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class QRMultiLanguage : MonoBehaviour
{
    public Text qrsceneInstruct;

    void Start ()
    {
	    LanguageManager.instance.SafeTranslateText(qrsceneInstruct, "qrscene_instruct");
    }
    
}
