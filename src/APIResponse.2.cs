/// <summary>
/// Empty base type; ClaimAchievementAPIResponse derives from it and adds every field.
/// </summary>
class APIResponse
{
}
