/*
 * Serializable emoticon settings: id, price, show time, lookup keywords, emoticon type and
 * currency.
 */
using UnityEngine;

[System.Serializable]
public class EmoticonData
{
	public int id;
	public int price;
	public int showTime;
	public string keywordEmoSprite;
	public string keywordPrefab;
	public string keywordName;
	public EnumData.EmotType emotType;
	public EnumData.CurrencyType chipType;
	
}
