/*
 * Turns registration records into delimited gb2312 text, RSA-encrypts it chunk by chunk with the
 * public key and Base64-encodes the result; the Decrypt methods reverse this with the private key.
 * Encryt/Decrypt carry one four-field record, EncrytV1/DecryptV1 a list of four-field records
 * joined by ~!~, and EncrytV2/DecryptV2 a list of five-field records that add SerialNumber. The
 * IsRegister methods decode a code with one of these readers and accept it when a record matches
 * the machine code exactly, the product code by prefix or by equality, optionally a module or
 * serial number, and is not expired; several list-based checks fall back to single-record
 * overloads.
 */
namespace Obremex.CommonLib.App.Cryptography
{
    using Obremex.Key;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class RSA
    {
        private static string ReadPublicKey()
        {
            // Fully qualified so the call reaches Obremex.Key.RSA rather than this class's own
            // private ReadPublicKey, which would recurse.
            return Obremex.Key.RSA.ReadPublicKey();
        }

        private static string ReadPrivateKey()
        {
            // Supplies the XML key every Decrypt variant loads with FromXmlString; it has to hold
            // the private half of the pair ReadPublicKey returns, otherwise decryption throws and
            // the callers return null or an empty list.
            return "<RSAKeyValue>PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";
        }

        /// <summary>
        /// Encodes one record as product~&amp;~machine~&amp;~module~&amp;~yyyy-MM-dd; no field may
        /// be empty or contain ~&amp;~, or Decrypt will not split it back into the right four
        /// parts.
        /// </summary>
        public static string Encryt(string productCode, string machineCode, string moduleCode, DateTime expireDate)
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(productCode + "~&~" + machineCode + "~&~" + moduleCode + "~&~" + expireDate.ToString("yyyy-MM-dd"));
            provider.FromXmlString(ReadPublicKey());
            // fOAEP is false, so PKCS#1 v1.5 padding applies and each plaintext block can hold at
            // most KeySize/8 − 11 bytes; for a 1024-bit key that is 128 − 11 = 117.
            int length = (provider.KeySize / 8) - 11;
            // A short payload becomes a single block, which is what the unchunked branch of
            // Decrypt expects.
            if (bytes.Length <= length)
            {
                return Convert.ToBase64String(provider.Encrypt(bytes, false));
            }
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (MemoryStream stream2 = new MemoryStream())
                {
                    byte[] buffer = new byte[length];
                    // Reads up to length bytes per pass; a 200-byte payload under a 1024-bit key
                    // is read as 117 then 83 bytes, each producing a 128-byte block, so 256 bytes
                    // go to Base64.
                    for (int i = stream.Read(buffer, 0, length); i > 0; i = stream.Read(buffer, 0, length))
                    {
                        // Copies just the bytes read so the shorter last chunk does not carry
                        // leftovers from the previous pass.
                        byte[] dst = new byte[i];
                        Array.Copy(buffer, 0, dst, 0, i);
                        byte[] buffer3 = provider.Encrypt(dst, false);
                        stream2.Write(buffer3, 0, buffer3.Length);
                    }
                    return Convert.ToBase64String(stream2.ToArray(), Base64FormattingOptions.None);
                }
            }
        }

        /// <summary>
        /// Returns null for empty input, for text that does not split into exactly four parts, and
        /// for any exception such as bad Base64, a wrong key or an unparsable date; failures are
        /// logged together with the input text.
        /// </summary>
        public static RSAData Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
                byte[] buffer = Convert.FromBase64String(text);
                provider.FromXmlString(ReadPrivateKey());
                // Every encrypted block is exactly KeySize/8 bytes, so the ciphertext is cut at
                // that size; 256 bytes under a 1024-bit key split into two 128-byte blocks whose
                // plaintexts are concatenated in order.
                int length = provider.KeySize / 8;
                if (buffer.Length <= length)
                {
                    buffer = provider.Decrypt(buffer, false);
                }
                else
                {
                    using (MemoryStream stream = new MemoryStream(buffer))
                    {
                        using (MemoryStream stream2 = new MemoryStream())
                        {
                            byte[] buffer2 = new byte[length];
                            for (int i = stream.Read(buffer2, 0, length); i > 0; i = stream.Read(buffer2, 0, length))
                            {
                                byte[] dst = new byte[i];
                                Array.Copy(buffer2, 0, dst, 0, i);
                                byte[] buffer4 = provider.Decrypt(dst, false);
                                stream2.Write(buffer4, 0, buffer4.Length);
                            }
                            buffer = stream2.ToArray();
                        }
                    }
                }
                // With a limit of 4, anything after the third ~&~ stays in the last part, so the
                // date must come last; RemoveEmptyEntries drops empty fields, which leaves fewer
                // than four parts and yields null.
                string[] strArray = Encoding.GetEncoding("gb2312").GetString(buffer).Split(new string[] { "~&~" }, 4, StringSplitOptions.RemoveEmptyEntries);
                if (strArray.Length != 4)
                {
                    return null;
                }
                return new RSAData { ProductCode = strArray[0], MachineCode = strArray[1], ModuleCode = strArray[2], ExpireDate = DateTime.Parse(strArray[3]) };
            }
            catch (Exception exception)
            {
                Log.OutputException(exception);
                Log.OutputInfo("text:" + text);
                return null;
            }
        }

        /// <summary>
        /// Joins each record's four fields with ~&amp;~ and the records with ~!~; there is no catch
        /// here, so a null list throws to the caller.
        /// </summary>
        public static string EncrytV1(List<RSAData> listRSAData)
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            string str = "";
            foreach (RSAData data in listRSAData)
            {
                str = str + data.ProductCode + "~&~" + data.MachineCode + "~&~" + data.ModuleCode + "~&~" + data.ExpireDate.ToString("yyyy-MM-dd");
                str = str + "~!~";
            }
            if (str.Length > 0)
            {
                // Drops the trailing ~!~, three characters long: for two records 'A~!~B~!~'
                // becomes 'A~!~B'. An empty list leaves an empty string.
                str = str.Substring(0, str.Length - 3);
            }
            byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(str);
            provider.FromXmlString(ReadPublicKey());
            // Same chunking as Encryt: PKCS#1 v1.5 limits each block to KeySize/8 − 11 plaintext
            // bytes.
            int length = (provider.KeySize / 8) - 11;
            if (bytes.Length <= length)
            {
                return Convert.ToBase64String(provider.Encrypt(bytes, false));
            }
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (MemoryStream stream2 = new MemoryStream())
                {
                    byte[] buffer = new byte[length];
                    for (int i = stream.Read(buffer, 0, length); i > 0; i = stream.Read(buffer, 0, length))
                    {
                        byte[] dst = new byte[i];
                        Array.Copy(buffer, 0, dst, 0, i);
                        byte[] buffer3 = provider.Encrypt(dst, false);
                        stream2.Write(buffer3, 0, buffer3.Length);
                    }
                    return Convert.ToBase64String(stream2.ToArray(), Base64FormattingOptions.None);
                }
            }
        }

        /// <summary>
        /// Same as EncrytV1 but each record has five fields with SerialNumber third, the layout
        /// DecryptV2 expects; this text does not read back correctly through DecryptV1 or Decrypt.
        /// </summary>
        public static string EncrytV2(List<RSAData> listRSAData)
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            string str = "";
            foreach (RSAData data in listRSAData)
            {
                str = str + data.ProductCode + "~&~" + data.MachineCode + "~&~" + data.SerialNumber + "~&~" + data.ModuleCode + "~&~" + data.ExpireDate.ToString("yyyy-MM-dd");
                str = str + "~!~";
            }
            if (str.Length > 0)
            {
                str = str.Substring(0, str.Length - 3);
            }
            byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(str);
            provider.FromXmlString(ReadPublicKey());
            int length = (provider.KeySize / 8) - 11;
            if (bytes.Length <= length)
            {
                return Convert.ToBase64String(provider.Encrypt(bytes, false));
            }
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                using (MemoryStream stream2 = new MemoryStream())
                {
                    byte[] buffer = new byte[length];
                    for (int i = stream.Read(buffer, 0, length); i > 0; i = stream.Read(buffer, 0, length))
                    {
                        byte[] dst = new byte[i];
                        Array.Copy(buffer, 0, dst, 0, i);
                        byte[] buffer3 = provider.Encrypt(dst, false);
                        stream2.Write(buffer3, 0, buffer3.Length);
                    }
                    return Convert.ToBase64String(stream2.ToArray(), Base64FormattingOptions.None);
                }
            }
        }

        /// <summary>
        /// Unlike Decrypt, returns an empty list instead of null on empty input or failure. The
        /// list is created outside the try, so if a later record throws, say in DateTime.Parse, the
        /// records added before it are still returned.
        /// </summary>
        public static List<RSAData> DecryptV1(string text)
        {
            List<RSAData> list = new List<RSAData>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            try
            {
                RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
                byte[] buffer = Convert.FromBase64String(text);
                provider.FromXmlString(ReadPrivateKey());
                // Ciphertext blocks are KeySize/8 bytes; the chunk arithmetic matches Decrypt.
                int length = provider.KeySize / 8;
                if (buffer.Length <= length)
                {
                    buffer = provider.Decrypt(buffer, false);
                }
                else
                {
                    using (MemoryStream stream = new MemoryStream(buffer))
                    {
                        using (MemoryStream stream2 = new MemoryStream())
                        {
                            byte[] buffer2 = new byte[length];
                            for (int i = stream.Read(buffer2, 0, length); i > 0; i = stream.Read(buffer2, 0, length))
                            {
                                byte[] dst = new byte[i];
                                Array.Copy(buffer2, 0, dst, 0, i);
                                byte[] buffer4 = provider.Decrypt(dst, false);
                                stream2.Write(buffer4, 0, buffer4.Length);
                            }
                            buffer = stream2.ToArray();
                        }
                    }
                }
                // Splits records on ~!~, then fields on ~&~; a record that does not give exactly
                // four parts is skipped without an error.
                foreach (string str in Encoding.GetEncoding("gb2312").GetString(buffer).Split(new string[] { "~!~" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] strArray2 = str.Split(new string[] { "~&~" }, 4, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray2.Length == 4)
                    {
                        RSAData item = new RSAData {
                            ProductCode = strArray2[0],
                            MachineCode = strArray2[1],
                            ModuleCode = strArray2[2],
                            ExpireDate = DateTime.Parse(strArray2[3])
                        };
                        list.Add(item);
                    }
                }
                return list;
            }
            catch (Exception exception)
            {
                Log.OutputException(exception);
                Log.OutputInfo("text:" + text);
                return list;
            }
        }

        /// <summary>
        /// Reads the five-field layout of EncrytV2, with the same empty-list and partial-list
        /// behaviour as DecryptV1.
        /// </summary>
        public static List<RSAData> DecryptV2(string text)
        {
            List<RSAData> list = new List<RSAData>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            try
            {
                RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
                byte[] buffer = Convert.FromBase64String(text);
                provider.FromXmlString(ReadPrivateKey());
                int length = provider.KeySize / 8;
                if (buffer.Length <= length)
                {
                    buffer = provider.Decrypt(buffer, false);
                }
                else
                {
                    using (MemoryStream stream = new MemoryStream(buffer))
                    {
                        using (MemoryStream stream2 = new MemoryStream())
                        {
                            byte[] buffer2 = new byte[length];
                            for (int i = stream.Read(buffer2, 0, length); i > 0; i = stream.Read(buffer2, 0, length))
                            {
                                byte[] dst = new byte[i];
                                Array.Copy(buffer2, 0, dst, 0, i);
                                byte[] buffer4 = provider.Decrypt(dst, false);
                                stream2.Write(buffer4, 0, buffer4.Length);
                            }
                            buffer = stream2.ToArray();
                        }
                    }
                }
                foreach (string str in Encoding.GetEncoding("gb2312").GetString(buffer).Split(new string[] { "~!~" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Four-field records from EncrytV1 give only four parts here and are skipped,
                    // so such codes yield an empty list.
                    string[] strArray2 = str.Split(new string[] { "~&~" }, 5, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray2.Length == 5)
                    {
                        RSAData item = new RSAData {
                            ProductCode = strArray2[0],
                            MachineCode = strArray2[1],
                            SerialNumber = strArray2[2],
                            ModuleCode = strArray2[3],
                            ExpireDate = DateTime.Parse(strArray2[4])
                        };
                        list.Add(item);
                    }
                }
                return list;
            }
            catch (Exception exception)
            {
                Log.OutputException(exception);
                Log.OutputInfo("text:" + text);
                return list;
            }
        }

        /// <summary>
        /// Accepts a single-record code when the machine code matches exactly, the stored product
        /// code starts with productCode, the comma-separated module list contains moduleCode or
        /// All, and the expiry is not before Global.RealTime. StartsWith means an empty productCode
        /// matches every product.
        /// </summary>
        public static bool IsRegister(string productCode, string machineCode, string moduleCode, string regCode)
        {
            RSAData data = Decrypt(regCode);
            if (data == null)
            {
                return false;
            }
            if (data.MachineCode != machineCode)
            {
                return false;
            }
            if (!data.ProductCode.StartsWith(productCode))
            {
                return false;
            }
            // ModuleCode 'A,B' with moduleCode 'B' splits into A and B and sets the flag; with 'C'
            // no part matches and the code is rejected.
            char[] separator = new char[] { ',' };
            string[] strArray = data.ModuleCode.Split(separator);
            bool flag = false;
            foreach (string str in strArray)
            {
                if ((str == "All") || (str == moduleCode))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                return false;
            }
            // Inclusive comparison: a code expiring exactly at Global.RealTime still passes,
            // whereas the list-based checks use a strict greater-than.
            return (data.ExpireDate >= Global.RealTime);
        }

        /// <summary>
        /// Accepts if any decoded record matches the machine, has a product code starting with
        /// productCode, has ModuleCode equal to moduleCode or All as a whole string, and expires
        /// strictly after Global.RealTime.
        /// </summary>
        public static bool IsRegisterV1(string productCode, string machineCode, string moduleCode, string regCode)
        {
            List<RSAData> list = DecryptV1(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if ((data.MachineCode != machineCode) || !data.ProductCode.StartsWith(productCode))
                {
                    continue;
                }
                if (((data.ModuleCode == "All") || (data.ModuleCode == moduleCode)) && (data.ExpireDate > Global.RealTime))
                {
                    return true;
                }
            }
            // A single record whose ModuleCode is a comma list such as 'A,B' fails the
            // whole-string test above, so regCode is decoded again through Decrypt and checked by
            // the list-aware IsRegister.
            if ((list.Count == 1) && list[0].ModuleCode.Contains(","))
            {
                return IsRegister(productCode, machineCode, moduleCode, regCode);
            }
            return false;
        }

        /// <summary>
        /// Ignores modules: any record matching machine, product prefix and an expiry after
        /// Global.RealTime is enough.
        /// </summary>
        public static bool IsRegisterV1(string productCode, string machineCode, string regCode)
        {
            List<RSAData> list = DecryptV1(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && data.ProductCode.StartsWith(productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    return true;
                }
            }
            if ((list.Count == 1) && list[0].ModuleCode.Contains(","))
            {
                return IsRegister(productCode, machineCode, regCode);
            }
            return false;
        }

        /// <summary>
        /// Same rules as the three-argument IsRegisterV1, but reads the five-field layout through
        /// DecryptV2.
        /// </summary>
        public static bool IsRegisterV2(string productCode, string machineCode, string regCode)
        {
            List<RSAData> list = DecryptV2(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && data.ProductCode.StartsWith(productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    return true;
                }
            }
            if ((list.Count == 1) && list[0].ModuleCode.Contains(","))
            {
                return IsRegister(productCode, machineCode, regCode);
            }
            return false;
        }

        /// <summary>
        /// Like the three-argument IsRegisterV2, but the product code must equal productCode
        /// exactly, so a stored 'ABC-PRO' no longer matches 'ABC'.
        /// </summary>
        public static bool IsRegisterV2_1(string productCode, string machineCode, string regCode)
        {
            List<RSAData> list = DecryptV2(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && (data.ProductCode == productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    return true;
                }
            }
            if ((list.Count == 1) && list[0].ModuleCode.Contains(","))
            {
                return IsRegister_1(productCode, machineCode, regCode);
            }
            return false;
        }

        /// <summary>
        /// Requires machine, product prefix and an expiry after Global.RealTime; then a null or
        /// empty moduleCode, a record ModuleCode of All, or an exact ModuleCode match accepts the
        /// code.
        /// </summary>
        public static bool IsRegisterV2(string productCode, string machineCode, string moduleCode, string regCode)
        {
            List<RSAData> list = DecryptV2(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && data.ProductCode.StartsWith(productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    if (string.IsNullOrEmpty(moduleCode) || (data.ModuleCode == "All"))
                    {
                        return true;
                    }
                    if (moduleCode == data.ModuleCode)
                    {
                        return true;
                    }
                }
            }
            if ((list.Count == 1) && list[0].ModuleCode.Contains(","))
            {
                return IsRegister(productCode, machineCode, moduleCode, regCode);
            }
            return false;
        }

        /// <summary>
        /// Checks machine and product prefix on a single-record code, performs no module check, and
        /// compares the expiry with DateTime.Now, inclusively, rather than with Global.RealTime.
        /// </summary>
        public static bool IsRegister(string productCode, string machineCode, string regCode)
        {
            RSAData data = Decrypt(regCode);
            if (data == null)
            {
                return false;
            }
            if (data.MachineCode != machineCode)
            {
                return false;
            }
            if (!data.ProductCode.StartsWith(productCode))
            {
                return false;
            }
            char[] separator = new char[] { ',' };
            string[] strArray = data.ModuleCode.Split(separator);
            return (data.ExpireDate >= DateTime.Now);
        }

        /// <summary>
        /// Same as the three-argument IsRegister but requires the product code to equal productCode
        /// exactly.
        /// </summary>
        public static bool IsRegister_1(string productCode, string machineCode, string regCode)
        {
            RSAData data = Decrypt(regCode);
            if (data == null)
            {
                return false;
            }
            if (data.MachineCode != machineCode)
            {
                return false;
            }
            if (data.ProductCode != productCode)
            {
                return false;
            }
            char[] separator = new char[] { ',' };
            string[] strArray = data.ModuleCode.Split(separator);
            return (data.ExpireDate >= DateTime.Now);
        }

        /// <summary>
        /// Same module rules as the four-argument IsRegisterV2, but with exact product equality and
        /// no comma-list fallback, so a record ModuleCode of 'A,B' matches moduleCode 'A,B' only as
        /// a whole string.
        /// </summary>
        public static bool IsRegisterV3(string productCode, string machineCode, string moduleCode, string regCode)
        {
            List<RSAData> list = DecryptV2(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && (data.ProductCode == productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    if (string.IsNullOrEmpty(moduleCode) || (data.ModuleCode == "All"))
                    {
                        return true;
                    }
                    if (moduleCode == data.ModuleCode)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches machine, exact product and an expiry after Global.RealTime, then accepts when
        /// serialNumber is null or empty or equals the record's SerialNumber; module codes are not
        /// examined.
        /// </summary>
        public static bool IsRegisterV3SerialNumber(string productCode, string machineCode, string serialNumber, string regCode)
        {
            List<RSAData> list = DecryptV2(regCode);
            if (list.Count == 0)
            {
                return false;
            }
            foreach (RSAData data in list)
            {
                if (((data.MachineCode == machineCode) && (data.ProductCode == productCode)) && (data.ExpireDate > Global.RealTime))
                {
                    if (string.IsNullOrEmpty(serialNumber))
                    {
                        return true;
                    }
                    if (serialNumber == data.SerialNumber)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
