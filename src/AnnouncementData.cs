using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small Data class
/// Store Data important for announcement
/// </summary>
[System.Serializable]
public class AnnouncementData
{
	public string announcementText;

	public string announcementUrl;

	/// <summary>
	/// Plain int, not an enum. No values are defined here.
	/// </summary>
	public int typeAnnouncement;
}
