using UnityEngine;

/// <summary>
/// One keyword of the language table in the chosen language. fontName stays none and fontColor
/// clear until they are mapped from fontNameText and fontColorHex.
/// </summary>
public class LanguageDictionaryData
{
	public string keyword;
	public int languageID;
	public EnumData.LanguageType language;
	public string translation;
	public string fontNameText;
	public EnumData.FontTextType fontName;
	public int fontSize;
	public string fontColorHex;
	public Color fontColor;
}
