/// <summary>
/// Holds a call's status plus error, connection and timeout flags; the defaults mean connected and
/// error-free.
/// </summary>
public class APIResponse
{
    public int callStatus;
    public bool isError = false;
    public string errorMessage = null;
    public bool isConnect = true;
    public bool isTimeOut = false;
}
