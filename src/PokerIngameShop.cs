/*
 * Controls the in-game shop window, which has two tabs: buying chips and converting currency. The
 * buy tab rebuilds one ButtonBuyChip for each StaticData.listSKU entry and sends presses to
 * IAPCallback, which starts a store purchase. The convert tab shows the silver, gold and diamond
 * toggles and passes the chosen id to convert. isBuy and isConvert record the active tab and
 * decide what ToggleShopSetup does when a currency toggle changes. BtnClose returns to the convert
 * tab and tells PokerSystem the shop closed before hiding the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PokerIngameShop : MonoBehaviour {
	public static PokerIngameShop instance;

	public PokerShopConvert convert;
	public PokerShopSuccess success;
	public GameObject frameBuyChip, frameConvert;
	public GameObject prefabBuyChip;
	public Transform parentList;
	public Toggle togBuy, togConvert, togSilver, togGold, togDiamond;
	public ScrollRect scrollRect;
	public Text titleBuy, titleConvert;

	SKUData tempSKUData;
	bool isConvert;

	void Start()
	{
		// The static instance is set here, so it is null until this object's Start has run.
		instance = this;

		if(StaticData.isShopEnable)
		{
		}
		else
		{
			togBuy.gameObject.SetActive(false);
		}

		// Outside the "Poker" scene the window opens on the convert tab.
		if(Application.loadedLevelName != "Poker") ResetShopFrame();
	}

	public void ResetShopFrame()
	{
		isBuy = false;
		togBuy.isOn = false;

		togConvert.isOn = true;
		isConvert = true;
		convert.ResetConvert();
		toggleConvert();
	}

	private List<GameObject> listCreateGameObj = new List<GameObject>();

	void ClearList()
	{
		int count = listCreateGameObj.Count;
		if(count > 0)
		{
			for(int n = 0; n < count; n++)
				Destroy(listCreateGameObj[n]);

			listCreateGameObj.Clear();
		}
	}

	public void CreateListShop()
	{
		Debug.Log("Create List Shop In Game");
		// Scrolls back to the first item and destroys the previous buttons, so entries are not
		// duplicated.
		scrollRect.horizontalNormalizedPosition = 0;
		ClearList();
		
		int count = StaticData.listSKU.Count;
		for(int n = 0; n < count; n++)
		{
			SKUData temp = StaticData.listSKU[n];
			GameObject tempGO = Instantiate(prefabBuyChip);
			tempGO.transform.SetParent(parentList);
			tempGO.transform.localPosition = Vector3.zero;
			tempGO.transform.localEulerAngles = Vector3.zero;
			tempGO.transform.localScale = Vector3.one;
			tempGO.GetComponent<ButtonBuyChip>().Init(temp, IAPCallback, GlobalSystem.instance.GetIsBuyDelay());	
			listCreateGameObj.Add(tempGO);
		}
	}

	public void IAPCallback(SKUData data)
	{
		Debug.Log("IAPCallback in game");
		Debug.Log("Session ID : " + (string.IsNullOrEmpty(StaticData.apiSession) ? "none" : "set"));
		// A purchase starts only when the shop is enabled and a session string exists; otherwise
		// the press does nothing.
		if(StaticData.isShopEnable && !string.IsNullOrEmpty(StaticData.apiSession))
		{
			Debug.Log("INIT Purchase");
			GlobalSystem.instance.debugList.Add("INIT Purchase : " + data.shopItem.id);
			UM_InAppPurchaseManager.instance.Purchase(data.shopItem.AndroidId);
		}
	}

	void UIShowToggles(bool value)
	{
		togSilver.transform.gameObject.SetActive(value);
		togGold.transform.gameObject.SetActive(value);
		togDiamond.transform.gameObject.SetActive(value);
	}

	void togSub()
	{
		frameBuyChip.SetActive(togBuy.isOn);
		frameConvert.SetActive(togConvert.isOn);
		titleBuy.enabled = togBuy.isOn;
		titleConvert.enabled = togConvert.isOn;
		Debug.Log("buy : " + togBuy.isOn + " - convert : " + togConvert.isOn);
	}

	/// <summary>
	/// Starts as true, so ToggleShopSetup takes the buy branch until a tab toggle or ResetShopFrame
	/// changes it.
	/// </summary>
	bool isBuy = true;
	public void toggleBuyChip()
	{
		isBuy = togBuy.isOn;
		UIShowToggles(false);
		if(StaticData.isShopEnable) CreateListShop();
		togSub();
	}

	public void toggleConvert()
	{
		togSilver.isOn = true;
		togGold.isOn = false;
		togDiamond.isOn = false;
		isConvert = togConvert.isOn;
		convert.ResetConvert();
		UIShowToggles(true);
		togSub();
	}

	int originChipId = -1;

	public void ToggleShopSetup(int chipId)
	{
		if(isBuy)
		{
			originChipId = 3;
			Debug.Log("isBuy - List " + chipId);
			if(StaticData.isShopEnable) CreateListShop();
		}
		else if(isConvert)
		{
			convert.Init(chipId);
		}
	}

	public void ToggleHandler(int indicator)
	{
		ToggleShopSetup(indicator);
	}

	public void BtnClose()
	{
		ToggleShopSetup((int)EnumData.CurrencyType.silver);
		ResetShopFrame();
		togSilver.isOn = true;
		frameBuyChip.SetActive(true);
		frameConvert.SetActive(false);
		PokerSystem.pokerInstance.ShopClose();
		gameObject.SetActive(false);
	}
}
