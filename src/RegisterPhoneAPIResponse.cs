/// <summary>
/// Phone registration reply holding only status, message and sessionId beyond APIResponse.
/// </summary>
internal class RegisterPhoneAPIResponse : APIResponse
{
	public int status;

	public string message;

	public string sessionId;
}
