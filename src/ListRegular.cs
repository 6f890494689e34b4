/*
 * Shows one table row with its name, "small/big" blinds, buy-in and chip icons for the blind and
 * fee currencies. Tapping checks whether the player's balance in the fee currency covers the
 * buy-in and passes the table and result to the callback.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ListRegular : MonoBehaviour {

    public Text tableName;
    public Text blindTable;
    public Text buyIn;
    public Image chip1;
    public Image chip2;
    bool isSuccess;

    GameTableData dataTable;
    Action<GameTableData, bool> action;

    public void Init (GameTableData data, Action<GameTableData, bool> act) {
        dataTable = data;
        action = act;

        tableName.text = dataTable.zoneName;
        blindTable.text = "" + dataTable.blind_Small.ToString() + "/" + dataTable.blind_Big.ToString();
        buyIn.text = dataTable.buy_In.ToString();
        
        GlobalSystem.instance.SpriteChipFormatter(chip1, (int)dataTable.blindCurrencyId);
        GlobalSystem.instance.SpriteChipFormatter(chip2, (int)dataTable.feeCurrencyId);
    }

    public void btnSelf () {
        GlobalSystem.instance.playSoundTap();
        // Currency ids are treated as one-based: id 1 reads listStaticCurrency[0], and id 0 gives
        // index -1, which throws. Example: a balance of 500 against a buy-in of 500 succeeds
        // because the check uses >=.
        int currencyIndex = (int)dataTable.feeCurrencyId - 1;
        if(StaticData.listStaticCurrency[currencyIndex].value >= dataTable.buy_In)
        {
            isSuccess = true;
        }
        else
        {
            isSuccess = false;
        }
        // The callback runs in both cases, so the caller decides what to do with a failed check.
        action(dataTable, isSuccess);
    }
}
