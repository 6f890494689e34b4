/*
 * Matches the Facebook link reply field for field, for linking a Google account, and creates
 * listCurrency empty so it is not null at construction.
 */
using System.Collections.Generic;

internal class LinkGoogleAPIResponse : APIResponse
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

	public int achievementId;

	public int memberId;

	public string memberEmail;

	public string memberMobile;

	public string facebookId;

	public string googleId;

	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
