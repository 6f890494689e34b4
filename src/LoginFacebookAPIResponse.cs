/*
 * Facebook login reply without status or message; besides the session, profile, member and social
 * ids and currencies, it carries isNewPlayer as an int.
 */
using System.Collections.Generic;

internal class LoginFacebookAPIResponse : APIResponse
{
	public string sessionId;

	public int playerId;

	public string playerAvatar;

	public string playerBadge;

	public string playerName;

	public string titleName;

	public int titleId;

	public int achievementId;

	public int memberId;

	public string memberEmail;

	public string memberMobile;

	public string facebookId;

	public string googleId;

	public int isNewPlayer;

	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
