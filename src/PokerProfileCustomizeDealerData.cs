/// <summary>
/// One entry of the customization dealer list, known only by its id.
/// </summary>
[System.Serializable]
public class PokerProfileCustomizeDealerData
{
	public int dealerID;
}
