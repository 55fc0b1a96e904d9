using System;
using System.Text;
using System.Text.RegularExpressions;
using Obremex.CommonLib.Net;

namespace Obremex.CommonLib.Util
{
    public class StringHelper
    {
        private static Encoding GetEncoding(string charset)
        {
            // A null or empty charset falls back to Encoding.Default, the system code page; an
            // unknown name throws.
            return string.IsNullOrEmpty(charset) ? Encoding.Default : Encoding.GetEncoding(charset);
        }

        public static byte[] GetBytes(string text, string charset)
        {
            return GetEncoding(charset).GetBytes(text);
        }

        public static string GetString(byte[] data, string charset)
        {
            return GetEncoding(charset).GetString(data);
        }

        /// <summary>
        /// 字节转为大写十六进制文本
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static byte[] FromHexString(string hex)
        {
            // An odd-length string drops its last character; a pair that is not hex throws
            // FormatException.
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return data;
        }

        /// <summary>
        /// 去掉控制字符（回车、换行、制表符等）
        /// </summary>
        public static string removeControlChar(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // Removes only C0 controls and DEL; other Unicode control or separator characters
            // stay.
            return Regex.Replace(text, @"[\x00-\x1F\x7F]", "");
        }

        public static string getBlockContent(string content, string regex)
        {
            return WebRequestHelper.getBlockContent(content, regex);
        }
    }
}
