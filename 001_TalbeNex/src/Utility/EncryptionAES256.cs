/*
 * Encrypts ASCII text with AES in CBC mode, using a key and IV that the caller supplies as UTF-8
 * strings, and returns the ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TalbeNex.Utility
{
    public class EncryptionAES256
    {
        public EncryptionAES256()
        {
        }

        public static string Encrypt(string plainText, string keyString, string ivString)
        {
            MemoryStream memorystream = new MemoryStream();
            byte[] EncyrptedValue;

            using Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            // The key must be 16, 24 or 32 bytes and the IV 16 bytes, or the setter throws. For
            // AES-256 that means a 32-character ASCII key string.
            aes.Key = Encoding.UTF8.GetBytes(keyString);
			aes.IV = Encoding.UTF8.GetBytes(ivString);

            using ICryptoTransform encryptor = aes.CreateEncryptor();

            using CryptoStream cryptoStream = new CryptoStream(memorystream, encryptor, CryptoStreamMode.Write);

			byte[] plainTextBytes = Encoding.ASCII.GetBytes(plainText);


			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the padded last block before ToArray reads the stream.
            cryptoStream.FlushFinalBlock();

            EncyrptedValue = memorystream.ToArray();
            memorystream.Close();
            cryptoStream.Close();

			return Convert.ToBase64String(EncyrptedValue, 0, EncyrptedValue.Length);
        }
    }
}
