/// <summary>
/// Holds only the status code and message parsed from a reply.
/// </summary>
internal class UpdatePCUAPIResponse : APIResponse
{
    public int status;
    public string message;
}
