/*
 * A tutorial prompt: the yes button plays a tap sound and opens the tutorial, and the no button
 * plays the end-tap sound and opens the lobby.
 */
using UnityEngine;

public class TutorialQuestion : MonoBehaviour {
	public GlobalSystem GS;

	void Start(){
		// Start replaces any value set in the Inspector with the global instance.
		GS = GlobalSystem.instance;
	}

	public void Btn_YES(){
		GS.playSoundTap ();
		Application.LoadLevel ("Tutorial");
	}

	public void Btn_NO(){
		GS.playSoundEndTap ();
		Application.LoadLevel ("Lobby");
	}
}
