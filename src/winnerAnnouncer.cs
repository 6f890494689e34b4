/*
 * Hides its own GameObject when hideWinnerAnnouncement is called.
 */
using UnityEngine;

public class winnerAnnouncer : MonoBehaviour {
	public void hideWinnerAnnouncement(){
		this.gameObject.SetActive(false);
	}
}
