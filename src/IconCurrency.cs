/*
 * Holds one currency's sprites in three stack sizes.
 */
using UnityEngine;

[System.Serializable]
public class IconCurrency {
	public Sprite smallSprite;
	public Sprite mediumSprite;
	public Sprite largeSprite;

	public Sprite GetSprite(int stackID) {
		Sprite s = null;

		// Stack 1 gives small, 2 medium and 3 large; any other value returns null.
		switch(stackID) {
			case 1:
			s = smallSprite;
			break;

			case 2:
			s = mediumSprite;
			break;

			case 3:
			s = largeSprite;
			break;

			default:
			break;
		}

		return s;
	}
}
