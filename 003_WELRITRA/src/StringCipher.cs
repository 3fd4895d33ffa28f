using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's cipher: AES-256 in CBC mode with a key derived from the passphrase
/// (PBKDF2-SHA256). The output is Base64 of salt, IV and ciphertext, so the same text gives a
/// different string every time.
/// </summary>
public static class StringCipher
{
    private const int KeySize = 32;
    private const int SaltSize = 16;
    private const int IvSize = 16;
    private const int DerivationIterations = 10000;

    public static string Encrypt(string plainText, string passPhrase)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);

        using (Aes aes = Aes.Create())
        {
            aes.Key = DeriveKey(passPhrase, salt);
            aes.GenerateIV();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                memoryStream.Write(salt, 0, salt.Length);
                memoryStream.Write(aes.IV, 0, aes.IV.Length);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                    cryptoStream.FlushFinalBlock();
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }
    }

    /// <summary>
    /// Throws when the text is not Base64, is too short, or was made with another passphrase.
    /// </summary>
    public static string Decrypt(string cipherText, string passPhrase)
    {
        byte[] allBytes = Convert.FromBase64String(cipherText);
        if (allBytes.Length < SaltSize + IvSize)
        {
            throw new CryptographicException("Cipher text is too short.");
        }

        byte[] salt = new byte[SaltSize];
        byte[] iv = new byte[IvSize];
        Buffer.BlockCopy(allBytes, 0, salt, 0, SaltSize);
        Buffer.BlockCopy(allBytes, SaltSize, iv, 0, IvSize);

        using (Aes aes = Aes.Create())
        {
            aes.Key = DeriveKey(passPhrase, salt);
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plainBytes = decryptor.TransformFinalBlock(allBytes, SaltSize + IvSize, allBytes.Length - SaltSize - IvSize);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }
    }

    private static byte[] DeriveKey(string passPhrase, byte[] salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, DerivationIterations, HashAlgorithmName.SHA256, KeySize);
    }
}
