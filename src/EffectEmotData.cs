using UnityEngine;

/// <summary>
/// Small Data class
/// Contain information about emotion effect
/// </summary>
public class EffectEmotData
{
	public Vector3 currentPosition;
	public Vector3 destinationPosition;
	/// <summary>
	/// Stays null until assigned, so check it before invoking.
	/// </summary>
	public System.Action callback;
}
