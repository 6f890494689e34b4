/*
 * Drives the chip conversion panel: the player types an amount of one currency and sees what it
 * buys in each of the other two. Init picks the origin currency, places the other two left and
 * right, and caches both exchange ratios. inputChipOrigin multiplies the typed amount by each
 * ratio and enables a side only when its floored result is positive. The convert buttons hand
 * origin, target, amount and ratio to PokerShopConvertConfirm, which also uses the static instance
 * to clear the input after a successful conversion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PokerShopConvert : MonoBehaviour {

	public static PokerShopConvert instance;
	public PokerShopConvertConfirm convertConfirm;

	public InputField txtChipOrigin;
	public Text txtChipValueLeft;
	public Text txtChipValueRight;
	public Text nameLeft;
	public Text nameRight;

	public Image chipOrigin;
	public Image chipConvertLeft;
	public Image chipConvertRight;

	public GameObject popShop;

	public GameObject btnConvertLeft;
	public GameObject btnConvertRight;
	public GameObject btnConvertLeftCover;
	public GameObject btnConvertRightCover;

	/// <summary>
	/// Currency IDs of the origin and of the left and right targets; Init sets them to 1, 2 and 3
	/// in some order.
	/// </summary>
	int originID;
	int convertID1;
	int convertID2;

	/// <summary>
	/// originValue is the last parsed input; ratio1 and ratio2 are multiplied by it to give the
	/// left and right results.
	/// </summary>
	float originValue;
	float ratio1;
	float ratio2;

	void Start() {
		instance = this;
		ResetConvert ();
		// Outside the "Poker" scene the panel opens on the currency that was clicked; the labels
		// are then rewritten from the saved "chip_type" preference, which every way into the shop
		// saves with that currency.
		if (SceneManager.GetActiveScene ().name != "Poker"){
			Init ((int)StaticData.clickedCurrency);
			if (PlayerPrefs.GetString ("chip_type") == "" + EnumData.CurrencyType.silver) {
				LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_gold");
				LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_diamond");
			} else if (PlayerPrefs.GetString ("chip_type") == "" + EnumData.CurrencyType.gold) {
				LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_silver");
				LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_diamond");
			} else {
				LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_silver");
				LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_gold");
			}
		}
	}

	/// <summary>
	/// Zeroes the amounts and hides both convert buttons behind their covers; Init calls it before
	/// switching currency so old results never show next to new ratios.
	/// </summary>
	public void ResetConvert(){
		txtChipOrigin.text = "0";
		txtChipValueLeft.text = "0";
		txtChipValueRight.text = "0";
		btnConvertLeft.SetActive (false);
		btnConvertRight.SetActive (false);
		btnConvertLeftCover.SetActive (true);
		btnConvertRightCover.SetActive (true);
	}

	void ChipSpriteChanger(){
		GlobalSystem.instance.SpriteChipFormatter (chipOrigin, originID);
		GlobalSystem.instance.SpriteChipFormatter (chipConvertLeft, convertID1);
		GlobalSystem.instance.SpriteChipFormatter (chipConvertRight, convertID2);
	}

	/// <summary>
	/// The two targets fill left and right in ascending ID order, e.g. origin 2 gives left 1 and
	/// right 3. An ID outside 1 to 3 matches no case and changes nothing, not even the reset.
	/// </summary>
	public void Init(int currencyId){
		switch (currencyId) {
		case 1:
			ResetConvert ();
			originID = 1;
			convertID1 = 2;
			convertID2 = 3;
			ratio1 = GlobalUtility.CurrencyConverter (originID, convertID1);
			ratio2 = GlobalUtility.CurrencyConverter (originID, convertID2);
			ChipSpriteChanger ();
			LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_gold");
			LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_diamond");
			break;
		case 2:
			ResetConvert ();
			originID = 2;
			convertID1 = 1;
			convertID2 = 3;
			ratio1 = GlobalUtility.CurrencyConverter (originID, convertID1);
			ratio2 = GlobalUtility.CurrencyConverter (originID, convertID2);
			ChipSpriteChanger ();
			LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_silver");
			LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_diamond");
			break;
		case 3:
			ResetConvert ();
			originID = 3;
			convertID1 = 1;
			convertID2 = 2;
			ratio1 = GlobalUtility.CurrencyConverter (originID, convertID1);
			ratio2 = GlobalUtility.CurrencyConverter (originID, convertID2);
			ChipSpriteChanger ();
			LanguageManager.instance.SafeTranslateText (nameLeft, "pokershop_silver");
			LanguageManager.instance.SafeTranslateText (nameRight, "pokershop_gold");
			break;
		}
	}
		
	/// <summary>
	/// Unlike ResetConvert, this leaves the fields empty instead of "0".
	/// </summary>
	public void ClearInputField(){
		btnConvertLeft.SetActive (false);
		btnConvertLeftCover.SetActive (true);
		btnConvertRight.SetActive (false);
		btnConvertRightCover.SetActive (true);
		txtChipOrigin.text = string.Empty;
		txtChipValueLeft.text = string.Empty;
		txtChipValueRight.text = string.Empty;
	}

	public void inputChipOrigin(){
		if (!string.IsNullOrEmpty (txtChipOrigin.text)) {
			// float.Parse throws on non-numeric text, so the input field must only accept numbers.
			originValue = float.Parse (txtChipOrigin.text);
			// Results are floored, so a side is offered only when the amount buys at least one
			// whole unit: with ratio 0.01, 150 gives 1 and 99 gives 0, which shows N/A.
			long leftResult = (long)System.Math.Floor (originValue * ratio1);
			long rightResult = (long)System.Math.Floor (originValue * ratio2);
			Debug.Log (leftResult + " : " + rightResult);
			if (leftResult <= 0) {
				btnConvertLeft.SetActive (false);
				btnConvertLeftCover.SetActive (true);
				txtChipValueLeft.text = "N/A";
			} else {
				btnConvertLeft.SetActive (true);
				btnConvertLeftCover.SetActive (false);
				txtChipValueLeft.text = GlobalUtility.CurrencyFormater (leftResult);
				// Formatted results longer than six characters drop from font size 80 to 60.
				if (txtChipValueLeft.text.Length > 6) {
					txtChipValueLeft.fontSize = 60;
				} else {
					txtChipValueLeft.fontSize = 80;
				}
			}
			if (rightResult <= 0) {
				btnConvertRight.SetActive (false);
				btnConvertRightCover.SetActive (true);
				txtChipValueRight.text = "N/A";
			} else {
				btnConvertRight.SetActive (true);
				btnConvertRightCover.SetActive (false);
				txtChipValueRight.text = GlobalUtility.CurrencyFormater (rightResult);
				if (txtChipValueRight.text.Length > 6) {
					txtChipValueRight.fontSize = 60;
				} else {
					txtChipValueRight.fontSize = 80;
				}
			}
		} else {
			// An empty field zeroes the stored amount and hides both convert buttons.
			originValue = 0;
			ClearInputField ();
			Debug.Log ("null " + originID + " -> " + convertID1);
		}
	}

	/// <summary>
	/// Opens the confirmation for the left target with the stored amount and ratio, and hides the
	/// shop popup if one is set; converRight does the same for the right target.
	/// </summary>
	public void converLeft(){
		Debug.Log (originID + " -> " + convertID1);
		convertConfirm.Init ("pokershop_ask_convert", originID, convertID1, originValue, ratio1);
		if (popShop != null) {
			popShop.SetActive (false);
		}
	}
	public void converRight(){
		Debug.Log (originID + " -> " + convertID2);
		convertConfirm.Init ("pokershop_ask_convert", originID, convertID2, originValue, ratio2);
		if (popShop != null) {
			popShop.SetActive (false);
		}

	}


}
