using System.Text;


namespace Obremex.CommonLib.App.Cryptography {
 public class Unicode {
  public static string Encrypt(string text) {
   byte[] bytes = Encoding.Unicode.GetBytes(text);

   StringBuilder unicodeString = new StringBuilder();
   for (int i = 0; i < bytes.Length; i += 2) {
    // Encoding.Unicode is little-endian, so the second byte of each pair is written first.
    unicodeString.AppendFormat("\\u{0}{1}", bytes[i + 1].ToString("x").PadLeft(2, '0'), bytes[i].ToString("x").PadLeft(2, '0'));
   }

   return unicodeString.ToString();
  }
 }//class end

}//namespace end
