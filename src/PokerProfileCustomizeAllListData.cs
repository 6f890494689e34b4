using System.Collections.Generic;

/// <summary>
/// Everything the profile can be customized with. Each list is indexed by its items' ids.
/// </summary>
[System.Serializable]
public class PokerProfileCustomizeAllListData
{
	public List<PokerProfileCustomizeFrameData> FrameList = new List<PokerProfileCustomizeFrameData>();
	public List<PokerProfileCustomizeTitleData> TitleList = new List<PokerProfileCustomizeTitleData>();
	public List<PokerProfileCustomizeDealerData> DealerList = new List<PokerProfileCustomizeDealerData>();
	public List<PokerProfileCustomizeTableData> TableList = new List<PokerProfileCustomizeTableData>();
}
