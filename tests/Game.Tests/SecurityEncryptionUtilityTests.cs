/*
 * Checks that SecurityEncryptionUtility.Encrypt gives an iv of 16 UTF-8 bytes and a Base64
 * ciphertext that AES-CBC with PKCS7 padding turns back into the input, using the private static
 * AES_Key read by reflection; the second test does this under the zh-TW culture.
 */
using System;
using System.Globalization;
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
        // Encrypting the same text twice checks that each result decrypts with its own iv.
        SecurityEncryptionData second = SecurityEncryptionUtility.Encrypt("12345");

        // AES needs a 16-byte IV, so a longer UTF-8 iv would make Decrypt throw when it sets
        // aes.IV.
        Assert.Equal(16, Encoding.UTF8.GetByteCount(first.iv));
        Assert.NotEqual("12345", first.encrypted);
        Assert.Equal("12345", Decrypt(first.encrypted, first.iv, key));
        Assert.Equal("12345", Decrypt(second.encrypted, second.iv, key));
    }

    /// <summary>A device whose culture writes the time with non-ASCII letters (here 上午/下午) still gets a 16-byte iv.</summary>
    [Fact]
    public void IvIsSixteenBytesInACultureWithNonAsciiDates()
    {
        string key = (string)typeof(SecurityEncryptionUtility).GetField("AES_Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // CurrentCulture belongs to the running thread, so the finally block puts the earlier
        // culture back even when an assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
        try
        {
            for (int i = 0; i < 20; i++)
            {
                SecurityEncryptionData data = SecurityEncryptionUtility.Encrypt("12345");
                Assert.Equal(16, Encoding.UTF8.GetByteCount(data.iv));
                Assert.Equal("12345", Decrypt(data.encrypted, data.iv, key));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    static string Decrypt(string encrypted, string iv, string key)
    {
        using (Aes aes = Aes.Create())
        {
            // The key's UTF-8 bytes must number 16, 24 or 32, or setting aes.Key throws.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);
            byte[] cipher = Convert.FromBase64String(encrypted);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, aes.IV, PaddingMode.PKCS7));
        }
    }
}
