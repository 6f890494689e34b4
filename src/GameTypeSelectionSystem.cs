/*
 * Chooses the poker type. Each handler writes StaticData.gameType and then opens that type's table
 * selection scene, while Start hides any button whose flag is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameTypeSelectionSystem : MonoBehaviour {

	public GameObject RegularBtn;
	public GameObject SitnGoBtn;
	public GameObject TournamentBtn;

	/// <summary>
	/// This flag is false by default, so Start hides the tournament button.
	/// </summary>
	bool isAvaiableTourn;
	bool isAvaiableReg = true;
	bool isAvaiableSitnGo = true;

	// Use this for initialization
	void Start () {
		if(!isAvaiableReg)
		RegularBtn.SetActive(false);
		if(!isAvaiableSitnGo)
		SitnGoBtn.SetActive(false);
		if(!isAvaiableTourn)
		TournamentBtn.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is ignored while loading is in progress.
		if(Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading) {
			SceneUtility.BackToPreviousScene();
		}
	}

	public void Btn_REG(){
		Debug.Log("REGULAR");
		StaticData.gameType = EnumData.PokerType.regular;

		SceneUtility.ChangeScene("Table Selection Regular");
	}

	public void Btn_SITnGO(){
		
		Debug.Log("SITnGO");
		StaticData.gameType = EnumData.PokerType.sit_n_go;
		SceneUtility.ChangeScene("Table Selection Sit & Go");
	}

	/// <summary>
	/// Only the game type is set here, and no scene change follows.
	/// </summary>
	public void Btn_Tournament(){
		Debug.Log("Tournament");
		StaticData.gameType = EnumData.PokerType.tournament;
		
	}
}
