/*
 * Hides its own GameObject when hideGlowChipTable is called.
 */
using UnityEngine;

public class GlowChipTable : MonoBehaviour {
	public void hideGlowChipTable(){
		this.gameObject.SetActive(false);
	}
}
