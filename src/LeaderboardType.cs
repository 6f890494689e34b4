/*
 * Leaderboard ranking kinds, numbered from zero: richest, totalWin, playTime, biggestWin.
 */
namespace EnumData
{
    public enum LeaderboardType
    {
        richest,
        totalWin,
        playTime,
        biggestWin
    }
}
