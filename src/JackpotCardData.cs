using System.Collections.Generic;

/// <summary>
/// A jackpot hand: its cards and the share of the jackpot it wins.
/// </summary>
[System.Serializable]
public class JackpotCardData
{
	public int jackpotCardId;
	public string jackpotCardName;
	public int jackpotBonusType;
	public float bonusConversionRatio;
	public List<int> cardID = new List<int>();
}
