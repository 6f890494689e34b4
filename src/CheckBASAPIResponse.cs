/*
 * Holds a status check result: status and message, update and maintenance values, timing,
 * announcement lists, and separate status values for mail, achievements and tutorial.
 */
using System.Collections.Generic;

internal class CheckBASAPIResponse : APIResponse
{
	public int status;

	public string message;

	public int needUpdate;

	public string time;

	public long duration;

	/// <summary>
	/// Starts as an empty list, like the jackpot list below.
	/// </summary>
	public List<AnnouncementData> listAnnouncement = new List<AnnouncementData>();

    public List<JackpotAnnouncementData> listJackpotAnnouncement = new List<JackpotAnnouncementData>();

    public int statusMail;

	public int statusAchievement;

	public int statusTutorial;

	public int chipBagTimeRemaining;

	public string lastUpdate;

	public int isMaintenance;
}
