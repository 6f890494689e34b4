/*
 * Fills a quick-action panel for one player at the poker table. Init stores the player and two
 * callbacks, starts loading the profile picture, then fills the item and gift slots from
 * StaticData.listTopItem. One counter runs through listItem first and then listGift, so the gift
 * slots show the entries that follow the items, and any slot past the end of the list is disabled.
 * In sit_n_go and tournament games every slot is disabled. The button handlers send a slot's
 * emoticon data and the stored player to the gift callback, or the player alone to the more
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PokerIngameEmotRound : MonoBehaviour {

	public Image profilePicture;
	public List<EmotRound> listGift = new List<EmotRound>();
	public List<EmotRound> listItem = new List<EmotRound>();

	System.Action<EmoticonData, PokerPlayerData> gift;
	System.Action<PokerPlayerData> more;
	PokerPlayerData player;

	public void Init(PokerPlayerData data, System.Action<EmoticonData, PokerPlayerData> actGift, System.Action<PokerPlayerData> actMore)
	{
		player = data;
		gift = actGift;
		more = actMore;

		StartCoroutine(CoreAPI.instance.LoadImage(player.playerURLProfilePicture, null, profilePicture));

		DisplayFavoriteOtherPlayer();
	}

	void DisplayFavoriteOtherPlayer()
	{
		// ctr is not reset between the two loops and goes up for every slot, shown or not. With 3
		// item slots, 2 gift slots and 4 top items, the items take entries 0–2, the first gift
		// slot takes entry 3 and the second gift slot is disabled.
		int count = listItem.Count;
		int ctr = 0;
		for(int n = 0; n < count; n++)
		{
			if(StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
				listItem[n].Enable(false);
			else if(ctr < StaticData.listTopItem.Count)
			{
				listItem[n].Enable(true);
				listItem[n].emotData = StaticData.listTopItem[ctr];
				listItem[n].txtPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.tip_Value));
				// Writes the clicked currency onto the shared emoticon data; a currency outside
				// these three leaves chipType unchanged.
				switch(StaticData.clickedCurrency)
				{
					case EnumData.CurrencyType.silver: listItem[n].emotData.chipType = EnumData.CurrencyType.silver; break;
					case EnumData.CurrencyType.gold: listItem[n].emotData.chipType = EnumData.CurrencyType.gold; break;
					case EnumData.CurrencyType.diamond: listItem[n].emotData.chipType = EnumData.CurrencyType.diamond; break;
				}
				GlobalSystem.instance.SpriteChipFormatter(listItem[n].iconChip, (int)listItem[n].emotData.chipType);
				listItem[n].iconEmot.sprite = AssetManager.instance.LoadSprite(listItem[n].emotData.keywordEmoSprite);
				Debug.Log("Load sprite " + listItem[n].emotData.keywordEmoSprite);
			}
			else
				listItem[n].Enable(false);

			ctr++;
		}

		count = listGift.Count;
		for(int n = 0; n < count; n++)
		{
			if(StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
				listGift[n].Enable(false);
			else if(ctr < StaticData.listTopItem.Count)
			{
				listGift[n].Enable(true);
				listGift[n].emotData = StaticData.listTopItem[ctr];
				listGift[n].txtPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.tip_Value));
				switch(StaticData.clickedCurrency)
				{
					case EnumData.CurrencyType.silver: listGift[n].emotData.chipType = EnumData.CurrencyType.silver; break;
					case EnumData.CurrencyType.gold: listGift[n].emotData.chipType = EnumData.CurrencyType.gold; break;
					case EnumData.CurrencyType.diamond: listGift[n].emotData.chipType = EnumData.CurrencyType.diamond; break;
				}
				GlobalSystem.instance.SpriteChipFormatter(listGift[n].iconChip, (int)listGift[n].emotData.chipType);
				listGift[n].iconEmot.sprite = AssetManager.instance.LoadSprite(listGift[n].emotData.keywordEmoSprite);
			}
			else
				listGift[n].Enable(false);

			ctr++;
		}
	}

	public void BtnEmot(int index)
	{
		if(StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
		{
			GlobalSystem.instance.playSoundTap();

			Debug.Log("Index " + index);
			// listGift[index] is read directly, so index must be below the gift slot count.
			if(gift != null)
			{
				Debug.Log("List gift count " + listGift.Count);
				gift(listGift[index].emotData, player);
			}
		}
	}

	public void BtnItem(int index)
	{
		GlobalSystem.instance.playSoundTap();

		// Item slots use the same gift callback as gift slots, passing the item's emoticon data.
		if(gift != null)
			gift(listItem[index].emotData, player);
	}

	public void BtnMore()
	{
		GlobalSystem.instance.playSoundTap();

		if(more != null)
			more(player);
	}
}
