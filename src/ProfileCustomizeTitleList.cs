/*
 * One title choice in a toggle group. Init shows the title name, looks up a badge sprite for the
 * title's achievement, keeps the badge URL and sets the toggle from the in-use flag. Turning the
 * toggle on copies the name, both IDs, the badge URL and the in-use flag into
 * PlayerProfileSystem's chosen title.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileCustomizeTitleList : MonoBehaviour {

	public Toggle toggleThis;
	public Text titleText;
	public Image badgeImage;
	public string badgeUrl;
	int idTitle;
	int achievementId;

	public void Init(PokerProfileCustomizeTitleData data, GameObject parentGameObj)
	{
		toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
		titleText.text = data.titleName;
		Debug.Log (titleText.text);
		idTitle = data.titleID;
		achievementId = data.achievementId;
		Debug.Log ("Inited achievement id : " + achievementId);
		List<BadgeAchievementData> tempList = StaticData.badgeList;
		var size = tempList.Count;
		// Linear search of StaticData.badgeList for the first entry with this achievement ID; a
		// keyword of "0" or no match leaves the badge sprite as it is.
		for (int i = 0; i < size; i++) {
			if (tempList [i].id == achievementId) {
				Debug.Log ("Found achievement data");
				if (tempList[i].keyword != "0") {
					Debug.Log ("get badge keyword");
					badgeImage.sprite = BadgeManager.instance.LoadSprite (tempList [i].keyword);
					Debug.Log ("keyword : " + tempList [i].keyword);
				}
				break;
			}
		}
		badgeUrl = data.titleImageUrl;
		toggleThis.isOn = data.inUsing;
		this.gameObject.SetActive(true);
		Debug.Log("init Title -> ID : " + idTitle + " Name :" + data.titleName);
	}
 
	public void ToggleSelected()
	{

		PokerProfileCustomizeTitleData newData = new PokerProfileCustomizeTitleData ();
		// Turning the toggle off leaves the chosen title untouched.
		if (toggleThis.isOn) {
			newData.inUsing = true;
				if (newData.inUsing) {
					PlayerProfileSystem.instance.chosenTitle.titleName = titleText.text;
					PlayerProfileSystem.instance.chosenTitle.titleID = idTitle;
					PlayerProfileSystem.instance.chosenTitle.titleImageUrl = badgeUrl;
					PlayerProfileSystem.instance.chosenTitle.inUsing = newData.inUsing;
					PlayerProfileSystem.instance.chosenTitle.achievementId = achievementId;
				}
		} else {
			newData.inUsing = false;
		}


	}
}
