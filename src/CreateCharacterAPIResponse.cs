/// <summary>
/// Holds the status, message, nickname, avatar and currency-typed reward values returned when a
/// character is created.
/// </summary>
internal class CreateCharacterAPIResponse : APIResponse {
	public int status;
	public string message;
	public string nickName;
	public string avatar;
	public long rewards;
	public string rewardStringValue;
	public int stackSize;
	public EnumData.CurrencyType currType;
}
