/*
 * Encrypts text with AES in ECB mode and returns the result as a hex string from StringHelper, and
 * decrypts such hex back to text. Both directions go through AESFunc, which differs per direction
 * only in the transform and in how input and output are converted. The key string is first passed
 * through MD5.Encrypt16, and the ASCII bytes of that result become the AES key.
 */
namespace Obremex.CommonLib.App.Cryptography
{
    using Obremex.CommonLib.Util;
    using System;
    using System.IO;
    using System.Text;

    public class AES
    {
        public static string Encode(string text, string key, string charset = "utf-8")
        {
            return AESFunc(true, text, key, charset);
        }

        ///<summary>
        /// AES解密
        ///</summary>
        public static string Decode(string text, string key, string charset = "utf-8")
        {
            return AESFunc(false, text, key, charset);
        }

        public static string AESFunc(bool isEncode, string text, string key, string charset = "utf-8")
        {
            byte[] buffer;
            // Aes.Key accepts only 16, 24 or 32 bytes, so this string's length must match one of
            // those, or the assignment throws and the catch returns an empty string.
            string str = MD5.Encrypt16(key);
            try
            {
                System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create();
                aes.Mode = System.Security.Cryptography.CipherMode.ECB;
                if (isEncode)
                {
                    buffer = StringHelper.GetBytes(text, charset);
                }
                else
                {
                    buffer = StringHelper.FromHexString(text);
                }
                aes.Key = Encoding.ASCII.GetBytes(str);
                MemoryStream stream = new MemoryStream();
                System.Security.Cryptography.CryptoStream stream2 = new System.Security.Cryptography.CryptoStream(stream, isEncode ? aes.CreateEncryptor() : aes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
                stream2.Write(buffer, 0, buffer.Length);
                // Writes the padded final block into the memory stream; without it ToArray would
                // miss the last block.
                stream2.FlushFinalBlock();
                stream2.Close();
                byte[] buffer2 = stream.ToArray();
                stream.Close();
                return (isEncode ? StringHelper.ToHexString(buffer2) : StringHelper.GetString(buffer2, charset));
            }
            catch (Exception exception)
            {
                MessageQuque.Instance.AddDebug(exception.Message, true);
                return "";
            }
        }
    }
}
