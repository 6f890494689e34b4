namespace EnumData
{
    /// <summary>
    /// Cast straight from the server's achievementStatus: 0 not yet reached, 1 reached, 2 reached
    /// and its reward claimed.
    /// </summary>
    public enum AchievementStatusState
    {
        unclear,
        cleared,
        clearedandclaimed
    }
}
