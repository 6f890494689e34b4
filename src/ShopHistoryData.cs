/// <summary>
/// One purchase in the shop history.
/// </summary>
[System.Serializable]
public class ShopHistoryData
{
	public int transactionID;
	public string transactionDate;
	public bool transactionStatus;
	public string transactionSKU;
	public long transactionChip;
}
