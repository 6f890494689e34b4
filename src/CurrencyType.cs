namespace EnumData
{
    /// <summary>
    /// The server's currency ids: 1 silver, 2 gold, 3 diamond. (int)type - 1 indexes the
    /// currency lists, which keep this order.
    /// </summary>
    public enum CurrencyType
    {
        silver = 1,
        gold,
        diamond
    }
}
