/// <summary>
/// A referral reward tier.
/// </summary>
[System.Serializable]
public class InviteData
{
	public string inviteRequirement;
	public string inviteReward;
	public EnumData.CurrencyType rewardCurrencyId = EnumData.CurrencyType.silver;
	public bool isCleared;
}
