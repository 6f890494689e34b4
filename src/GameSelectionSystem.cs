/*
 * Builds the game choice list on Start and leaves for other scenes by button or by pressing
 * Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSelectionSystem : MonoBehaviour {
	public GameObject prefabGameSelection;
	public Transform parentList;

	// Use this for initialization
	void Start () {
		CreateGameSelection();	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("Lobby");
		}
	}

	private void CreateGameSelection() {
		// Buttons follow the order of StaticData.listGameAvailableData, and entries with
		// isAvailable false get no button.
		for(int i = 0; i < StaticData.listGameAvailableData.Count; i++) {

			if(StaticData.listGameAvailableData[i].isAvailable) {
				GameObject currentButton = Instantiate(prefabGameSelection);
				currentButton.transform.SetParent(parentList);
				// After parenting, the local transform is reset so each button sits at the
				// parent's origin, unrotated, at unit scale.
				currentButton.transform.localPosition = Vector3.zero;
				currentButton.transform.localEulerAngles = Vector3.zero;
				currentButton.transform.localScale = Vector3.one;

				currentButton.GetComponent<GameSelection>().Init(StaticData.listGameAvailableData[i]);
			}
		}
	}

	public void Janken() {
		SceneManager.LoadScene("Table Selection Janken");
	}

	public void btn_Setting() {
		SceneManager.LoadScene("Setting");
	}
	
	public void btn_Back() {
		SceneManager.LoadScene("Lobby");
	}
}
