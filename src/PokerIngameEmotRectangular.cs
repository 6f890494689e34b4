using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Panel of the emoticons a seated player sends to themself; the chosen one is handed back
/// through the callback given to Init.
/// </summary>
public class PokerIngameEmotRectangular : MonoBehaviour {

	public Transform parentEmot;
	public GameObject prefabEmot;
	public List<ListEmot> listEmot = new List<ListEmot>();

	System.Action<EmoticonData, PokerPlayerData> emot;
	PokerPlayerData player;

	public void Init(PokerPlayerData data, System.Action<EmoticonData, PokerPlayerData> actEmot)
	{
		player = data;
		emot = actEmot;

		// The rows are made on the first opening only; the emoticon list does not change at the
		// table.
		for(int n = listEmot.Count; n < StaticData.listTopEmot.Count; n++)
		{
			GameObject temp = Instantiate(prefabEmot);
			temp.transform.SetParent(parentEmot);
			temp.transform.localScale = Vector3.one;
			listEmot.Add(temp.GetComponent<ListEmot>());
			listEmot[n].Init(StaticData.listTopEmot[n], BtnEmot);
		}
	}

	public void BtnEmot(EmoticonData eData)
	{
		emot(eData, player);
	}
}
