/*
 * Shows the result of a conversion: the amount, a chip icon and a stack image for the target
 * currency. btnOK closes it at the poker table through PokerSystem, and btnOKShop closes it in the
 * shop through the HUD and the shop overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerShopSuccess : MonoBehaviour {

	public static PokerShopSuccess instance;

	public Text chipValue;
	public Image chipIconImage;
	public Image chipStackImage;
	int chipStackID;

	void Start() {
		instance = this;
	}

	public void Init(int resultId, string getResultValue) {
		Debug.Log ("Init Poker Shop Success");
		this.gameObject.SetActive (true);
		chipValue.text = getResultValue;
		imageChipChanger (resultId);
		GlobalSystem.instance.SpriteChipFormatter (chipIconImage, resultId);
	}

	void imageChipChanger(int currencyId){
		EnumData.CurrencyType currencyType = (EnumData.CurrencyType)currencyId;
		// The stack image ID is fixed at 1, whatever amount was converted.
		GlobalSystem.instance.SpriteStackChipFormatter (chipStackImage,1,currencyType);
	}

	public void btnOK() {
		PokerSystem.pokerInstance.SetGlobalChipAnimation ();
		this.gameObject.SetActive (false);
		PokerSystem.pokerInstance.ShopClose ();
	}

	public void btnOKShop() {
		HUDSystem.instance.SetGlobalChipAnimation ();
		this.gameObject.SetActive (false);
		ShopSystem.instance.SetPopUpOverlay (false);
	}
}
