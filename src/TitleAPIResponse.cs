/*
 * API response carrying a list of profile titles, empty until filled.
 */
using System.Collections.Generic;
internal class TitleAPIResponse : APIResponse
{
    public List<PokerProfileCustomizeTitleData> titleDataList = new List<PokerProfileCustomizeTitleData>();
}
