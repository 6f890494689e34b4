// Stand-in for the Easy Movie Texture video player (MediaPlayerCtrl): it shows no video. A loaded
// video is ready on the next frame; a played one ends on the frame after that (OnReady, OnEnd).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoEnd();

	public delegate void VideoReady();

	public VideoEnd OnEnd;
	public VideoReady OnReady;

	bool loaded;
	bool ready;
	bool playing;

	public void Load(string strFileName)
	{
		Debug.Log("MediaPlayerCtrl Load " + strFileName);
		loaded = true;
		ready = false;
		playing = false;
	}

	public void Play()
	{
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (loaded && !ready)
		{
			ready = true;
			if (OnReady != null)
			{
				OnReady();
			}
		}
		else if (ready && playing)
		{
			playing = false;
			if (OnEnd != null)
			{
				OnEnd();
			}
		}
	}
}
