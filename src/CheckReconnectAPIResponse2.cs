/// <summary>
/// Holds a reconnect check result: an existence value plus the game's id, URL, port and type.
/// </summary>
internal class CheckReconnectAPIResponse2 : APIResponse
{
	public int status;

	public string message;

	public int isExist;

	public int gameId;

	public string gameUrl;

	public int gamePort;

	public int type;
}
