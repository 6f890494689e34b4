/*
 * Counts a Text label from one money amount to another in twenty timed steps, then shows the exact
 * target. AnimateText sets the shared state and schedules ChangeText, which reschedules itself
 * while active; OnDisable jumps to the final value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMoneyAnimation : MonoBehaviour {
	public Text txtMoney;
	private float timeLapse = 0.045f;
	private int loopLapse = 20;
	private int loopLapseLocal = -1;
    private long currentMoney;
    private long destinationMoney;
	private long changeValuePrivate = 0;

	void Awake () {
		txtMoney = this.gameObject.GetComponent<Text>();
	}

	void OnDisable(){
		CancelInvoke ("ChangeText");
		if (loopLapseLocal > -1) {
			loopLapseLocal = 0;
			ChangeText ();
		}
	}

	public void AnimateText(long startingMoney, long destinationValue){
		currentMoney = startingMoney;
		destinationMoney = destinationValue;

		long valueChange = destinationValue - startingMoney;
		loopLapseLocal = loopLapse;
		// Integer division drops the remainder: 0 to 1005 steps by 50, reaching 1000; the final
		// call writes 1005.
		valueChange = valueChange / loopLapse;
		changeValuePrivate = valueChange;

		if (this.gameObject.activeSelf) {
			Invoke ("ChangeText", 0.1f);
		} else {
			loopLapseLocal = 0;
			ChangeText ();
		}
	}

	private void ChangeText(){
		loopLapseLocal--;
		if (loopLapseLocal > -1) 
		{
			currentMoney = currentMoney + changeValuePrivate;
			if (currentMoney < 0) {
				currentMoney = 0;
			}
			txtMoney.text = GlobalUtility.CurrencyFormater (currentMoney);

			if (this.gameObject.activeSelf) {
				Invoke ("ChangeText", timeLapse);
			}
		} 
		else 
		{
            if (destinationMoney < 0) {
				destinationMoney = 0;
            }
			txtMoney.text = GlobalUtility.CurrencyFormater (destinationMoney);
		}
	}
}
