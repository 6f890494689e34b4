/// <summary>
/// Holds one currency's jackpot amount, keyed by its currency id.
/// </summary>
[System.Serializable]
public class JackpotValueData
{
	public int currencyId;
	public long jackpotValue;
}
