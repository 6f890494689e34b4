/// <summary>
/// Holds a reward's text value, stack size and currency type from a reply.
/// </summary>
internal class ReferralCodeRewardAPIResponse : APIResponse
{
    public string rewardStringValue;
    public int stackSize;
    public EnumData.CurrencyType currType;
}
