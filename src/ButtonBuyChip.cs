/*
 * Displays one chip package from an SKU and hands that same SKU back to the caller when tapped.
 * Init must run first, since the tap handler uses the stored SKU and callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuyChip : MonoBehaviour {

	public Image itemImage;
	public Image chipImage;
	public Text txtChip;
	public Text txtValue;

	public GameObject overlayPopup;

	System.Action<SKUData> callback;
	SKUData tempSKU;

	public void Init(SKUData skuData, System.Action<SKUData> action, bool isOnDelay)
	{
		tempSKU = skuData;
		callback = action;
		EnumData.CurrencyType enumCurrency = (EnumData.CurrencyType)tempSKU.skuCurrencyID;
		GlobalSystem.instance.SpriteStackChipFormatter (itemImage, tempSKU.skuChipStackID, enumCurrency);
		txtChip.text = tempSKU.skuName;
		txtValue.text = tempSKU.shopItem.LocalizedPrice;
		if (isOnDelay) {
			overlayPopup.SetActive (true);
		}

	}

	public void btn_PressShopScene()
	{
		GlobalSystem.instance.playSoundTap ();
		if (callback != null) {
			callback.Invoke(tempSKU);
			// The purchase delay starts only when a callback was given, so a button with no
			// callback just plays the tap sound.
			GlobalSystem.instance.SetPurchaseDelay ();
		}
	}
}
