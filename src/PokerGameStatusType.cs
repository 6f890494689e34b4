namespace EnumData
{
    /// <summary>
    /// Cast from the table's game status.
    /// </summary>
    public enum PokerGameStatusType
    {
        finish,
        active
    }
}
