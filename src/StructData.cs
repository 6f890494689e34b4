/*
 * Response types extending APIResponse with fields parsed from server JSON: lobby rewards with a
 * rating flag, daily login reward and chips; jackpot popup details; and review updates. Their
 * lists are created inline, so parsers can add to them directly.
 */
using UnityEngine;
using System.Collections.Generic;

internal  class LobbyRewardAPIResponse:APIResponse {
	public int isRating;
	public RewardDailyLoginData rewardDailyLoginData = new RewardDailyLoginData ();
	public List<CurrencyData> listChip = new List<CurrencyData>();
}

#region JACKPOT_POPUP

/*
 * a helper class to parse received json in API
 */ 
internal class JackpotPopupDetailsAPIResponse:APIResponse {
	public JackpotData jackpotData = new JackpotData ();
	public List<JackpotValueData> jackpotValueDataList = new List<JackpotValueData>();
	public List<JackpotCardData> jackpotCardDataList = new List<JackpotCardData>();
}
#endregion

/** UpdateReviewAPIResponse. response for rating game **/
internal class UpdateReviewAPIResponse:APIResponse {
	public string message;
	public int isRating;
}
