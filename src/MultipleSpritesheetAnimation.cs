/*
 * Plays a spritesheet animation that runs across several textures, stepping the UV offset of a
 * private material copy through every tile. Init builds one sprite per texture and starts the
 * UpdateTiling coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class MultipleSpritesheetAnimation : SingleSpritesheetAnimation {
	public List<Texture2D> listTexture = new List<Texture2D>();
	List<Sprite> listSprite = new List<Sprite>();
	public override void Init(Action act = null){
		img = gameObject.GetComponent<Image>();
		// The material is copied so that changing the offset and texture does not affect other
		// images that share the original material.
		materialCopy = new Material(img.material);
		img.material = materialCopy;
		img.material.SetTextureOffset("_MainTex", new Vector2(0, 0));

		callback = act;
		Sprite sprite = null;
		for(int i = 0; i < listTexture.Count; i++){
			sprite = Sprite.Create(listTexture[i], 
				new Rect(0, 0, listTexture[i].width, listTexture[i].height), 
				new Vector2(0.5f, 0.5f));
			// Sprites line up with listTexture by index, and UpdateTiling relies on this.
			listSprite.Add(sprite);
		}

		// Each frame shows one cell. For example, 4 columns and 2 rows give a scale of (0.25,
		// 0.5).
		Vector2 size = new Vector2 (1f / Columns, 1f / Rows);
		img.material.SetTextureScale ("_MainTex", size);

		StartCoroutine("UpdateTiling");
	}

	IEnumerator UpdateTiling()
	{
		float x = 0f;
		float y = 0f;
		Vector2 offset = Vector2.zero;

		int countTexture = listTexture.Count;
		// With no textures the coroutine ends at once and does nothing.
		if(countTexture > 0){
			// Frames are counted across all textures, so skippedTile only drops tiles at the end
			// of the last texture. For example, 2 rows, 3 columns, 2 textures and skippedTile 1
			// give 11 frames.
			int maxCount = (Rows * Columns) * countTexture - skippedTile;
			int count = 0;
			while (true)
			{
				count = 0;
				for(int index_texture = 0; index_texture < countTexture; index_texture++){
					img.sprite = listSprite[index_texture];
					img.material.mainTexture = listTexture[index_texture];
					// Rows run from top to bottom because a UV offset of y 0 is the bottom of the
					// texture.
					for (int y_pos = Rows - 1; y_pos >= 0; y_pos--){
						y = (float)y_pos / Rows;
						for ( int x_pos = 0; x_pos <= Columns -1 ; x_pos++ )
						{
							count++;
							// This break only leaves the column loop. Any remaining rows and
							// textures add to count and break again without showing a frame.
							if(count > maxCount){
								break;
							}

							x = (float)x_pos / Columns;
							offset.Set(x, y);
							img.material.SetTextureOffset("_MainTex", offset);
							yield return new WaitForSeconds(1f/FramesPerSecond);
						}
					}
				}

				// If RunOnce is false, the outer loop repeats forever.
				if(RunOnce)
				{
					if(callback != null){
						callback();
					}

					if(isDestroyWhenFinish){
						// When set, this destroys the parent object, not only this one.
						Destroy(transform.parent.gameObject);
					}
					yield break;
				}
			}
		}
	}
}
