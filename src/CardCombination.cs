namespace EnumData
{
    /// <summary>
    /// Values follow declaration order with highCard as 0, so inserting a member renumbers those
    /// after it.
    /// </summary>
    public enum CardCombination
    {
        highCard,
        pair,
        twoPair,
        threeOfkind,
        straight,
        flush,
        fullHouse,
        fourOfKind,
        straightFlush,
        royalStraightFlush,
        winnerBig,
        winnerBigJackpot
    }
}
