using System.Collections.Generic;

/// <summary>
/// Response data for the ClaimAchievement API
/// </summary>
class ClaimAchievementAPIResponse: APIResponse
{
    public int status;

    public string message;

    public int reward;

    public string title;

    public string urlBadge;

    public int coinType;

    public int achievementId;

    /// <summary>
    /// Starts empty, so a newly constructed response never holds a null list.
    /// </summary>
    public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
