/*
 * Encrypts a string with AES and returns the Base64 ciphertext together with the IV string used.
 * Encrypt draws a 16-character IV from GetRandomString, passes it to AES_encrypt and stores both
 * in a SecurityEncryptionData; AES_decrypt reverses AES_encrypt given the same IV. Both cipher
 * methods turn the key and IV into bytes with UTF-8, so each must encode to exactly 16 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class SecurityEncryptionUtility {

	//MOD
    private const string AES_Key = "PLACEHOLDER_KEY_";

	//UNMOD
    public SecurityEncryptionUtility() {
        
    }

    //For Random IV
    public static string GetRandomString(int maxSize) {
        // The invariant-culture time string, such as "MM/dd/yyyy HH:mm:ss" (19 characters), is the
        // alphabet the result is drawn from.
        string value = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
        char[] entropy = new char[DateTime.Now.ToString().Length];
        entropy = value.ToCharArray();

        var rng = new RNGCryptoServiceProvider();
        var buff = new byte[1];
        rng.GetNonZeroBytes(buff);
        buff = new byte[maxSize];
        rng.GetNonZeroBytes(buff);

        StringBuilder builder = new StringBuilder(maxSize);
        foreach (var b in buff) {
            // Each nonzero byte (1 to 255) picks a character by modulo; for example, byte 200 with
            // 19 characters picks index 10.
            builder.Append(entropy[b % (entropy.Length)]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Mode is left at its CBC default, which matches the explicit setting in AES_decrypt.
    /// </summary>
    private static string AES_encrypt(string Input, string IV) {
        var aes = new RijndaelManaged();
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(AES_Key);
        aes.IV = System.Text.Encoding.UTF8.GetBytes(IV);

        var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
        byte[] xBuff = null;
        using (var ms = new MemoryStream()) {
            using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write)) {
                byte[] xXml = Encoding.UTF8.GetBytes(Input);
                cs.Write(xXml, 0, xXml.Length);
            }
            // ToArray runs after the CryptoStream is disposed, so the final PKCS7-padded block is
            // already in the stream.
            xBuff = ms.ToArray();
        }
        return Convert.ToBase64String(xBuff);
    }

    private static string AES_decrypt(string Input, string IV) {
        var aes = new RijndaelManaged();
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(AES_Key);
        aes.IV = System.Text.Encoding.UTF8.GetBytes(IV);

        var decrypt = aes.CreateDecryptor();
        byte[] xBuff = null;
        using (var ms = new MemoryStream()) {
            using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write)) {
                byte[] xXml = Convert.FromBase64String(Input);
                cs.Write(xXml, 0, xXml.Length);
            }
            xBuff = ms.ToArray();
        }
        return Encoding.UTF8.GetString(xBuff);
    }

	/// <summary>
	/// The IV is returned with the ciphertext because decryption needs the same IV.
	/// </summary>
	public static SecurityEncryptionData Encrypt(string victim) {
        SecurityEncryptionData data = new SecurityEncryptionData();
        
		//Victim
		string Input = victim;

        //Store random IV to string
        string IV = GetRandomString(16);

        //Encrypt Input String, using AES Key Mod.
        string Output = AES_encrypt(Input, IV);

        //Decrypt for Debugging ONLY!
        string Output1 = AES_decrypt(Output, IV);

		data.encrypted = Output;
		data.iv = IV;

		return data;
	}
}
