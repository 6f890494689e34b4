/*
 * Response that holds parsed daily login rewards, starting with an empty list.
 */
using System.Collections.Generic;

class LobbyDailyAPIResponse : APIResponse 
{
	public List<RewardDailyLoginData>		rewardDailyLoginDataList = new List<RewardDailyLoginData>();
}
