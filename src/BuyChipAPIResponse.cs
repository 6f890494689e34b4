/// <summary>
/// Public fields of an API response: status, message, currency type, chip value, and final diamond,
/// gold and silver amounts.
/// </summary>
internal class BuyChipAPIResponse : APIResponse {


	public int status;

	public string message;

	public int currencyType;

	public string chipValue;

	public long finalDiamond;

	public long finalGold;

	public long finalSilver;

	/// <summary>
	/// Starts as an empty list, not null.
	/// </summary>
	public System.Collections.Generic.List<CurrencyData> listCurrency = new System.Collections.Generic.List<CurrencyData>();
}
