/*
 * Holds announcement data returned by the API, alongside the base response fields.
 */
using System.Collections.Generic;

internal class AnnouncementAPIResponse : APIResponse
{
	public string lastUpdate;

	public int isMaintenance;

	/// <summary>
	/// Both lists start empty, so a new instance never has a null list.
	/// </summary>
	public List<AnnouncementData> listAnnouncement = new List<AnnouncementData>();

    public List<JackpotAnnouncementData> listJackpotAnnouncement = new List<JackpotAnnouncementData>();
}
