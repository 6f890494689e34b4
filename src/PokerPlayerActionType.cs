namespace EnumData
{
    /// <summary>
    /// Cast from a player's status and sent as actionType: 1 check, 2 call, 3 raise, 4 fold,
    /// 5 all in.
    /// </summary>
    public enum PokerPlayerActionType
    {
        empty,
        check,
        call,
        raise,
        fold,
        all_in
    }
}
