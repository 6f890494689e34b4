using UnityEngine;

[System.Serializable]
public class EventData
{
	public int eventID;
	public string eventName;
	public string eventContent;
	public string urlEvent;
	public string urlImage;
	public string urlThumbnail;
	/// <summary>
	/// Downloaded once and kept.
	/// </summary>
	public Sprite spriteImage;
	/// <summary>
	/// Like spriteImage, this stays null until a sprite is assigned.
	/// </summary>
	public Sprite spriteThumbnail;
}
