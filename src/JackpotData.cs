using System.Collections.Generic;

/// <summary>
/// The jackpots, one value per currency in silver, gold, diamond order, and the hands that win a
/// share of them.
/// </summary>
[System.Serializable]
public class JackpotData
{
	public List<JackpotValueData> jackpotValueDataList = new List<JackpotValueData>();
	public List<JackpotCardData> jackpotCardDataList = new List<JackpotCardData>();
}
