/*
 * Google login reply with the same fields as the Facebook login reply, including the int
 * isNewPlayer, declared in a slightly different order.
 */
using System.Collections.Generic;

internal class LoginGoogleAPIResponse : APIResponse
{
	public string sessionId;

	public int playerId;

	public string playerAvatar;

	public string playerName;

	public string playerBadge;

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
