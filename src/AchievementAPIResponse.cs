using System.Collections.Generic;

/// <summary>
/// The achievement list split into the title tab (entries with a title) and the coin tab.
/// </summary>
public class AchievementAPIResponse : APIResponse
{
	public List<AchievementData> listAchievementBadgeData = new List<AchievementData>();
	public List<AchievementData> listAchievementCoinData = new List<AchievementData>();
}
