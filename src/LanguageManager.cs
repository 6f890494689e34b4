/*
 * Loads a keyword-to-translation table for one chosen language and applies each entry's text,
 * font, size and colour to UI Text components. The table comes either from a JSON file cached
 * under the persistent data path or from a server API. Init reads the chosen language from
 * PlayerPrefs, then downloads when there is no cached file or its version is older than the
 * server's, and otherwise parses the cached file. Either path fills the static languageData, sets
 * isInit and invokes the caller's callback. ChangeLanguage rebuilds the table from the same JSON
 * for another language and reloads the scene. Lookups come in pairs: Safe variants catch a missing
 * keyword and return defaults, while plain ones let KeyNotFoundException propagate.
 */
using UnityEngine;
using System.IO;
using System.Text;

using UnityEngine.UI;
using CasinoMiniJSON;

using System.Collections.Generic;

public class LanguageManager : MonoBehaviour {

	/// <summary>
	/// The cached file lives at persistentDataPath/lang_data/lang_data.json; Init creates the
	/// directory when it is missing.
	/// </summary>
	const string localLanguageDirectory = "lang_data";
	const string jsonName = "lang_data.json";

	/// <summary>
	/// Assigned in Start, so code that reads it before this component's Start has run gets null.
	/// </summary>
	public static LanguageManager instance;

	/// <summary>
	/// Static, so every LanguageManager shares one table; the loaders replace the reference rather
	/// than filling it in place.
	/// </summary>
	static Dictionary<string,LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData> ();
	/// <summary>
	/// Raw JSON last read or downloaded, kept so that RefreshLanguageData and
	/// GetLocalLanguageVersion can re-parse it without reading the file again.
	/// </summary>
	string localJsonText;

	string jsonPath;
	string jsonDirectory;

	/// <summary>
	/// Becomes true only after a table has been built and the callback is about to run; it blocks
	/// repeated Init and decides how RefreshLanguageData rebuilds.
	/// </summary>
	bool isInit;
	bool iSForceUpdate = false;

	/// <summary>
	/// A value of 0 means unknown; it is filled lazily from the "languageDataVer" preference.
	/// </summary>
	int localJsonVer;
	/// <summary>
	/// One-based language id, where 0 means not chosen yet; each parser reads detail index
	/// choosenLanguage - 1.
	/// </summary>
	int choosenLanguage = 0;

	System.Action callback;

	void Start()
	{
	    instance = this;
	}

	public void Init(System.Action delegateAction)
	{
		// Because isInit is set only on success, calling Init again before a load completes
		// repeats the setup and can start another request.
		if (!isInit) {

			jsonDirectory = Path.Combine (Application.persistentDataPath, localLanguageDirectory);

			if (!Directory.Exists (jsonDirectory)) { 
                Directory.CreateDirectory (jsonDirectory);
			}

			jsonPath = Path.Combine (jsonDirectory, jsonName);
			callback = delegateAction;

			Debug.Log (jsonPath);

			if (choosenLanguage == 0) {
				// PlayerPrefs.GetInt returns 0 for a missing key, so 0 here means nothing was
				// saved, and English is then stored as the default.
				int spChoosenLanguage = PlayerPrefs.GetInt ("choosenLanguage");
				if (spChoosenLanguage == 0) {
					choosenLanguage = (int)EnumData.Language.english;
					Debug.Log ("set player pref choosen language");
					PlayerPrefs.SetInt ("choosenLanguage", choosenLanguage);
				} else {
					choosenLanguage = spChoosenLanguage;
				}
			}

			Debug.Log (string.Format ("Choosen language : {0}", choosenLanguage));

			iSForceUpdate = false;

			if (iSForceUpdate) {
				Debug.Log ("Force Update");
				GetLangJson ();
			} else {
				Debug.Log ("Validate Update");
				bool fileExist = File.Exists (jsonPath);

				if (fileExist) {
					Debug.Log ("File Exist");
					ValidateVersion ();
				} else {
					Debug.Log ("File Not Exist");
					GetLangJson ();
				}
			}
		}
    }

