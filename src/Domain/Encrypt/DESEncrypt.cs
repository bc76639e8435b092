/*
 * Encrypts UTF-8 text with DES, using one fixed eight-byte array as both key and IV, and returns
 * the ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OKPlatform.Domain.Encrypt
{
    /// <summary>
    /// DES encryption of text with the class's own key, answered as Base64.
    /// </summary>
    public static class DESEncrypt
    {
        /// <summary>
        /// Eight ASCII bytes, the key length DES takes.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("OkMall19");

        public static string Encrypt(string text)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream is disposed before ms.ToArray so the final padded block is
                // written; even an empty string yields one eight-byte block, twelve Base64
                // characters.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, Key), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
