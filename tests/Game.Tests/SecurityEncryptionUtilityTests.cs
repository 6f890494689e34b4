using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class SecurityEncryptionUtilityTests
{
    [Fact]
    public void EncryptedValueDecryptsBackWithItsIv()
    {
        string key = (string)typeof(SecurityEncryptionUtility).GetField("AES_Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        SecurityEncryptionData first = SecurityEncryptionUtility.Encrypt("12345");
        SecurityEncryptionData second = SecurityEncryptionUtility.Encrypt("12345");

        Assert.Equal(16, Encoding.UTF8.GetByteCount(first.iv));
        Assert.NotEqual("12345", first.encrypted);
        Assert.Equal("12345", Decrypt(first.encrypted, first.iv, key));
        Assert.Equal("12345", Decrypt(second.encrypted, second.iv, key));
    }

    static string Decrypt(string encrypted, string iv, string key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);
            byte[] cipher = Convert.FromBase64String(encrypted);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, aes.IV, PaddingMode.PKCS7));
        }
    }
}
