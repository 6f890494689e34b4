/*
 * Data holder for a server reply's integer status and message text.
 */
using CasinoMiniJSON;

internal class FirstInstallAPIResponse : APIResponse {
    public int status;
    public string message;
}
