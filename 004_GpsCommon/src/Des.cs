/*
 * Encrypts and decrypts text with DES in CBC mode, the provider's default, and carries the
 * ciphertext as Base64. Both directions use the first eight characters of a caller's key and one
 * fixed IV. Encrypt turns UTF-8 text into Base64 and Decrypt reverses it, so a string round-trips
 * only when both calls get keys that share those eight characters.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace GpsCommon
{
    static class Des
    {
        /// <summary>
        /// Both methods share this IV, so text decrypts only with this same value, and changing it
        /// makes all earlier ciphertext unreadable.
        /// </summary>
        private static byte[] IV = new byte[8] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        public static string Encrypt(string Key, string str)
        {
            //A 64 位密匙和一个 64 位的初始化向量.  
            byte[] key = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] iv = IV;
            byte[] byStr = Encoding.UTF8.GetBytes(str);
            // Any failure from here on is written to the console, and the method returns an empty
            // string instead of throwing.
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                cs.Write(byStr, 0, byStr.Length);
                // Pads and writes the last block; without this call the final partial block never
                // reaches ms.
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception ex)
            { Console.WriteLine(ex.ToString()); return String.Empty; }
        }
    
        public static string Decrypt(string Key, string DecryptStr)
        {
            byte[] key = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] iv = IV;
            // Throws FormatException on input that is not Base64, and nothing in this method is
            // caught. A wrong key or IV usually surfaces as a padding error at FlushFinalBlock.
            byte[] byEnc = Convert.FromBase64String(DecryptStr);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Write);
            cs.Write(byEnc, 0, byEnc.Length);
            cs.FlushFinalBlock();
            byte[] result = ms.ToArray();
            return Encoding.UTF8.GetString(result, 0, result.Length);
        }
    }
}
