/*
 * Holds the list of leaderboard entries parsed from a leaderboard API reply. The list starts
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CasinoMiniJSON;

internal class LeaderboardAPIResponse : APIResponse {
	public List<LeaderboardData> leaderboardDataList = new List<LeaderboardData>();
}
