/// <summary>
/// Carries an integer status and a text message on top of APIResponse.
/// </summary>
internal class ForgotPasswordAPIResponse : APIResponse
{
	public int status;

	public string message;
}
