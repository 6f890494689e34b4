/// <summary>
/// A data holder for a ban-check reply, with notification flags and a chip-bag timer added as
/// public fields.
/// </summary>
internal class CheckBanAPIResponse : APIResponse
{
    public int status;
    public string message;
    public string time;
    public long duration;
    public int statusMail;
    public int statusAchievement;
    public int statusTutorial;
    public int chipBagTimeRemaining;
}
