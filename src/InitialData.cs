using System.Collections.Generic;

/// <summary>
/// Start-up settings from axhInitial.php.
/// </summary>
[System.Serializable]
public class InitialData
{
	public string urlPromo;
	public string urlEula;
	public string urlRating;
	public string adminId;
	public bool isShopEnable;
	public bool isMaintenance;
	public string platformIdVer;
	public string apiLanguageVer;
	public int languageVer;
	public float chipBagRatio;
	public long applicationVer;
	public string urlTeaser;
	public string urlBanner;
	/// <summary>
	/// 0 shows the teaser video, 1 the banner image.
	/// </summary>
	public int teaserContentType;

	/// <summary>
	/// The lists start empty rather than null, so they can be iterated before any start-up data
	/// arrives.
	/// </summary>
	public List<LanguageData> listLanguage = new List<LanguageData>();
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
	public List<RatioData> listRatio = new List<RatioData>();
	public List<RankIconData> listRankIcon = new List<RankIconData>();
	public List<SKUData> listSKU = new List<SKUData>();
}
