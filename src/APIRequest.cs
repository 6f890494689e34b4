/// <summary>
/// Bundles one API call's settings: the apiName or fixUrl, WWWForm fields, a timeout defaulting to
/// 30, a callback and a parser.
/// </summary>
public class APIRequest
{
    public string apiName = string.Empty;
    public string fixUrl = null;
    public UnityEngine.WWWForm formData = new UnityEngine.WWWForm();
    public int timeout = 30;
    public CoreAPI.APICallback callback = null;
    public CoreAPI.APIResponseParser parser = null;
}
