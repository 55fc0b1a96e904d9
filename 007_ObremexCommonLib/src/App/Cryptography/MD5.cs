/*
 * Hashes text or bytes with MD5 and formats the digest as hex. Encrypt gives all 16 bytes as 32
 * lowercase digits, and Encrypt16 gives the middle 8 bytes as 16 uppercase digits.
 */
using System;

namespace Obremex.CommonLib.App.Cryptography
{
 public class MD5
 {
  /// <summary>
  /// 输入要加密的字符串进行加密(128位长小写)
  /// </summary>
  /// <param name="text"></param>
  /// <param name="charset">加密采用的编码方式,为空是采用default编码方式</param>
  /// <returns></returns>
  public static string Encrypt(string text,string charset="") {
   byte[] data = null;

   // A null or empty charset falls back to Encoding.Default. Otherwise GetEncoding throws on an
   // unknown name.
   if (string.IsNullOrEmpty(charset)) {
    data=System.Text.Encoding.Default.GetBytes(text);
   } else {
    data = System.Text.Encoding.GetEncoding(charset).GetBytes(text);
   }

   return Encrypt(data);
  }

  /// <summary>
  /// 将Bits进行MD5加密(128位长小写)
  /// </summary>
  /// <param name="data"></param>
  /// <returns></returns>
  public static string Encrypt(byte[] data)
  {
   System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
   byte[] hash = md5.ComputeHash(data);
   md5.Clear();

   string md5String = "";
   for (int i = 0; i < hash.Length; i++)
   {
    // PadLeft keeps each byte at two digits, e.g. 0x0a becomes "0a" rather than "a".
    md5String += hash[i].ToString("x").PadLeft(2, '0');
   }

   return md5String;
  }

  /// <summary>
  /// 输入要加密的字符串进行加密(64位长大写)
  /// </summary>
  /// <param name="text"></param>
  /// <returns></returns>
  public static string Encrypt16(string text)
  {
   System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

   byte[] data = System.Text.Encoding.Default.GetBytes(text);
   md5.ComputeHash(data);

   //字符串16位加密操作
   return BitConverter.ToString(md5.ComputeHash(data), 4, 8).Replace("-", "");
  }

 }
}
