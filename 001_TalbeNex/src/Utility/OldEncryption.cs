/*
 * Encrypts and decrypts UTF-16 text with AES, producing or reading Base64. The key and IV come
 * from PBKDF2 over the given key string with a fixed salt, so equal inputs always give equal
 * ciphertext. That determinism is what lets OldDataBase use an encrypted name as a lookup key.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace TalbeNex.Utility
{
    public class OldEncryption
    {

        public static string Encrypt(string sEncryptionKey, string sDATAclear)
        {
            if (sDATAclear == "") return "";
            string sDATAcipher = "";
            // Encoding.Unicode is UTF-16LE, so "AB" becomes four bytes, and Decrypt must decode
            // with the same encoding.
            byte[] arrDATAclear = Encoding.Unicode.GetBytes(sDATAclear);

            using (var aes = Aes.Create())
            {
                var key = new Rfc2898DeriveBytes(sEncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                aes.Key = key.GetBytes(32); //256 bits
                aes.IV = key.GetBytes(16); //128 bits

                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(arrDATAclear, 0, arrDATAclear.Length);
                        // Closing the CryptoStream writes the final padded block before ms.ToArray
                        // reads it.
                        cs.Close();
                    }
                    sDATAcipher = Convert.ToBase64String(ms.ToArray());
                }
            }

            return sDATAcipher;
        }

        public static string Decrypt(string sEncryptionKey, string sDATAcipher)
        {
            if (sDATAcipher == "") return "";
            string sDATAclear = "";
            // Spaces are turned back into '+', the form '+' takes after URL form decoding, so such
            // text still parses as Base64.
            sDATAcipher = sDATAcipher.Replace(" ", "+");
            byte[] arrDATAcipher = Convert.FromBase64String(sDATAcipher);

            using (var aes = Aes.Create())
            {
                var key = new Rfc2898DeriveBytes(sEncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);

                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(arrDATAcipher, 0, arrDATAcipher.Length);
                        cs.Close();
                    }
                    sDATAclear = Encoding.Unicode.GetString(ms.ToArray());
                }
            }

            return sDATAclear;
        }
    }
}
