/// <summary>
/// A mail's text, received date as text, read and claimed flags, and reward kind.
/// </summary>
[System.Serializable]
public class MailData
{
	public int mailID;
	public string mailSender;
	public string mailTitle;
	public string mailContent;
	public string mailDateReceived;
	public bool isAlreadyRead;
	public bool isClaimed;
	public EnumData.MailRewardType rewardType;
}