	/// <summary>
	/// StaticData.initialData must already hold the server's languageVer. For example, local 3 and
	/// server 4 downloads, while local 4 and server 4 uses the file.
	/// </summary>
	void ValidateVersion()
	{
		int serverDataVersion = StaticData.initialData.languageVer;

		// PlayerPrefs also yields 0 when the key is absent, which is below any positive server
		// version and forces a download.
		if (localJsonVer == 0) {
			localJsonVer = PlayerPrefs.GetInt ("languageDataVer");
		}

		Debug.Log (string.Format ("Local Version : {0}", localJsonVer));
		Debug.Log (string.Format("Server Version : {0}", serverDataVersion));

		if (localJsonVer < serverDataVersion) {
			Debug.Log ("Use data from server");
			GetLangJson ();
		} else {
			Debug.Log ("Use Local Data");
			GetLocalJson ();
		}
	}

	/// <summary>
	/// The request runs as a coroutine on this component; CoreAPI calls GetLangJsonParser on the
	/// reply text and then passes its result to GetLangJsonCallback.
	/// </summary>
	void GetLangJson()
	{
		Debug.Log ("Get lang JSON from Server - Call API");
		APIRequest apiReq = new APIRequest ();
		apiReq.apiName = "axhMultiLanguage.php";
		apiReq.callback = GetLangJsonCallback;
		apiReq.parser = GetLangJsonParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (apiReq));
	}

	APIResponse GetLangJsonParser(string jsonText)
	{
		Debug.Log (jsonText);

		// Kept so that a later language change can rebuild from this text without reading the
		// file.
		localJsonText = jsonText;

		GetLangJsonAPIResponse apiRes = new GetLangJsonAPIResponse ();

		Dictionary<string, object> languageDictionary = Json.Deserialize (jsonText) as Dictionary<string, object>;

		int serverVersion = APIUtility.GetInt (languageDictionary, "version");

		List<object> listLanguageData = languageDictionary ["language"] as List<object>;
		int lengthData = listLanguageData.Count;

		for (int i = 0; i < lengthData; i++) {
			Dictionary<string, object> singleLanguageData = listLanguageData [i] as Dictionary<string, object>;


			LanguageDictionaryData data = new LanguageDictionaryData ();
			data.keyword = APIUtility.GetString (singleLanguageData, "keyword");
			List<object> listLanguageDetailData = singleLanguageData ["detail"] as List<object>;
			// For example, choosenLanguage 2 reads detail[1], so each detail list must hold its
			// languages in id order and have at least choosenLanguage entries.
			int choosenLanguageData = choosenLanguage - 1;

			Dictionary<string, object> singleLanguageDetailData = listLanguageDetailData [choosenLanguageData] as Dictionary<string , object>;
			data.languageID = APIUtility.GetInt (singleLanguageDetailData, "id");
			// The same "id" value is stored both as an int and cast to the language-type enum.
			data.language = (EnumData.LanguageType)APIUtility.GetInt (singleLanguageDetailData, "id");
			data.translation = APIUtility.GetString (singleLanguageDetailData, "translation");
			data.fontNameText = APIUtility.GetString (singleLanguageDetailData, "font");
			data.fontSize = APIUtility.GetInt (singleLanguageDetailData, "size");
			data.fontColorHex = APIUtility.GetString (singleLanguageDetailData, "color");

			// Dictionary.Add throws on a repeated keyword, which aborts the parse before the file
			// is written.
			apiRes.languageData.Add (data.keyword, data);
		}

		// The file and its version are saved only once every entry has been parsed, so a reply
		// that throws in the loop above is not cached and a later Init asks the server again.
		using (StreamWriter sw = new StreamWriter(jsonPath)) {
			Debug.Log ("Write File");
			sw.Write (jsonText);
		}

		Debug.Log ("set player pref language version");
		PlayerPrefs.SetInt ("languageDataVer", serverVersion);
		return apiRes;
	}

	void GetLangJsonCallback(APIResponse response)
	{
		// On error the failure is only logged, so isInit stays false and the caller's callback
		// never runs.
		if (response.isError) {
			Debug.Log (response.errorMessage);
		} else {
			Debug.Log ("API Success");
			GetLangJsonAPIResponse langJonRes = (GetLangJsonAPIResponse)response;
			languageData.Clear ();
			languageData = langJonRes.languageData;
			localJsonVer = langJonRes.languageVersion;

			Debug.Log (string.Format ("Lang Data Count : {0}",languageData.Count));

			// Set before the callback so that code run by the callback finds the manager ready.
			isInit = true;

			Debug.Log (string.Format ("isInit : {0}",isInit));

			callback.Invoke ();
		}
	}

	void GetLocalJson()
	{
		// Throws if the file cannot be read; the only caller reaches this after File.Exists
		// returned true.
		using (StreamReader sr = new StreamReader (jsonPath))
		{
			Debug.Log ("Read File");
			localJsonText = sr.ReadToEnd ();
		}

		Debug.Log (localJsonText);
		Dictionary<string, object> languageDictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;

		Dictionary<string, LanguageDictionaryData> tempDic = new Dictionary<string, LanguageDictionaryData> ();
		int localVersion = APIUtility.GetInt (languageDictionary, "version");

		// The file's own version overrides the remembered one, keeping PlayerPrefs in step with
		// what is actually on disk for the next ValidateVersion.
		if (localVersion != localJsonVer) {
			Debug.Log("set player pref language version");
			PlayerPrefs.SetInt ("languageDataVer", localVersion);
			localJsonVer = localVersion;
		}

		List<object> listLanguageData = languageDictionary ["language"] as List<object>;
		int lengthData = listLanguageData.Count;

		for (int i = 0; i < lengthData; i++) {
			Dictionary<string, object> singleLanguageData = listLanguageData [i] as Dictionary<string, object>;

			LanguageDictionaryData data = new LanguageDictionaryData ();
			data.keyword = APIUtility.GetString (singleLanguageData, "keyword");
			List<object> listLanguageDetailData = singleLanguageData ["detail"] as List<object>;
			int choosenLanguageData = choosenLanguage - 1;

			Dictionary<string, object> singleLanguageDetailData = listLanguageDetailData [choosenLanguageData] as Dictionary<string , object>;
			data.languageID = APIUtility.GetInt (singleLanguageDetailData, "id");
			data.language = (EnumData.LanguageType)APIUtility.GetInt (singleLanguageDetailData, "id");
			data.translation = APIUtility.GetString (singleLanguageDetailData, "translation");
			data.fontNameText = APIUtility.GetString (singleLanguageDetailData, "font");
			data.fontSize = APIUtility.GetInt (singleLanguageDetailData, "size");
			data.fontColorHex = APIUtility.GetString (singleLanguageDetailData, "color");

			tempDic.Add (data.keyword, data);
		}

		// The new table is built completely before it replaces the old one, so a parse failure
		// leaves the old reference in place.
		languageData.Clear ();
		languageData = tempDic;

		Debug.Log (string.Format ("Lang Data Count : {0}",languageData.Count));

		isInit = true;

		Debug.Log (string.Format ("isInit : {0}",isInit));
		callback.Invoke ();
	}

	/// <summary>
	/// Choosing the current id does nothing. Any other id is saved and becomes detail index id - 1
	/// in the next parse, with no range check here.
	/// </summary>
	public void ChangeLanguage(int languageID)
	{
		Debug.Log (string.Format ("isInit : {0}",isInit));
		if (choosenLanguage != languageID) {
			choosenLanguage = languageID;

			Debug.Log ("set player pref choosen language");
			PlayerPrefs.SetInt ("choosenLanguage", choosenLanguage);


			RefreshLanguageData ();
		}
	}

	void RefreshLanguageData()
	{
		Debug.Log ("Refresh Dictionary");
		// The shared table is emptied first, so until the rebuild below finishes, plain lookups
		// throw and Safe lookups return defaults.
		languageData.Clear();

		Debug.Log ("IS INIT: " + isInit.ToString ());
		if (isInit) {
			// The file is read only when no JSON text is held in memory.
			if (string.IsNullOrEmpty (localJsonText)) {
				using (StreamReader sr = new StreamReader (jsonPath)) {
					Debug.Log ("Read File Local");
					localJsonText = sr.ReadToEnd ();
				}

			}

			Dictionary<string, object> languageDictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;

			Debug.Log (languageDictionary);
			Dictionary<string, LanguageDictionaryData> tempDic = new Dictionary<string, LanguageDictionaryData> ();
			List<object> listLanguageData = languageDictionary ["language"] as List<object>;
			int lengthData = listLanguageData.Count;
			for (int i = 0; i < lengthData; i++) {
				Dictionary<string, object> singleLanguageData = listLanguageData [i] as Dictionary<string, object>;

				LanguageDictionaryData data = new LanguageDictionaryData ();
				data.keyword = APIUtility.GetString (singleLanguageData, "keyword");
				List<object> listLanguageDetailData = singleLanguageData ["detail"] as List<object>;
				int choosenLanguageData = choosenLanguage - 1;

				Dictionary<string, object> singleLanguageDetailData = listLanguageDetailData [choosenLanguageData] as Dictionary<string , object>;
				data.languageID = APIUtility.GetInt (singleLanguageDetailData, "id");
				data.language = (EnumData.LanguageType)APIUtility.GetInt (singleLanguageDetailData, "id");
				data.translation = APIUtility.GetString (singleLanguageDetailData, "translation");
				data.fontNameText = APIUtility.GetString (singleLanguageDetailData, "font");
				data.fontSize = APIUtility.GetInt (singleLanguageDetailData, "size");
				data.fontColorHex = APIUtility.GetString (singleLanguageDetailData, "color");

				tempDic.Add (data.keyword, data);
			}

			languageData.Clear ();
			languageData = tempDic;

			Debug.Log (string.Format ("Lang Data Count : {0}",languageData.Count));
			// Reloading the scene lets every Text component translate itself again with the new
			// table.
			ReloadScene ();
		} else {
			// Not loaded yet: the full Init runs with ReloadScene as its callback. Because
			// choosenLanguage is now nonzero, Init keeps the new choice rather than reading
			// PlayerPrefs.
			Init (ReloadScene);
		}

	}

	/// <summary>
	/// A missing keyword returns a fresh empty LanguageDictionaryData instead of throwing.
	/// </summary>
	public LanguageDictionaryData SafeGetLanguageData(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		try
		{
			languageDictionaryData = languageData[keyword];
			Debug.Log(languageDictionaryData.fontName);
			CheckFontType(languageDictionaryData);
			Debug.Log(languageDictionaryData.fontColor);
			CheckFontColor(languageDictionaryData);
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log("keyword not exist");
		}

		return languageDictionaryData;
	}

	public LanguageDictionaryData GetLanguageData(string keyword)
	{
		// Throws KeyNotFoundException when the keyword is absent.
		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		Debug.Log(languageDictionaryData.fontName);
		CheckFontType(languageDictionaryData);
		Debug.Log(languageDictionaryData.fontColor);
		CheckFontColor(languageDictionaryData);
		return languageDictionaryData;
	}

	public string SafeGetTranslationString(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		string translate = string.Empty;
		try
		{
			languageDictionaryData = languageData[keyword];
			translate = languageDictionaryData.translation;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log("keyword not exist");
		}

		return translate;
	}

	public string GetTranslationString(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		return languageDictionaryData.translation;
	}

	public EnumData.FontTextType SafeGetFont(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		// Cambria is returned when the keyword is absent.
		EnumData.FontTextType font = EnumData.FontTextType.cambria;
		try
		{
			languageDictionaryData = languageData[keyword];
			CheckFontType(languageDictionaryData);
			font = languageDictionaryData.fontName;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log("keyword not exist");
		}

		return font;
	}

	public EnumData.FontTextType GetFont(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		CheckFontType(languageDictionaryData);
		return languageDictionaryData.fontName;
	}

	/// <summary>
	/// Sets fontName from fontNameText only while fontName is still none. Names other than the
	/// listed cases leave it none, so the switch runs again on each lookup.
	/// </summary>
	void CheckFontType(LanguageDictionaryData data)
	{
		if (data.fontName == EnumData.FontTextType.none) {
			switch (data.fontNameText) {
			case "cambria":
				data.fontName = EnumData.FontTextType.cambria;
				break;
			case "cambriab":
				data.fontName = EnumData.FontTextType.cambriab;
				break;
			case "cambriai":
				data.fontName = EnumData.FontTextType.cambriai;
				break;
			case "cambriaz":
				data.fontName = EnumData.FontTextType.cambriaz;
				break;
			case "ebrima":
				data.fontName = EnumData.FontTextType.ebrima;
				break;
			case "ebrimabd":
				data.fontName = EnumData.FontTextType.ebrimabd;
				break;
			case "fradm":
				data.fontName = EnumData.FontTextType.fradm;
				break;
			case "georgia":
				data.fontName = EnumData.FontTextType.georgia;
				break;
			case "georgiab":
				data.fontName = EnumData.FontTextType.georgiab;
				break;
			default:
				break;
			}
		}

	}

	public int SafeGetFontSize(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		// A size of 0 is returned when the keyword is absent.
		int size = 0;
		try
		{
			languageDictionaryData = languageData[keyword];
			size = languageDictionaryData.fontSize;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log("keyword not exist");
		}

		return size;
	}

	public int GetFontSize(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		return languageDictionaryData.fontSize;
	}

	public Color SafeGetFontColor(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		// new Color() is transparent black, returned when the keyword is absent.
		Color fontColor = new Color ();
		try
		{
			languageDictionaryData = languageData[keyword];
			CheckFontColor(languageDictionaryData);
			fontColor = languageDictionaryData.fontColor;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log("keyword not exist");
		}

		return fontColor;

	}

	public Color GetFontColor(string keyword)
	{
		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		CheckFontColor(languageDictionaryData);
		return languageDictionaryData.fontColor;
	}

	/// <summary>
	/// Color.clear (all four channels 0) marks an unparsed colour, so a hex that parses to fully
	/// transparent black, such as "#00000000", is parsed again on each lookup.
	/// </summary>
	void CheckFontColor(LanguageDictionaryData data)
	{
		if (data.fontColor == Color.clear) {
			ColorUtility.TryParseHtmlString (data.fontColorHex, out data.fontColor);
		}
	}

	/// <summary>
	/// Tries memory, then PlayerPrefs, then the "version" field of the loaded JSON, saving what it
	/// finds. If nothing is loaded it starts Init with a scene reload and returns 0 for now.
	/// </summary>
	public int GetLocalLanguageVersion()
	{
		if (localJsonVer == 0) {
			localJsonVer = PlayerPrefs.GetInt ("languageDataVer");
			if (localJsonVer == 0) {
				if(isInit)
				{

					Dictionary<string, object> languageDictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;
					localJsonVer = APIUtility.GetInt (languageDictionary, "version");
					Debug.Log("set player pref language version");
					PlayerPrefs.SetInt ("languageDataVer", localJsonVer);

				}
				else
				{
					Init(ReloadScene);
				}
			}
		}

		return localJsonVer;
	}

	public int GetLanguageLibraryCount()
	{
		return languageData.Count;
	}

	public int GetChoosenLanguage ()
	{
		return choosenLanguage;
	}

	/// <summary>
	/// Reloads the active scene by its build index.
	/// </summary>
	void ReloadScene()
	{
		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// A missing keyword puts the keyword itself in the Text and turns best fit on so the raw key
	/// fits; a found entry turns best fit off.
	/// </summary>
	public void SafeTranslateText(Text text, string keyword)
	{
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		try
		{
			languageDictionaryData = languageData[keyword];
			text.text = languageDictionaryData.translation;
			CheckFontType(languageDictionaryData);
			FontManagerUtility.instance.ChangeTextFont(text, languageDictionaryData.fontName);
			text.fontSize = languageDictionaryData.fontSize;
			CheckFontColor(languageDictionaryData);
			text.color = languageDictionaryData.fontColor;
			text.resizeTextForBestFit = false;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log(string.Format("keyword not exist : {0}", keyword));
			text.text = keyword;
			text.resizeTextForBestFit = true;
		}
	}

	/// <summary>
	/// No fallback: a missing keyword throws before the Text is changed.
	/// </summary>
	public void TranslateText(Text text, string keyword)
	{
		Debug.Log (string.Format ("keyword : {0}", keyword));

		LanguageDictionaryData languageDictionaryData = languageData[keyword];
		text.text = languageDictionaryData.translation;
		CheckFontType(languageDictionaryData);
		FontManagerUtility.instance.ChangeTextFont(text, languageDictionaryData.fontName);
		text.fontSize = languageDictionaryData.fontSize;
		CheckFontColor(languageDictionaryData);
		text.color = languageDictionaryData.fontColor;
	}

	/// <summary>
	/// The translation is a string.Format pattern: "Win {0} coins" with content "50" becomes "Win
	/// 50 coins".
	/// </summary>
	public void SafeTranslateFormattedText(Text text, string keyword, params string[] content)
	{
		for (int i = 0; i < content.Length; i++) {
		}
		LanguageDictionaryData languageDictionaryData = new LanguageDictionaryData();
		try
		{
			languageDictionaryData = languageData[keyword];
			try
			{
				text.text = string.Format (languageDictionaryData.translation, content);
			}
			catch(System.FormatException)
			{
				Debug.Log("Missing variable argument for string format");
				text.text = (languageDictionaryData.translation);
			}
			CheckFontType(languageDictionaryData);
			FontManagerUtility.instance.ChangeTextFont(text, languageDictionaryData.fontName);
			text.fontSize = languageDictionaryData.fontSize;
			CheckFontColor(languageDictionaryData);
			text.color = languageDictionaryData.fontColor;
			text.resizeTextForBestFit = false;
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
			Debug.Log(string.Format("keyword not exist : {0}", keyword));
			// Same fallback as SafeTranslateText: the Text shows the keyword and best fit is
			// turned on.
			text.text = keyword;
			text.resizeTextForBestFit = true;
		}
	}
}
