/*
 * SMS verification reply carrying status, message, session and profile, where avatar and badge
 * arrive as avatarUrl and badgeUrl rather than playerAvatar and playerBadge.
 */
using System.Collections.Generic;

internal class PhoneSMSVerificationAPIResponse : APIResponse
{
	public int status;

	public string message;

	public string sessionId;

	public int playerId;

	public string playerName;

	public string avatarUrl;

	public string badgeUrl;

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
