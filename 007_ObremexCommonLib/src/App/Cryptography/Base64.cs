/*
 * Thin wrapper over Convert's Base64 functions. Strings are turned into bytes with the platform
 * default encoding for both encoding and decoding.
 */
using System;

namespace Obremex.CommonLib.App.Cryptography
{
 public class Base64
 {
  public static string Encrypt(byte[] bytes)
  {
   return Convert.ToBase64String(bytes);
  }

  public static string Encrypt(string text)
  {
   return Encrypt(System.Text.Encoding.Default.GetBytes(text));
  }

  /// <summary>
  /// 解密用base64编码的字符串,乱码的话返回空字符串
  /// </summary>
  /// <param name="text"></param>
  /// <returns></returns>
  public static string Decrypt(string text) {
   // Any exception, such as invalid Base64 input, is logged and turned into an empty string.
   try {
    byte[] bytes = Convert.FromBase64String(text);
    return System.Text.Encoding.Default.GetString(bytes);
   } catch(Exception ex) {
    Global.logs.AddDebug("321:" + text,true);
    Global.logs.AddDebug(ex.Message,true);
    return "";
   }
  }
 }
}
