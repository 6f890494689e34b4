/// <summary>
/// A chip package on sale; shopItem is the store product with the same skuNumber.
/// </summary>
[System.Serializable]
public class SKUData
{
	public string skuID;
	public string skuNumber;
	public string skuName;
	public string skuValue;
	public int skuCurrencyID;
	public int skuChipStackID;
	public long skuPrice;
	public UM_InAppProduct shopItem;
}
