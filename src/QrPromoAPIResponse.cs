/// <summary>
/// API reply that adds a numeric status and a message to APIResponse.
/// </summary>
public class QrPromoAPIResponse : APIResponse
{
	public int status;
	public string message;
}
