/*
 * Encrypts and decrypts strings as Base64 with a Rijndael cipher whose key and IV are rebuilt on
 * every call from the configured password and a fixed salt. Encrypt and Decrypt each get a fresh
 * cipher from GetAlgorithm, push the bytes through InMemoryCrypt, and convert between UTF-8 text
 * and Base64. Null or empty input returns an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using TalbeNex.Configuration;

namespace TalbeNex.Utility
{
    public class Encryption
    {
        internal static string Encrypt(string textToEncrypt)
        {
            RijndaelManaged rijndaelCipher = GetAlgorithm();


            if ((textToEncrypt == null) || (textToEncrypt == ""))
                return "";
            
            byte[] encryptedText;

            using (ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV))
            {
                encryptedText = InMemoryCrypt(Encoding.UTF8.GetBytes(textToEncrypt), encryptor);
            }

            return Convert.ToBase64String(encryptedText);
        }
        internal static string Decrypt(string encryptedText)
        {
            RijndaelManaged rijndaelCipher = GetAlgorithm();

            if ((encryptedText == null) || (encryptedText == ""))
                return "";
            
            byte[] plainText;

            using (ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(rijndaelCipher.Key, rijndaelCipher.IV))
            {
                plainText = InMemoryCrypt(Convert.FromBase64String(encryptedText), decryptor);
            }

            return Encoding.UTF8.GetString(plainText);

        }

        static byte[] InMemoryCrypt(byte[] data, ICryptoTransform transform)
        {
            MemoryStream memory = new MemoryStream();

            // Disposing the CryptoStream writes the final padded block into memory, so ToArray has
            // to run after the using block ends.
            using (Stream stream = new CryptoStream(memory, transform, CryptoStreamMode.Write))
            {
                stream.Write(data, 0, data.Length);
            }
            return memory.ToArray();
        }

        static RijndaelManaged GetAlgorithm()
        {
            // The key bytes are read first and the IV bytes next from the same derivation stream.
            // With RijndaelManaged defaults that is 32 key bytes, then 16 IV bytes. Changing the
            // order or the sizes changes both values, and text encrypted earlier can no longer be
            // decrypted.
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(Config.Shared.EncryptionPassword, salt);
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            int keyBytes = rijndaelCipher.KeySize / 8;
            int blockBytes = rijndaelCipher.BlockSize / 8;

            rijndaelCipher.Key = key.GetBytes(keyBytes);
            rijndaelCipher.IV = key.GetBytes(blockBytes);
            return rijndaelCipher;

        }

        static readonly byte[] salt = Encoding.ASCII.GetBytes("Rewards Club Xamarin.Forms");
    }
}
