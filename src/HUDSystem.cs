/*
 * Shows the player's silver, gold and diamond balances, the connection-signal icon and the HUD
 * buttons that open the shop, settings or the previous scene. The first instance becomes the
 * static singleton, and any later copy destroys its own game object. Start fills the balance
 * texts, schedules the chip sprite animations, shows the stored signal level and starts a ping
 * coroutine that reports back through PingConnectionCallback. Balances are read from
 * StaticData.listStaticCurrency. The curr* fields remember the last shown values, so
 * SetGlobalChipAnimation can count up or down from them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HUDSystem : MonoBehaviour {
	public static HUDSystem instance;
	public SingleSpritesheetAnimation ssAnimSilver;
	public SingleSpritesheetAnimation ssAnimGold;
	public SingleSpritesheetAnimation ssAnimDiamond;
	public SingleSpritesheetAnimation ssAnimIngameShop;
	public Text silver;
	public Text gold;
	public Text diamond;
	public GameObject btnSilver;
	public GameObject btnGold;
	public GameObject btnDiamond;
	public GameObject btnIngameShop;
	public GameObject glowDiamond;
	public GameObject glowGold;
	public GameObject glowSilver;
	public Image imageBackBtn;
	public Image imageSettingBtn;
	public Image imageSignal;
	public Sprite spBackPressed;
	public Sprite spBackHighlighted;
	public Sprite spSettingPressed;
	public Sprite spSettingHighlighted;
	public Sprite[] spritesSignal = new Sprite[3];
	/// <summary>
	/// The latest balances read from StaticData. They keep their old values when the list holds no
	/// entry for a currency.
	/// </summary>
	private long silverLong;
	private long goldLong;
	private long diamondLong;
	/// <summary>
	/// The balances now on screen, used as the start point of the next text animation. They stay 0
	/// until SetChips or SetGlobalChipAnimation runs.
	/// </summary>
	private long currSilver;
	private long currGold;
	private long currDiamond;
	/// <summary>
	/// The number of ping timeouts in a row. Any answer that is not a timeout resets it to 0.
	/// </summary>
	private int pingTimeOutCount = 0;

	// Coroutine PingConnection
	IEnumerator pingCoroutine;

    // Start is called before the first frame update
	public void Start () {
		
		if(instance == null) {
			instance = this;
			SetChips();
			
			// animate hud chips
			AnimateChips();
			
			// animate signal
			this.UpdateSignal(StaticData.signalStatus);
			
			// init and run ping coroutine
			pingCoroutine = CoreAPI.instance.PingConnection(PingConnectionCallback);
			StartCoroutine(pingCoroutine);
		} else {
			Destroy(this.gameObject);
		}
	}
	
	public void btn_Setting () {
		SceneUtility.ChangeScene("Setting");
	}
	
	public void btn_Back () {
		SceneUtility.BackToPreviousScene();
	}
	
	public void btn_Silver () {
		StaticData.clickedCurrency = EnumData.CurrencyType.silver;
		// Concatenating with a string stores the enum member's name, not its number.
		PlayerPrefs.SetString("chip_type", ""+EnumData.CurrencyType.silver);
		ChangeToShopBig();
	}
	
	public void btn_Gold () {
		StaticData.clickedCurrency = EnumData.CurrencyType.gold;
		PlayerPrefs.SetString("chip_type", ""+EnumData.CurrencyType.gold);
		ChangeToShopBig();
	}
	
	public void btn_Diamond () {
		StaticData.clickedCurrency = EnumData.CurrencyType.diamond;
		PlayerPrefs.SetString("chip_type", ""+EnumData.CurrencyType.diamond);
		ChangeToShopBig();
	}

	private void ChangeToShopBig(){
		GlobalSystem.instance.playSoundTap();
		SceneUtility.ChangeScene("Shop Big");
	}


	private void GetChipValue() {
		// A later list entry with the same id overwrites an earlier one.
		for (int i = 0, imax = StaticData.listStaticCurrency.Count; i < imax; i++) {
			if (StaticData.listStaticCurrency[i].id == (int)EnumData.CurrencyType.silver) {  //1 = silver, sesuai di DB >> m_Currency_Type
				silverLong = StaticData.listStaticCurrency[i].value;
			}
			if (StaticData.listStaticCurrency[i].id == (int)EnumData.CurrencyType.gold) {
				goldLong = StaticData.listStaticCurrency[i].value;
			}
			if (StaticData.listStaticCurrency[i].id == (int)EnumData.CurrencyType.diamond) {
				diamondLong = StaticData.listStaticCurrency[i].value;
			}
		}

		GlobalUtility.SaveData();
	}

	/// <summary>
	/// Sets the texts at once, with no animation. It then syncs the curr* fields, so the next
	/// SetGlobalChipAnimation starts from these values.
	/// </summary>
	public void SetChips() {
		GetChipValue();
		
		if (silver != null) {
			silver.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(silverLong));
			gold.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(goldLong));
			diamond.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(diamondLong));

			currSilver = silverLong;
			currGold = goldLong;
			currDiamond = diamondLong;
		} else {
			Debug.Log("no Currency Attached.");
		}
	}
	
	public void SetGlobalChipAnimation () {
		GetChipValue();
		
		// Only the silver text's active state is checked before all three are animated.
		if (silver.gameObject.activeSelf) {
			// Animates from the value last shown to the new one. For example, currSilver 1000 and
			// silverLong 1500 count from 1000 to 1500. The curr fields are updated after this so
			// the next call starts at 1500.
			silver.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currSilver, silverLong);
			gold.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currGold, goldLong);
			diamond.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currDiamond, diamondLong);

			currSilver = silverLong;
			currGold = goldLong;
			currDiamond = diamondLong;
		}
	}
	
	public void SetGlowAnimation (bool state) {
		glowDiamond.SetActive(state);
	}
	
	public void SetChipGlowAnimation (bool state, int chipType) {
		if (chipType == (int)EnumData.CurrencyType.silver) {
			glowSilver.SetActive(true);
			glowGold.SetActive(false);
			glowDiamond.SetActive(false);
		} else if (chipType == (int)EnumData.CurrencyType.gold) {
			glowSilver.SetActive(false);
			glowGold.SetActive(true);
			glowDiamond.SetActive(false);
		} else if(chipType == (int)EnumData.CurrencyType.diamond) {
			glowSilver.SetActive(false);
			glowGold.SetActive(false);
			glowDiamond.SetActive(true);
		}
	}

	public void HideGlowAnimation () {
		glowSilver.SetActive(false);
		glowGold.SetActive(false);
		glowDiamond.SetActive(false);
	}
	
	/// <summary>
	/// signalLevel indexes spritesSignal directly, so it must be 0 to 2. PingConnectionCallback
	/// only passes 0, 1 or 2, and 2 is the best signal.
	/// </summary>
	public void UpdateSignal (int signalLevel) {
		imageSignal.sprite = spritesSignal[signalLevel];
		StaticData.signalStatus = signalLevel;
	}
	
	/// <summary>
	/// Passes the same enumerator created in Start. A C# iterator is not reset, so it continues
	/// from where it stopped rather than starting a fresh ping.
	/// </summary>
	public void RestartPingCoroutine() {
		StartCoroutine(pingCoroutine);
	}

	public void PingConnectionCallback(int ping) {
		// A negative ping counts as a timeout. The check before the increment means the popup
		// opens on the third timeout in a row: the count goes 0→1, then 1→2, and the third timeout
		// sees 2, resets it and raises the disconnect.
		if (ping == -1 || ping < 0) {
			this.UpdateSignal(0); 
			
			// ping connection timeout more than 2 times
			if(pingTimeOutCount == 2){
				pingTimeOutCount = 0;
				
				Debug.Log("PANGGIL SINGLE POP UP DI HUD SYSTEM");
				GlobalSystem.instance.SetFlagDisconnect();
				GlobalSystem.instance.SetPopupSingleDisconnect();
			}else{
				pingTimeOutCount++;
			}
			
		} else if (ping < 301) { 
			pingTimeOutCount = 0;
			this.UpdateSignal(2); 
			
		} else if (ping < 901) { 
			pingTimeOutCount = 0;
			this.UpdateSignal(1); 
			
		} else { 
			pingTimeOutCount = 0;
			this.UpdateSignal(0); 
		}
	}
	
	public void backPressed () {
		imageBackBtn.sprite = spBackPressed;
	}
	
	public void backHighlighted () {
		imageBackBtn.sprite = spBackHighlighted;
	}
	
	public void settingPressed () {
		imageSettingBtn.sprite = spSettingPressed;
	}
	
	public void settingHighlighted () {
		imageSettingBtn.sprite = spSettingHighlighted;
	}

	private void AnimateChips(){
		if(ssAnimSilver != null){
			// Silver starts at 1s, gold at 6s and diamond at 11s, each repeating every 16s. The
			// three chips therefore play 5s apart, one after another.
			InvokeRepeating("AnimateSilver", 1f, 16f);
			InvokeRepeating("AnimateGold", 6f, 16f);
			InvokeRepeating("AnimateDiamond", 11f, 16f);
		}

		if(ssAnimIngameShop != null){
			InvokeRepeating("AnimateIngameShop", 1f, 5f);
		}
	}

	/// <summary>
	/// Plays only while its button is active. A hidden button skips this cycle but stays scheduled.
	/// </summary>
	private void AnimateSilver(){
		if(btnSilver.activeSelf){
			ssAnimSilver.Init(null);
		}
	}

	private void AnimateGold(){
		if(btnGold.activeSelf){
			ssAnimGold.Init(null);
		}
	}

	private void AnimateDiamond(){
		if(btnDiamond.activeSelf){
			ssAnimDiamond.Init(null);
		}
	}

	private void AnimateIngameShop(){
		if(btnIngameShop.activeSelf){
			ssAnimIngameShop.Init(null);
		}
	}
}
