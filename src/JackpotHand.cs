/*
 * Renders one jackpot hand: its name, a bonus line and one card image per entry in cards.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotHand : MonoBehaviour {

	public Text jackpotTitle;
	public Text jackpotDescription;
	public Image[] cards;

	JackpotCardData originalData;

	public void Init(JackpotCardData data)
	{
		originalData = data;
		jackpotTitle.text = data.jackpotCardName;
		// Bonus type 1 reads the ratio as a blind multiple, e.g. 5 gives "WIN 5x BLIND"; any other
		// type reads it as a fraction, so 0.25 gives "WIN 25% JACKPOT".
		if (data.jackpotBonusType == 1) {
			jackpotDescription.text = string.Format ("WIN {0}x BLIND", data.bonusConversionRatio); 
		} else {
			float value = data.bonusConversionRatio * 100;
			jackpotDescription.text = string.Format ("WIN {0}% JACKPOT", value); 
		}
			
		// data.cardID needs at least as many entries as the cards array.
		for (int i = 0; i < cards.Length; i++) {
			cards [i].sprite = GlobalSystem.instance.GetCardSprite (data.cardID [i].ToString ());
		}
	}
}
