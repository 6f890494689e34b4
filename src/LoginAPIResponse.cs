/*
 * Login reply holding the session, user id, in-game name, avatar and badge, title, achievement and
 * currencies, with no status or message fields.
 */
using System.Collections.Generic;

internal class LoginAPIResponse : APIResponse
{
	public string sessionId;

	public string inGameName;

	public int userId;

	public string avatarUrl;

	public string badgeUrl;

	public string titleName;

	public int titleId;

	public int achievementId;

	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
