/*
 * Phone login reply that combines status and message with the full profile, member and social
 * fields, the currency entries and an int isNewPlayer.
 */
using System.Collections.Generic;

internal class PhoneLoginAPIResponse : APIResponse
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

	public int isNewPlayer;

	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
