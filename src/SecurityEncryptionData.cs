/// <summary>
/// One value encrypted by SecurityEncryptionUtility.Encrypt: the Base64 cipher text and the
/// random IV it was made with (sent as the "iv" partner field).
/// </summary>
public class SecurityEncryptionData
{
    public string encrypted;
    public string iv;
}
