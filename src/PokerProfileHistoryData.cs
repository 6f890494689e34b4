using System.Collections.Generic;

/// <summary>
/// The profile's history tab: game record texts and the emoticons received.
/// </summary>
[System.Serializable]
public class PokerProfileHistoryData
{
	public List<string> GameRecords = new List<string>();
	public List<PokerProfileHistoryEmoticonData> EmoticonHistory = new List<PokerProfileHistoryEmoticonData>();
}
