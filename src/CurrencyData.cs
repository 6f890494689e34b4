/// <summary>
/// Serializable record of a currency's id, name and 64-bit value.
/// </summary>
[System.Serializable]
public class CurrencyData
{
	public int id;
	public string name;
	public long value;
	
}
