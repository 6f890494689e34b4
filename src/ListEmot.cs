/*
 * Shows one emoticon option with its sprite, a chip icon for the currently clicked currency and a
 * price. Tapping it plays a tap sound and passes the emoticon data to the callback, if one was
 * given.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ListEmot : MonoBehaviour {

    public Image iconEmot;
    public Image iconChip;
    public Text txtEmotPrice;

    Action<EmoticonData> actEmot;
    EmoticonData emot;

    public void Init (EmoticonData data, Action<EmoticonData> aEmot) {
        emot = data;
        actEmot = aEmot;
        // Sets chipType on the stored data from the clicked currency for silver, gold and diamond.
        // Any other currency value leaves chipType unchanged.
        switch(StaticData.clickedCurrency)
        {
            case EnumData.CurrencyType.silver:
            emot.chipType = EnumData.CurrencyType.silver;
            break;
            case EnumData.CurrencyType.gold:
            emot.chipType = EnumData.CurrencyType.gold;
            break;
            case EnumData.CurrencyType.diamond:
            emot.chipType = EnumData.CurrencyType.diamond;
            break;
        }
        iconEmot.sprite = AssetManager.instance.LoadSprite(emot.keywordEmoSprite);
        GlobalSystem.instance.SpriteChipFormatter(iconChip, (int)emot.chipType);
        // The price shown is the selected table's tip value, not a value from the emoticon data.
        txtEmotPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, string.Empty + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.tip_Value));
    }

    public void BtnEmot () {
        GlobalSystem.instance.playSoundTap();
        if(actEmot != null){
            actEmot(emot);
        }
    }
}
