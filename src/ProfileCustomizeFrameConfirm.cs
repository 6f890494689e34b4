/*
 * Confirms using a frame. Init swaps the frame list popup for this dialog, and BtnNo swaps them
 * back. BtnYes marks the frame as owned and in use in the customize list, then resets the profile
 * popups and refreshes the HUD chips.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeFrameConfirm : MonoBehaviour {

	public GameObject popFrame;
	public Text txtConfirm;
	public Image model;
	PokerProfileCustomizeFrameData currentFrameData;

	public void Init(string confirm, PokerProfileCustomizeFrameData dataFrame)
	{
		this.gameObject.SetActive(true);
		popFrame.SetActive(false);
		txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + confirm);
		currentFrameData = dataFrame;
		if (model != null) {
			GlobalSystem.instance.ModelPopRandomChanger (model);
		}
	}

	public void BtnYes(){
		Debug.Log ("CONFIRM YES - SEND API. IF SUCCESS CHANGE STATIC, UPDATE THE FRAME & UPDATE LIST");
		// frameID is used as an index into FrameList, so frame IDs must match list positions.
		PlayerProfileCustomizeSystem.instance.CustomizeList.FrameList[currentFrameData.frameID].isNeedToBuy = false;
		PlayerProfileCustomizeSystem.instance.CustomizeList.FrameList[currentFrameData.frameID].inUsing = true;
		PlayerProfileSystem.instance.DefaultPopupCondition ();
		PlayerProfileSystem.instance.hudUpdateChip ();
	}

	public void BtnNo() {
		popFrame.SetActive (true);
		this.gameObject.SetActive (false);
	}
}
