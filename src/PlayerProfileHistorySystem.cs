/*
 * Shows a player's history as two UI lists, game records and recently used emoticons, both read
 * from historyList. Init rebuilds both through CreateList, which first destroys the rows tracked
 * in the two lists and then makes one prefab row per record or emoticon. Game records are added in
 * reverse list order while emoticons keep list order. SetDataFromServer only swaps the data, and
 * the rows change on the next Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerProfileHistorySystem : MonoBehaviour
{
    public PokerProfileHistoryData historyList;
    public GameObject prefabHistoryAction, prefabHistoryEmoticon;
    public Transform parentHistoryAction, parentHistoryEmoticon;
    /// <summary>
    /// Rows tracked for ClearList: text rows for game records, emoticon rows for emoticon history.
    /// </summary>
    List<GameObject> listCreateHistoryText = new List<GameObject>();
    List<GameObject> listCreateHistoryEmot = new List<GameObject>();

    public void Init()
    {
        CreateList();
        Debug.Log("History ON");
    }

    /// <summary>
    /// Clears both lists whichever builder calls it, so CreateListAction also removes emoticon rows
    /// and CreateListOfLastUsedEmot also removes record rows.
    /// </summary>
    void ClearList()
    {
        int jumlah, jumlah2;
        jumlah = listCreateHistoryEmot.Count;
        jumlah2 = listCreateHistoryText.Count;

        for (int a = 0; a < jumlah; a++)
        {
            Destroy(listCreateHistoryEmot[a]);
        }

        for (int b = 0; b < jumlah2; b++)
        {
            Destroy(listCreateHistoryText[b]);
        }
        listCreateHistoryEmot.Clear();
        listCreateHistoryText.Clear();
    }

    void CreateList()
    {
        ClearList();

        GameObject gameObj, gameObj2;
        int jumlah, jumlah2;
        jumlah = historyList.GameRecords.Count;
        jumlah2 = historyList.EmoticonHistory.Count;

        // Walks backwards: with 3 records, rows are made for indices 2, 1, 0, so the last record
        // becomes the first child; an empty list makes no rows.
        for (int a = jumlah-1; a >= 0; a--)
        {
            gameObj = Instantiate(prefabHistoryAction);
            gameObj.transform.SetParent(parentHistoryAction);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfilePlayerHistoryTextAction>().Init(historyList.GameRecords[a]);
            listCreateHistoryText.Add(gameObj);
        }

        for (int b = 0; b < jumlah2; b++)
        {
            gameObj2 = Instantiate(prefabHistoryEmoticon);
            gameObj2.transform.SetParent(parentHistoryEmoticon);
            gameObj2.transform.localPosition = Vector3.zero;
            gameObj2.transform.localEulerAngles = Vector3.zero;
            gameObj2.transform.localScale = Vector3.one;
            gameObj2.GetComponent<ProfilePlayerHistoryEmoticon>().Init(historyList.EmoticonHistory[b]);
            listCreateHistoryEmot.Add(gameObj2);
        }
    }

    /// <summary>
    /// Same record rows as CreateList, but the emoticon list stays empty after ClearList.
    /// </summary>
    void CreateListAction()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = historyList.GameRecords.Count;

        for (int a = jumlah - 1; a >= 0; a--)
        {
            gameObj = Instantiate(prefabHistoryAction);
            gameObj.transform.SetParent(parentHistoryAction);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfilePlayerHistoryTextAction>().Init(historyList.GameRecords[a]);
            listCreateHistoryText.Add(gameObj);
        }
    }

    void CreateListOfLastUsedEmot()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = historyList.EmoticonHistory.Count;

        for (int a = 0; a < jumlah; a++)
        {
            gameObj = Instantiate(prefabHistoryEmoticon);
            gameObj.transform.SetParent(parentHistoryEmoticon);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfilePlayerHistoryEmoticon>().Init(historyList.EmoticonHistory[a]);
            listCreateHistoryEmot.Add(gameObj);
        }
    }

    /// <summary>
    /// Only stores the reference; call Init afterwards to rebuild the rows from it.
    /// </summary>
    public void SetDataFromServer(PokerProfileHistoryData data)
    {
        historyList = data;
    }
}
