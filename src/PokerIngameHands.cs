/*
 * Fills the hand-ranking panel with jackpot bonus text. Init reads StaticData.jackpotData, every
 * label is blanked first, then each card entry whose name matches one of ten hand names writes its
 * percentage into that label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PokerIngameHands : MonoBehaviour {
	public Text jackpotRoyal;
	public Text jackpotStraightFlush;
	public Text jackpotFlush;
	public Text jackpotFourKind;
	public Text jackpotFullHouse;
	public Text jackpotStraight;
	public Text jackpotThreeKind;
	public Text jackpotTwoPair;
	public Text jackpotOnePair;
	public Text jackpotHighCard;

	public void Init()
	{
		Debug.Log("WILL UPDATE ALL JACKPOT INFO");
		UpdateJackpotInfo(StaticData.jackpotData);
	}

	private void UpdateJackpotInfo(JackpotData data)
	{
		// Clearing first means a label from an earlier call does not survive when the new data
		// lacks that hand.
		this.ClearText();
		List<JackpotCardData> jackpotCardData = data.jackpotCardDataList;
		int count = jackpotCardData.Count;
		Debug.Log("Card Count : " + count);
		string tempText = string.Empty;

		for(int n = 0; n < count; n++)
		{
			// The ratio becomes a percentage, so 0.05 gives "WIN 5% JACKPOT".
			float valueTemp = jackpotCardData[n].bonusConversionRatio * 100;
			tempText = string.Format("WIN {0}% JACKPOT", valueTemp.ToString());
			// Names must match exactly. An entry with any other name is ignored, and a hand with
			// no entry keeps the empty text set by ClearText.
			switch(jackpotCardData[n].jackpotCardName)
			{
				case "Royal Flush": jackpotRoyal.text = tempText; break;
				case "Straight Flush": jackpotStraightFlush.text = tempText; break;
				case "Flush": jackpotFlush.text = tempText; break;
				case "Four of a Kind": jackpotFourKind.text = tempText; break;
				case "Full House": jackpotFullHouse.text = tempText; break;
				case "Straight": jackpotStraight.text = tempText; break;
				case "Three of a Kind": jackpotThreeKind.text = tempText; break;
				case "Two Pair": jackpotTwoPair.text = tempText; break;
				case "One Pair": jackpotOnePair.text = tempText; break;
				case "High Card": jackpotHighCard.text = tempText; break;
			}
		}
	}

	void ClearText()
	{
		jackpotRoyal.text = string.Empty;
		jackpotStraightFlush.text = string.Empty;
		jackpotFlush.text = string.Empty;
		jackpotFourKind.text = string.Empty;
		jackpotFullHouse.text = string.Empty;
		jackpotStraight.text = string.Empty;
		jackpotThreeKind.text = string.Empty;
		jackpotTwoPair.text = string.Empty;
		jackpotOnePair.text = string.Empty;
		jackpotHighCard.text = string.Empty;
	}
}
