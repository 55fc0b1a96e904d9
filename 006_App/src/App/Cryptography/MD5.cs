/*
 * Computes MD5 digests as hex text: the Encrypt overloads hash a string or a byte array into 32
 * lowercase hex characters, and Encrypt16 into 16 uppercase ones.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace App.Cryptography
{
    public class MD5
    {
        public static String Encrypt(String text)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] original = Encoding.Default.GetBytes(text);
            byte[] data = md5.ComputeHash(original);

            md5.Clear();

            string encryptedData = "";

            for (int i = 0; i < data.Length; i++)
            {
                // PadLeft restores the leading zero that format "x" drops, so byte 10 gives "0a"
                // and the 16-byte digest yields 32 characters.
                encryptedData += data[i].ToString("x").PadLeft(2, '0');
            }

            return encryptedData;
        }

        public static String Encrypt(byte[] data)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] data2 = md5.ComputeHash(data);

            md5.Clear();

            string encryptedData = "";

            for (int i = 0; i < data2.Length; i++)
            {
                encryptedData += data2[i].ToString("x").PadLeft(2, '0');
            }

            return encryptedData;
        }

        // 16位
        public static string Encrypt16(string text)
        {
            var md5 = new MD5CryptoServiceProvider();

            byte[] original = Encoding.Default.GetBytes(text);

            md5.ComputeHash(original);

            // Takes digest bytes 4 through 11; BitConverter writes them as uppercase pairs joined
            // by dashes, so removing the dashes leaves 16 hex characters.
            return BitConverter.ToString(md5.ComputeHash(original), 4, 8).Replace("-", "");
        }
    }
}
