/// <summary>
/// A player's profile record: identity, balances, table statistics, Sit &amp; Go and tournament
/// results.
/// </summary>
[System.Serializable]
public class PokerProfileData
{
	public int profileID;
	public string profileName;
	public string profileURLPhoto;
	public string titleName;
	public string badgeUrl;
	public int achievementId;

	public long silverCoin;
	public long goldCoin;
	public long diamondCoin;

	public long profileHighestWin;
	public int profileTotalGames;
	public int profileWinRatio;
	public string profileBestCard;

	// Sit & Go
	public int entries;
	public int win;
	public int winRatio;
	public string biggestWin;
	public int goldWinCount;
	public int silverWinCount;
	public int bronzeWinCount;

	// Tournament
	public int dailyTournament;
	public int weeklyTournament;
	public int monthlyTournament;
	public float winRatioTournament;
	public string biggestWinTournament;
	public string biggestTournament;
	public string bestCardTournament;
}
