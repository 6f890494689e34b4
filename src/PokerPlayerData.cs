/// <summary>
/// One seated player as the table's socket events describe it ("gameDetail" entries), and the
/// profile fields the leaderboard and profile cards show.
/// </summary>
public class PokerPlayerData
{
    public int playerID;
    public string playerName;
    public int seatPosition;
    public long playerChips;
    public long currentBet;
    public EnumData.PokerPlayerActionType status;
    public int isFold;
    public string card1;
    public string card2;

    public string playerURLProfilePicture;
    public string playerURLIconBadge;
    public string titleName;
    public int achievementId;
    public long profileHighestWin;
    public int profileTotalGames;
    public float profileWinRatio;
    public string profileBestCard;
}
