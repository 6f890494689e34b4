namespace EnumData
{
    /// <summary>
    /// By declaration order, player is 0 and system is 1.
    /// </summary>
    public enum ChatType
    {
        player,
        system
    }
}
