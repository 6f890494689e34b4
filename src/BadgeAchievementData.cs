/*
 * Serializable pair of a badge achievement id and its keyword.
 */
using System;


[Serializable]
public class BadgeAchievementData
{
	public int id;
	public string keyword;
}
