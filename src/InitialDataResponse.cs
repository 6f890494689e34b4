/*
 * Response type bundling initial data, a chip bag amount with its currency, badges and three
 * emoticon lists from one API call.
 */
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine;
using EnumData;

public class InitialDataResponse : APIResponse
{
	public InitialData initialData;

	public long chipBagValue;
	public CurrencyType chipBagType;

	public List<BadgeAchievementData> listBadge = new List<BadgeAchievementData>();

	public List<EmoticonData> topEmot = new List<EmoticonData>();
	public List<EmoticonData> topItem = new List<EmoticonData>();
	public List<EmoticonData> allEmotItem = new List<EmoticonData>();
}
