/// <summary>
/// The profile a social sign-in gives: name, email, picture, gender and age range.
/// </summary>
public class UserSocialProfileData
{
	public string userName;
	public string email;
	public string profileUrl;
	public string gender;
	public int ageRangeMin;
	public int ageRangeMax;
}
