using System.Collections.Generic;

/// <summary>
/// The hole cards of one player in a hand (card ids as text) and whether that player deals.
/// </summary>
public class PokerPlayerCard
{
    public int playerId;
    public List<string> holeCard = new List<string>();
    public bool isDealer;
}
