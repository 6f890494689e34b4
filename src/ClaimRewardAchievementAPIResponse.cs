/*
 * Plain data holder deriving from APIResponse, whose public fields carry a response's values.
 */
using System.Collections.Generic;

class ClaimRewardAchievementAPIResponse : APIResponse
{
    public int status;
    public string message;
    public int reward;
    public string title;
    public string urlBadge;
    /// <summary>
    /// Starts as an empty list, not null.
    /// </summary>
    public List<CurrencyData> listCurrency = new List<CurrencyData>();
    public int coinType;
    public int achievementId;
}
