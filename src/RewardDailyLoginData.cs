/// <summary>
/// One daily login reward: value text, stack size, currency (silver unless set) and claim flag.
/// </summary>
[System.Serializable]
public class RewardDailyLoginData
{
	public string rewardStringValue;
	public int stackSize;
	public EnumData.CurrencyType currType = EnumData.CurrencyType.silver;
	public bool rewardClaimFlag;
}
