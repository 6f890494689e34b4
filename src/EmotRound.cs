/*
 * Groups one emoticon button's visuals with its emoticon data so the visuals can be shown or
 * hidden as one unit.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class EmotRound{
	public GameObject thisButton;
	public Image iconEmot;
	public Image iconChip;
	public Text txtPrice;
	public EmoticonData emotData;
	/// <summary>
	/// Sets the button and its three visuals to the same state; emotData is left unchanged.
	/// </summary>
	public void  Enable(bool isEnabled)
	{
		thisButton.SetActive(isEnabled);
		iconEmot.gameObject.SetActive(isEnabled);
		iconChip.gameObject.SetActive(isEnabled);
		txtPrice.gameObject.SetActive(isEnabled);
	}
}
