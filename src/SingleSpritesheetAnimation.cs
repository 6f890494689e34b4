using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

/// <summary>
/// Plays the tiles of one spritesheet on this object's Image, left to right and top row first,
/// by moving the texture offset of a copy of its material. With RunOnce the sheet plays once,
/// then the callback runs (and the parent is destroyed when isDestroyWhenFinish is set).
/// </summary>
public class SingleSpritesheetAnimation : MonoBehaviour {
	public int Columns = 1;
	public int Rows = 1;
	public int skippedTile;
	public float FramesPerSecond = 10f;
	public bool RunOnce = true;
	public bool isDestroyWhenFinish;

	protected Image img;
	protected Material materialCopy;
	protected Action callback;

	public virtual void Init(Action act = null){
		img = gameObject.GetComponent<Image>();
		materialCopy = new Material(img.material);
		img.material = materialCopy;
		img.material.SetTextureScale("_MainTex", new Vector2(1f / Columns, 1f / Rows));

		callback = act;
		StartCoroutine(PlayTiles());
	}

	IEnumerator PlayTiles()
	{
		int frameCount = Rows * Columns - skippedTile;
		while (true)
		{
			for (int frame = 0; frame < frameCount; frame++)
			{
				int x_pos = frame % Columns;
				int y_pos = Rows - 1 - frame / Columns;
				img.material.SetTextureOffset("_MainTex", new Vector2((float)x_pos / Columns, (float)y_pos / Rows));
				yield return new WaitForSeconds(1f / FramesPerSecond);
			}

			if (RunOnce)
			{
				if (callback != null)
				{
					callback();
				}

				if (isDestroyWhenFinish)
				{
					Destroy(transform.parent.gameObject);
				}
				yield break;
			}
		}
	}
}
