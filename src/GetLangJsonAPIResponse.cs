using System.Collections.Generic;

/// <summary>
/// The language table by keyword, in the chosen language.
/// </summary>
public class GetLangJsonAPIResponse : APIResponse
{
	public int languageVersion;
	public Dictionary<string, LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData>();
}
