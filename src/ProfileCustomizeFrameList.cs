/*
 * One frame choice in a toggle group. Frames that need no purchase hide their chip icon and price,
 * and turning the toggle on writes the frame ID to StaticData.frameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeFrameList : MonoBehaviour {

	public Toggle toggleThis;
	public Image frameImage;
	public Image chipImage;
	public Text framePrice;
	PokerProfileCustomizeFrameData currentFrameData;

	public void Init(PokerProfileCustomizeFrameData frameData, GameObject parentGameObj)
	{
		toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
		currentFrameData = frameData;
		if (!currentFrameData.isNeedToBuy)
		{
			chipImage.enabled = false;
			framePrice.enabled = false;
		}


	}

	public void ToggleSelected()
	{
		if (toggleThis.isOn)
		{
			StaticData.frameData.frameID = currentFrameData.frameID;
			Debug.Log("id : " + StaticData.frameData.frameID);
		}
	}
}
