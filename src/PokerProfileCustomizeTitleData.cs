/// <summary>
/// One customization title: its id, name, image URL, linked achievement id and in-use flag.
/// </summary>
[System.Serializable]
public class PokerProfileCustomizeTitleData
{
	public int titleID;
	public string titleName;
	public string titleImageUrl;
	public int achievementId;
	public bool inUsing;
}
