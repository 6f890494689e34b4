/*
 * Builds the profile customization lists (frames, titles, dealers, tables) as UI rows and handles
 * the buttons that open, confirm and close their popups. Each Create method first destroys the
 * rows made by the previous one through the shared listCreateGameObj. It then instantiates one
 * prefab per entry of the matching list in CustomizeList under that category's parent and passes
 * each row its data item and a parent object. The Open buttons ask PlayerProfileSystem.instance to
 * show a popup before filling it, and the OK and close buttons return it to its default state.
 * CustomizeList gets six sample titles on Start and can be replaced as a whole by SetData.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerProfileCustomizeSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before this component's Start has run
    /// and after it is destroyed.
    /// </summary>
    public static PlayerProfileCustomizeSystem instance;
    public ProfileCustomizeFrameConfirm confirm;
    /// <summary>
    /// Source of every list built here; BtnOKFrame reads its FrameList directly by frame ID.
    /// </summary>
    public PokerProfileCustomizeAllListData CustomizeList;
   
    public UnityEngine.UI.Image playerFrame, playerTitle, playerBadge, playerDealer, playerTable;
    public GameObject prefabListFrame, prefabListTitle, prefabListDealer, prefabListTable;
    public Transform parentListFrame, parentListTitle, parentListDealer, parentListTable;
    public GameObject gameobjectParentFrame, gameobjectParentTitle, gameobjectParentDealer, gameobjectParentTable;
    /// <summary>
    /// Rows made by whichever Create method ran last; all four share this list, so only one
    /// category's rows exist at a time.
    /// </summary>
    List<GameObject> listCreateGameObj = new List<GameObject>();

    void Start()
    {
        instance = this;
        
        Debug.Log("Start PlayerProfileCustomizeSystem");
        // Runs after instance is set and appends to CustomizeList.TitleList, so it assumes
        // CustomizeList and its TitleList are non-null; a later SetData replaces the whole object
        // and these entries go with it.
        dummyListTitle();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void Init()
    {
        Debug.Log("Costumize ON");
    }

    void ToggleSelectionView()
    {
        Debug.Log("FIND ID OF FRAME, TITLE, TABLE, DEALER and SET THE TOGGLE isON = TRUE");
    }

    /// <summary>
    /// Destroys every tracked row and empties the list; Unity's Destroy takes effect at the end of
    /// the frame, so old rows may still exist while the new ones are created in the same call.
    /// </summary>
    void ClearList()
    {
        int jumlah;
        jumlah = listCreateGameObj.Count;

        for (int a = 0; a < jumlah; a++)
        {
            Destroy(listCreateGameObj[a]);
        }
        listCreateGameObj.Clear();
    }

    void CreateListFrame()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = CustomizeList.FrameList.Count;

        for (int a = 0; a < jumlah; a++)
        {
            gameObj = Instantiate(prefabListFrame);
            // SetParent keeps world position by default, so local position, rotation and scale are
            // reset afterwards to put the row at the parent's origin with unit scale.
            gameObj.transform.SetParent(parentListFrame);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            // Each row gets its frame entry and gameobjectParentFrame; with 3 frames, three rows
            // are made in list order and kept for the next ClearList.
            gameObj.GetComponent<ProfileCustomizeFrameList>().Init(CustomizeList.FrameList[a], gameobjectParentFrame);
            listCreateGameObj.Add(gameObj);
        }
    }

    void dummyListTitle()
    {
        Debug.Log("Create Dummy List Title");
        PokerProfileCustomizeTitleData dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 1;
        dummy.titleName = "brave";
        dummy.inUsing = false;
        CustomizeList.TitleList.Add(dummy);

        dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 2;
        dummy.titleName = "Great";
        dummy.inUsing = false;
        CustomizeList.TitleList.Add(dummy);

        dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 3;
        dummy.titleName = "Cool";
        dummy.inUsing = false;
        CustomizeList.TitleList.Add(dummy);

        dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 4;
        dummy.titleName = "Hooohhhhh";
        // Only this fourth sample is marked inUsing.
        dummy.inUsing = true;
        CustomizeList.TitleList.Add(dummy);

        dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 5;
        dummy.titleName = "Uohhh";
        dummy.inUsing = false;
        CustomizeList.TitleList.Add(dummy);

        dummy = new PokerProfileCustomizeTitleData();
        dummy.titleID = 6;
        dummy.titleName = "Bad";
        dummy.inUsing = false;
        CustomizeList.TitleList.Add(dummy);
    }

    /// <summary>
    /// Same steps as CreateListFrame, using the title prefab, title parent and TitleList.
    /// </summary>
    void CreateListTitle()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = CustomizeList.TitleList.Count;

        for (int a = 0; a < jumlah; a++)
        {
            gameObj = Instantiate(prefabListTitle);
            gameObj.transform.SetParent(parentListTitle);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfileCustomizeTitleList>().Init(CustomizeList.TitleList[a], gameobjectParentTitle);
            listCreateGameObj.Add(gameObj);
        }
    }

    /// <summary>
    /// Same steps as CreateListFrame, using the dealer prefab, dealer parent and DealerList.
    /// </summary>
    void CreateListDealer()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = CustomizeList.DealerList.Count;

        for (int a = 0; a < jumlah; a++)
        {
            gameObj = Instantiate(prefabListDealer);
            gameObj.transform.SetParent(parentListDealer);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfileCustomizeDealerList>().Init(CustomizeList.DealerList[a], gameobjectParentDealer);
            listCreateGameObj.Add(gameObj);
        }
    }

    /// <summary>
    /// Same steps as CreateListFrame, using the table prefab, table parent and TableList.
    /// </summary>
    void CreateListTable()
    {
        ClearList();

        GameObject gameObj;
        int jumlah;
        jumlah = CustomizeList.TableList.Count;

        for (int a = 0; a < jumlah; a++)
        {
            gameObj = Instantiate(prefabListTable);
            gameObj.transform.SetParent(parentListTable);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.GetComponent<ProfileCustomizeTableList>().Init(CustomizeList.TableList[a], gameobjectParentTable);
            listCreateGameObj.Add(gameObj);
        }
    }

    public void BtnOpenFrame()
    {
        // The popup is opened before the list is rebuilt; rows from whichever category was shown
        // before are destroyed by CreateListFrame.
        PlayerProfileSystem.instance.OpenPopupFrame();
        CreateListFrame();
    }

    public void BtnOpenTitle()
    {
        PlayerProfileSystem.instance.OpenPopupTitle();
        CreateListTitle();
    }

    public void BtnOpenDealer()
    {
        Debug.Log("Open Dealer");
    }

    public void BtnOpenTable()
    {
        Debug.Log("Open Table");
    }

    public void BtnClosePopup()
    {
        PlayerProfileSystem.instance.DefaultPopupCondition();
    }

    public void BtnOKFrame()
    {
        // frameID is used as a position in FrameList, so it must lie between 0 and Count-1; with
        // frameID 2 the third frame is checked.
        if (CustomizeList.FrameList[StaticData.frameData.frameID].isNeedToBuy == true)
        {
            // A purchase goes through the confirm dialog and the popup stays open; only a frame
            // that needs no purchase closes it here.
            confirm.Init("ARE YOU SURE YOU WANT TO BUY THIS ITEM?", CustomizeList.FrameList[StaticData.frameData.frameID]);
            Debug.Log("confirm pop");
        }
        else
        {
            Debug.Log("Frame OK " + StaticData.frameData.frameID);
            BtnClosePopup();
        }
    }

    public void BtnOKTitle()
    {
        Debug.Log("title OK " + StaticData.titleData.titleID + " SEND API");
    }

    public void BtnOKDealer()
    {
        Debug.Log("dealer OK - SEND API");
        PlayerProfileSystem.instance.DefaultPopupCondition();
    }

    public void BtnOKTable()
    {
        Debug.Log("table OK - SEND API");
        PlayerProfileSystem.instance.DefaultPopupCondition();
    }

    /// <summary>
    /// Replaces the reference rather than copying entries; rows already built are not rebuilt until
    /// a Create method runs again.
    /// </summary>
    public void SetData(PokerProfileCustomizeAllListData data)
    {
        CustomizeList = data;
    }
}
