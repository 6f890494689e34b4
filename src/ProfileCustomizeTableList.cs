/*
 * One table design in a toggle group; turning it on writes its table ID to StaticData.tableData,
 * and turning it off writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeTableList : MonoBehaviour {

	public Toggle toggleThis;
	public Image tableImage;
	int idTable;
 
	public void Init(PokerProfileCustomizeTableData data, GameObject parentGameObj)
	{
		toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
		idTable = data.tableID;
	}

	public void ToggleSelected()
	{
		if (toggleThis.isOn)
		{
			StaticData.tableData.tableID = idTable;
			Debug.Log("Table ID : " + idTable + " " + StaticData.tableData.tableID);
		}
	}
}
