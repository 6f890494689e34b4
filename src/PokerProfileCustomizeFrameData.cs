/// <summary>
/// One customization frame: its id, whether it must be bought, and whether it is in use.
/// </summary>
[System.Serializable]
public class PokerProfileCustomizeFrameData
{
	public int frameID;
	public bool isNeedToBuy;
	public bool inUsing;
}
