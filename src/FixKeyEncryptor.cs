using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save archive with one fixed key (AES, CBC), so an archive written on one device can
/// be read on another. The text form is Base64.
/// </summary>
public static class FixKeyEncryptor
{
    private static readonly byte[] Key = Encoding.UTF8.GetBytes("FixKeyEncryptor!");
    private static readonly byte[] IV = Encoding.UTF8.GetBytes("SaveArchive.IV.1");

    public static string Encrypt(string plain)
    {
        using (Aes aes = Create())
        {
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), IV));
        }
    }

    /// <summary>Throws FormatException or CryptographicException when the text is no archive.</summary>
    public static string Decrypt(string cipher)
    {
        using (Aes aes = Create())
        {
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), IV));
        }
    }

    private static Aes Create()
    {
        Aes aes = Aes.Create();
        aes.Key = Key;
        return aes;
    }
}
