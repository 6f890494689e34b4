using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Event thumbnail button; the sprite is downloaded once and cached in StaticData.listEventData.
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


		string urlThumbnail = StaticData.listEventData [index].urlThumbnail.StartsWith ("http") ? StaticData.listEventData [index].urlThumbnail : string.Format ("http://{0}/casino/image/event/{1}", NetworkConfig.backendIPAddress, StaticData.listEventData [index].urlThumbnail);
		WWW www = new WWW (urlThumbnail);

		yield return www;

		Sprite sp = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
		StaticData.listEventData [index].spriteThumbnail = sp;

		thumbnail.gameObject.SetActive (true);
		loading.SetActive (false);

		thumbnail.sprite = StaticData.listEventData [index].spriteThumbnail;
	}
}
