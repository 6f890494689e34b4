/// <summary>
/// One unit of fromCurrencyId is worth ratio units of toCurrencyId.
/// </summary>
[System.Serializable]
public class RatioData
{
	public int fromCurrencyId;
	public int toCurrencyId;
	public float ratio;
}
