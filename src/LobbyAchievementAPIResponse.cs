/*
 * APIResponse extended with an achievement list that starts out empty.
 */
using System.Collections.Generic;

public class LobbyAchievementAPIResponse : APIResponse
{
	public List<AchievementData> achievementDataList = new List<AchievementData>();
}
