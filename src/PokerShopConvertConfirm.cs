/*
 * Confirms a chip conversion and sends it to the server. Init shows the dialog with the chip icons
 * and the expected result. BtnYes sends origin, target and the whole-number amount through
 * ConvertChipAPI, hides the dialog and shows the loading spinner; the callback then opens
 * PokerShopSuccess or the failure popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerShopConvertConfirm : MonoBehaviour {

	public GameObject popShop;
	public GameObject popFail;
	public PokerShopSuccess popSuccess;

	public Text txtConfirm;
	public Text txtChipOrigin;
	public Text txtChipValue1;
	public Text txtChipValue2;

	public Image chipOrigin;
	public Image chipResult1;
	public Image chipResult2;

	public Text textAnd;

	int resultID;
	int floorResult;
	float ratio;
	float valueOrigin;
	int originId;


	public void Init(string confirm, int originId, int resultId, float originValue, float ratioResult)
	{
		this.gameObject.SetActive(true);
		this.originId = originId;
		this.resultID = resultId;
		LanguageManager.instance.SafeTranslateText(txtConfirm, confirm);
		GlobalSystem.instance.SpriteChipFormatter(chipOrigin, originId);
		GlobalSystem.instance.SpriteChipFormatter(chipResult1, resultID);
		calculateConvert(originValue, ratioResult);
		StaticData.popupState = EnumData.PopupState.on;
	}
	/// <summary>
	/// The result is the floor of ratio times amount, and the second line shows the origin chips
	/// left over, which is the amount minus the origin cost of that floored result. For 150 with
	/// ratio 0.01, the result is 1 and the leftover is 150 - 100 = 50.
	/// </summary>
	void calculateConvert(float originValue, float ratioResult){
		ratio = ratioResult;
		valueOrigin = originValue;
		txtChipOrigin.text = GlobalUtility.CurrencyFormater((long)valueOrigin);
		var real = ratio * valueOrigin;
		floorResult = Mathf.FloorToInt (real);
		float remainder = (int)valueOrigin - (int)((1/ratio)*floorResult);
		Debug.Log("ORIGIN:"+valueOrigin + " Real: " + real + " Floor: " + floorResult + " Value: " + remainder);
		txtChipValue1.text = GlobalUtility.CurrencyFormater (floorResult); 
			chipResult2.enabled = true;
			txtChipValue2.enabled = true;
			textAnd.enabled = true;
				// The leftover is counted in the origin currency, so its icon copies the origin
				// chip sprite.
				chipResult2.sprite = chipOrigin.sprite;
				Debug.Log("remainning : " + remainder);
				txtChipValue2.text = GlobalUtility.CurrencyFormater ((int)remainder);
	}
	void convertFail(){
		popFail.SetActive(true);
		StaticData.popupState = EnumData.PopupState.on;
	}
	void convertSuccess(){
		popSuccess.Init (resultID, floorResult.ToString ());
	}

	public void BtnYes(){
		Debug.Log("SEND API TO SERVER");
		// Only whole origin chips are sent; a typed 150.7 sends 150.
		var floorValue = Mathf.FloorToInt(valueOrigin);
		Debug.Log("### " + originId + " " + resultID + " " + floorValue);
		ConvertChipAPI.Instance.SendRequestToServer(originId, resultID, floorValue, ConvertChipCallback);
		this.gameObject.SetActive(false);
		GlobalSystem.instance.ShowLoadingRotation (true);
	}
	/// <summary>
	/// The spinner is hidden before either branch runs. On success, the HUD animation and the input
	/// clearing each run only if that component exists in the scene.
	/// </summary>
	void ConvertChipCallback(bool isError)
	{
		GlobalSystem.instance.ShowLoadingRotation (false);
		if (!isError)
		{
			convertSuccess();
			if (HUDSystem.instance != null) {
				HUDSystem.instance.SetGlobalChipAnimation ();
			}
			if (PokerShopConvert.instance != null) {
				PokerShopConvert.instance.ClearInputField ();
			}
		}
		else
		{
			Debug.Log("Convert Chip Fail");
			convertFail();
		}
	}

	/// <summary>
	/// Closes the poker-table shop and reopens the shop popup, leaving the popup state on.
	/// </summary>
	public void BtnNo(){
		PokerSystem.pokerInstance.ShopClose ();
		this.gameObject.SetActive (false);
		popShop.SetActive (true);
		StaticData.popupState = EnumData.PopupState.on;
	}
	public void BtnNoShop(){
		this.gameObject.SetActive (false);
		StaticData.popupState = EnumData.PopupState.off;
	}

}
