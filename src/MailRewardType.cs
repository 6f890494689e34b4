namespace EnumData
{
    /// <summary>
    /// Cast from a mail's rewardType; 0 is a mail without a reward.
    /// </summary>
    public enum MailRewardType
    {
        noReward,
        referralReward
    }
}
