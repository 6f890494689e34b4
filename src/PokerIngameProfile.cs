/*
 * Opens a player's profile panel. Init shows the panel, writes the player's ID, title, name and
 * stats in gold text, starts the picture load and picks a badge sprite from StaticData.badgeList
 * by achievementId. In regular games it then rebuilds the emoticon list from
 * StaticData.listTopGift. Choosing an emoticon sends it, with the stored player, to the callback
 * and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PokerIngameProfile : MonoBehaviour {

	public ArrowRectScroll arrowScrollScript;
	public Transform parentEmot;
	public GameObject prefabEmot;
	public Image profilePicture;
	public Image iconBadge;
	public Text txtID, txtTitle, txtName, txtHighestWinValue, txtTotalGamesValue, txtWinRatioValue, txtBestCardValue;
	public List<ListEmot> listEmot = new List<ListEmot>();

	System.Action<EmoticonData, PokerPlayerData> emot;
	PokerPlayerData player;

	public void Init(PokerPlayerData data, System.Action<EmoticonData, PokerPlayerData> actEmot)
	{
		gameObject.SetActive(true);

		player = data;
		emot = actEmot;

		txtID.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.playerID.ToString());
		txtTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.titleName);
		txtName.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.playerName);
		txtHighestWinValue.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.profileHighestWin.ToString());
		txtTotalGamesValue.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.profileTotalGames.ToString());
		txtWinRatioValue.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.profileWinRatio.ToString() + "%");
		txtBestCardValue.text =  GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + player.profileBestCard);

		if(!string.IsNullOrEmpty(player.playerURLProfilePicture)){
			StartCoroutine(CoreAPI.instance.LoadImage(player.playerURLProfilePicture, ImageLoader));
		}

		// An achievementId of 0 hides the badge. An id not found in the list leaves the badge
		// enabled with its previous sprite.
		if(player.achievementId == 0){
			iconBadge.enabled = false;
		}else{
			iconBadge.enabled = true;
			
			var list = StaticData.badgeList;
			int totalIndex = list.Count;
			for(int i = 0;i < totalIndex; i++)
			{
				if(list[i].id == player.achievementId)
				{
					Debug.Log("Found achievement data");
					if(list[i].keyword != "0")
					{
						Debug.Log("get badge keyword");
						iconBadge.sprite = BadgeManager.instance.LoadSprite(list[i].keyword);
						Debug.Log("keyword : "+list[i].keyword);
					}
					break;
				}
			}
		}

		SetListEmo();
	}

	void ImageLoader(Sprite sp)
	{
		profilePicture.sprite = sp;
	}

	void SetListEmo()
	{
		if(StaticData.gameType == EnumData.PokerType.regular)
		{
			GameObject temp = null;

			int count = listEmot.Count;
			// Old entries are destroyed and the list is emptied before the rebuild, so repeated
			// Init calls do not stack entries.
			for(int n = 0; n < count; n++)	
				Destroy(listEmot[n].gameObject);

			listEmot.Clear();

			count = StaticData.listTopGift.Count;
			for(int n = 0; n < count; n++)
			{
				temp = Instantiate(prefabEmot);
				temp.transform.SetParent(parentEmot);
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localEulerAngles = Vector3.zero;
				// Resetting the local transform after SetParent places each new entry at the
				// parent's origin, with no rotation and unit scale.
				temp.transform.localScale = Vector3.one;
				temp.GetComponent<ListEmot>().Init(StaticData.listTopGift[n], BtnEmot);
				listEmot.Add(temp.GetComponent<ListEmot>());
			}

			// Runs after the entries exist, so the scroll arrows match the new content.
			arrowScrollScript.InitDirArrow();
		}
	}

	public void BtnEmot(EmoticonData eData)
	{
		if(emot != null)
		{
			// The panel closes only when a callback was supplied.
			emot(eData, player);
			gameObject.SetActive(false);
		}
	}
}
