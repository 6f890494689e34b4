/// <summary>
/// A claimed mail reward: the amount, its currency and the new balance of that currency.
/// </summary>
public class ClaimRewardAPIResponse : APIResponse
{
	public string message;
	public long chipRewards;
	public int currencyType;
	public long coinTotal;
}
