/*
 * Plain data holder extending APIResponse with public fields for a status and message, a session
 * id, player profile and title details, linked account identifiers and a list of currency entries.
 */
using System.Collections.Generic;
using UnityEngine;

internal class CheckSessionAPIResponse : APIResponse
{
	public int status;
	public string message;
	public string sessionId;
	public int playerId;
	public string nickName;
	public string avatarUrl;
	public string badgeUrl;
	public string titleName;
	public int titleId;
	public bool hasCreatedCharacter;
	public int achievementId;
	public int memberId;
	public string memberEmail;
	public string memberMobile;
	public string facebookId;
	public string googleId;
	/// <summary>
	/// Starts as an empty list, so code reading it before any entries are assigned sees zero items
	/// rather than null.
	/// </summary>
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
