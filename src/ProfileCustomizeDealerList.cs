/*
 * One dealer choice in a toggle group; turning it on writes its dealer ID to
 * StaticData.dealerData, and turning it off writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeDealerList : MonoBehaviour {

	public Toggle toggleThis;
	public Image dealerImage;
	int idDealer;
 
	public void Init(PokerProfileCustomizeDealerData data, GameObject parentGameObj)
	{
		toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
		idDealer = data.dealerID;
	}

	public void ToggleSelected()
	{
		if (toggleThis.isOn)
		{
			StaticData.dealerData.dealerID = idDealer;
			Debug.Log("Dealer ID : " + idDealer + " " + StaticData.dealerData.dealerID);
		}
	}
}
