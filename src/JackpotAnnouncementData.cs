/// <summary>
/// A jackpot winner shown in the announcement banner.
/// </summary>
[System.Serializable]
public class JackpotAnnouncementData
{
	public string memberName;
	public int jackpotWin;
	public string hands;
}
