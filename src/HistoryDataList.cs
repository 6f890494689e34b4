/*
 * Fills one row of the purchase history from a ShopHistoryData, writing the status flag as the
 * word success or failed and the other fields through ToString.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryDataList : MonoBehaviour {

	public Text textDate;
	public Text textStatus;
	public Text textProductId;
	public Text textChipValue;
	public Text textID;


	public void Init(ShopHistoryData dataHistory)
	{
		textID.text = dataHistory.transactionID.ToString();
		textDate.text = dataHistory.transactionDate.ToString();

		if (dataHistory.transactionStatus) {
			textStatus.text = "success";
		} else {
			textStatus.text = "failed";
		}

		textProductId.text = dataHistory.transactionSKU;
		textChipValue.text = dataHistory.transactionChip.ToString();
	}
}
