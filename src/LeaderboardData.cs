/// <summary>
/// One row of a leaderboard tab; the player's own fields are in dataPokerPlayer.
/// </summary>
[System.Serializable]
public class LeaderboardData
{
	public EnumData.LeaderboardType rankingType;
	public int ranking;
	public PokerPlayerData dataPokerPlayer = new PokerPlayerData();
	public long richestChip;
	public EnumData.CurrencyType rankCurrencyId = EnumData.CurrencyType.silver;
	public int totalWin;
	public string playTime;
}
