/*
 * Has the same fields as the email link reply, for linking a Facebook account, and its currency
 * list starts empty rather than null.
 */
using System.Collections.Generic;

internal class LinkFacebookAPIResponse : APIResponse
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
