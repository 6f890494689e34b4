/// <summary>
/// Two APIResponse subclasses with identical public fields: an integer status and a text message.
/// </summary>
class ActionMailAPIResponse : APIResponse
{
    public int status;
    public string message;
}

class ContactUsAPIResponse : APIResponse
{
    public int status;
    public string message;
}
