/*
 * Holds the reply to linking an email as public fields: status and message, session, player
 * profile and title, achievement, member contact and social ids, and currency entries.
 */
using System.Collections.Generic;

internal class LinkEmailAPIResponse : APIResponse
{
	public int status;

	public string message;

	public string sessionId;

	public int playerId;

	public string playerName;

	public string playerAvatar;

	public string playerBadge;

	public string titleName;

	public int titleId;

	public int achievementid;

	public int memberId;

	public string memberEmail;

	public string memberMobile;

	public string facebookId;

	public string googleId;

	/// <summary>
	/// Starts as an empty list, so it is not null before anything fills it.
	/// </summary>
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
