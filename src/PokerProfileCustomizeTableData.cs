/// <summary>
/// One entry of the customization table list, known only by its id.
/// </summary>
[System.Serializable]
public class PokerProfileCustomizeTableData
{
	public int tableID;
}
