/// <summary>
/// Holds three integer notification statuses for mail, achievements and the tutorial, with no logic
/// of its own.
/// </summary>
internal class CheckNotificationAPIResponse : APIResponse
{
    public int statusMail;
    public int statusAchievement;
    public int statusTutorial;
}
