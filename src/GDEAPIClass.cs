using System.Collections.Generic;
using CasinoMiniJSON;

/// <summary>
/// current aktif user api response.
/// PARSING USER DATA
/// </summary>
internal class VerifySessionAPIResponse : APIResponse {
    /// <summary>
    /// The status and message come from the session check reply, and playerId is the player it
    /// reports.
    /// </summary>
    public int status;
    public string message;
    public int playerId;
}

/// <summary>
/// GET API CHANNEL SITNGO RESPONSE
/// </summary>
internal class channelSitNGo : APIResponse {
    /// <summary>
    /// One entry per table returned by the channel request, starting empty.
    /// </summary>
    public List<GameTableData> data = new List<GameTableData>();
}
