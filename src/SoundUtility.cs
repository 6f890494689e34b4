using UnityEngine;
using System;

public class SoundUtility : MonoBehaviour {



	public AudioSource efxSource; 					//Drag a reference to the audio source which will play the sound effects.

	public AudioSource BGMSource;					//Drag a reference to the audio source which will play the music.

	public AudioClip globalBGM;
	public AudioClip inGameBGM;


	public AudioClip[] sfxClip;	//ini controlling (mesti pakai)

	private float lowPitch = .95f;				//The lowest a sound effect will be randomly pitched.

	private float highPitch = 1.05f;			//The highest a sound effect will be randomly pitched.



	void Start ()
	{
		SetBGM (globalBGM);
	}

	//Used to play single sound clips.
	public void PlaySingle(AudioClip clip)
	{
		efxSource.clip = clip;
		efxSource.PlayOneShot(clip);
	}

	//RandomizeSfx chooses randomly between various audio clips and slightly changes their pitch.
	public void RandomizeSfx (params AudioClip[] clips)
	{
		// The integer Range excludes its upper bound, so the index stays within clips; an empty
		// call fails on indexing.
		int randomIndex = UnityEngine.Random.Range(0, clips.Length);

		float randomPitch = UnityEngine.Random.Range(lowPitch, highPitch);

		// This pitch stays on efxSource and also affects later one-shots.
		efxSource.pitch = randomPitch;
		efxSource.clip = clips[randomIndex];
		efxSource.PlayOneShot(clips[randomIndex]);
	}

	public void PlaySingleType(EnumData.SfxType type = EnumData.SfxType.click){
		// Enum values map one below their number, e.g. value 1 plays sfxClip[0].
		efxSource.PlayOneShot(sfxClip[(int)type - 1]);
    }

	public void PlayRandomEnumSfx(params EnumData.SfxType[] clipsType){
		int rand = UnityEngine.Random.Range(0, clipsType.Length);
		int index = (int)clipsType [rand] - 1;

		efxSource.clip = sfxClip [index];
		efxSource.PlayOneShot (sfxClip[index]);
	}
	public void SetBGM(AudioClip BGM){
		if (BGMSource != null) {
			BGMSource.clip = BGM;
			BGMSource.Play ();
			// Looping applies even though it is set after Play.
			BGMSource.loop = true;
		}
	}

	public void SetSFXStop(){
		efxSource.Stop ();
	}

	public void turnSFX(bool value){
		efxSource.mute = !value;
		if (efxSource.mute) 
		{
			// Volume is tied to mute so that unmuting restores full volume.
			efxSource.volume = 0f;
		} else 
		{
			efxSource.volume = 1f;
		}
		GlobalUtility.SaveSettingSFX (value);
	}

	public void turnBGM(bool value){
		BGMSource.mute = !value;
		GlobalUtility.SaveSettingBGM (value);
	}
}
