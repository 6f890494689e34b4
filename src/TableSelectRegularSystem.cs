using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The regular table selection screen: lists the regular tables, a chosen table's channels, and
/// takes the player to the table of the chosen channel.
/// </summary>
public class TableSelectRegularSystem : MonoBehaviour
{
    public GameObject prefabTable;
    public GameObject prefabChannel;
    public Transform parentTable;
    public Transform parentChannel;

    List<GameObject> listCreatedChannel = new List<GameObject>();

    void Start()
    {
        ListGameAPI.Instance.SendRequest(CreateListTable);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            SceneUtility.BackToPreviousScene();
        }
    }

    /// <summary>
    /// One row a table; null (a failed request) lists none.
    /// </summary>
    void CreateListTable(List<GameTableData> listTable)
    {
        for (int i = 0; listTable != null && i < listTable.Count; i++)
        {
            CreateRow(prefabTable, parentTable).GetComponent<ListRegular>().Init(listTable[i], SelectTable);
        }
    }

    /// <summary>
    /// A table the balance of its fee currency can't buy into is refused.
    /// </summary>
    void SelectTable(GameTableData table, bool isSuccess)
    {
        if (!isSuccess)
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "Your chips are not enough for this table", null);
            return;
        }
        ListChannelAPI.Instance.SendRequest(table, CreateListChannel);
    }

    /// <summary>
    /// The channels of the last chosen table replace those of an earlier one.
    /// </summary>
    void CreateListChannel(List<GameChannelData> listChannel)
    {
        for (int i = 0; i < listCreatedChannel.Count; i++)
        {
            Destroy(listCreatedChannel[i]);
        }
        listCreatedChannel.Clear();

        for (int i = 0; listChannel != null && i < listChannel.Count; i++)
        {
            GameObject channel = CreateRow(prefabChannel, parentChannel);
            channel.GetComponent<ListChannelRegular>().Init(listChannel[i], SelectChannel);
            listCreatedChannel.Add(channel);
        }
    }

    void SelectChannel(GameChannelData channel)
    {
        StaticData.selectedTableData = channel.gameTableData;
        StaticData.selectedTableData.channelID = channel.channelID;
        SceneUtility.ChangeScene("Poker");
    }

    GameObject CreateRow(GameObject prefab, Transform parent)
    {
        GameObject row = Instantiate(prefab);
        row.transform.SetParent(parent);
        row.transform.localScale = Vector3.one;
        return row;
    }
}
