/*
 * Gives UI event hooks three sound methods, each forwarding one call to GlobalSystem.instance.
 */
using UnityEngine;

public class ButtonSoundEffect : MonoBehaviour {

	public void PlaySEClick(){
		GlobalSystem.instance.playSoundTap ();
	}

	public void PlaySECancel(){
		GlobalSystem.instance.playSoundEndTap ();
	}

	public void PlaySEPopup(){
		GlobalSystem.instance.playSoundClipType (EnumData.SfxType.popup);
	}
}
