using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small Data class
/// Contain information about a badge
/// </summary>
public class BadgeData
{
	public string keyword;
	public string bundleName;
	public string name;
	public string spriteSheet;

	/// <summary>
	/// Reads the same string keys as AssetData, but has no assetType key.
	/// </summary>
	public BadgeData(Dictionary<string, object> data)
	{
		keyword = APIUtility.GetString(data, "keyword");
		bundleName =  APIUtility.GetString(data, "bundleName");
		spriteSheet = APIUtility.GetString(data, "spriteSheet");
		name = APIUtility.GetString(data,"name");
	}
}
