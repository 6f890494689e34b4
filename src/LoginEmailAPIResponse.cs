/*
 * Email login reply with status and message, then session, player profile, title, achievement,
 * member email, mobile and social ids, plus currency entries.
 */
using System.Collections.Generic;

internal class LoginEmailAPIResponse : APIResponse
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
