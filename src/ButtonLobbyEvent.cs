/*
 * Shows an event's thumbnail and reports its index when clicked. Init uses the sprite already held
 * in StaticData.listEventData for that index, or else starts a coroutine that downloads it while
 * the loading object is shown. ExecuteClick passes the stored index to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Event thumbnail button; a downloaded sprite is cached in StaticData.listEventData, a failed
/// download is not.
/// </summary>
public class ButtonLobbyEvent : MonoBehaviour {
	Button btn;
	int index;
	System.Action<int> action;

	public Image thumbnail;
	public GameObject loading;

	public void Init(int newIndex, System.Action<int> act)
	{
		index = newIndex;
		action = act;

		if (StaticData.listEventData[index].spriteThumbnail != null) {
			thumbnail.sprite = StaticData.listEventData[index].spriteThumbnail;
		} else {
			StartCoroutine (LoadThumbnailEvent (index));
		}
	}

	public void ExecuteClick()
	{
		action.Invoke(index);
	}

	IEnumerator LoadThumbnailEvent(int index)
	{
		thumbnail.gameObject.SetActive (false);
		loading.SetActive (true);


		// A value starting with "http" is used as the full URL; any other value is treated as a
		// file name under the backend host's event image path.
		string urlThumbnail = StaticData.listEventData [index].urlThumbnail.StartsWith ("http") ? StaticData.listEventData [index].urlThumbnail : string.Format ("http://{0}/casino/image/event/{1}", NetworkConfig.backendIPAddress, StaticData.listEventData [index].urlThumbnail);
		WWW www = new WWW (urlThumbnail);

		yield return www;

		Sprite sp = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
		if (string.IsNullOrEmpty (www.error)) {
			StaticData.listEventData [index].spriteThumbnail = sp;
		}
		www.Dispose ();

		// The loading object is swapped back for the thumbnail whether or not the download
		// reported an error.
		thumbnail.gameObject.SetActive (true);
		loading.SetActive (false);

		thumbnail.sprite = sp;
	}
}
