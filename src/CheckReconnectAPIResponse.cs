/// <summary>
/// Holds a reconnect-check reply: an existence flag, game id, URL, port and type.
/// </summary>
internal class CheckReconnectAPIResponse : APIResponse
{
    public int status;
    public string message;
    public int isExist;
    public int gameId;
    public string gameUrl;
    public int gamePort;
    public int type;
}
