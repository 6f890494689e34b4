using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small Data class
/// Store Data important for Daily Achievement
/// </summary>
public class DailyAchievementData : MonoBehaviour
{
	public int missionId;
	public string title;
	public string desc;
	/// <summary>
	/// Reward is text here, unlike the int chipReward in AchievementData.
	/// </summary>
	public string reward;
	public int progress;
}
