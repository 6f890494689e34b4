/// <summary>
/// Holds a parsed reply: status, message, parent id, child name, referral code, and reward amount,
/// text, stack size and currency type.
/// </summary>
internal class MemberGetMemberAPIResponse : APIResponse
{
    public int status;
    public string message;

    public int parentId;
    public string childName;
    public string referralCode;

    public long rewards;
    public string rewardStringValue;
    public int stackSize;
    public EnumData.CurrencyType currType;
}
