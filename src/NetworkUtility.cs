using System.Security.Cryptography;
using System.Text;

using UnityEngine;

public static class NetworkUtility
{
    /// <summary>
    /// For example "axhInitial.php" gives "http://127.0.0.1:8080/casino/api/axhInitial.php".
    /// </summary>
    public static string ConstructBackendURL(string apiName)
    {
        return "http://" + NetworkConfig.backendIPAddress + NetworkConfig.backendRoot + apiName;
    }

    /// <summary>
    /// 1 on iOS, 2 on every other platform (the Android build).
    /// </summary>
    public static int GetPlatformId()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return (int)EnumData.PlatformType.ios;
        }
        return (int)EnumData.PlatformType.android;
    }

    /// <summary>
    /// The MD5 of the UTF-8 text as 32 lower-case hex digits.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));

        StringBuilder hashString = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }
}
