/*
 * Fills an asset description from a parsed dictionary, reading each field by a fixed key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small Data class
/// Contain information about an asset
/// </summary>
public class AssetData
{
	public EnumData.AssetType type;
	public string keyword;
	public string bundleName;
	public string name;
	public string spriteSheet;

	public AssetData(Dictionary<string, object> data)
	{
		// The integer is cast to the enum without a range check, so unknown values pass through.
		type = (EnumData.AssetType)APIUtility.GetInt(data, "assetType");
		keyword = APIUtility.GetString(data, "keyword");
		bundleName = APIUtility.GetString(data, "bundleName");
		spriteSheet = APIUtility.GetString(data, "spriteSheet");
		name = APIUtility.GetString(data, "name");
	}
}
