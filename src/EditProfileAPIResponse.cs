/// <summary>
/// Plain data holder with a status, a message and the profile values (nickname, avatar, title,
/// badge, achievement); it has no logic of its own.
/// </summary>
internal class EditProfileAPIResponse : APIResponse
{
    public int status;
    public string message;
    public string nickName;
    public string avatar;
    public string titleName;
    public int titleId;
    public string badgeUrl;
    public int achievementId;
}
