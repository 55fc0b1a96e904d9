using System;
using System.Collections.Generic;
using System.Text;
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Xunit;

namespace CommonLib.Tests
{
    /// <summary>
    /// AES, Base64, MD5 and Unicode on given values; the licence checks refuse a made-up code.
    /// </summary>
    public class CryptoTests
    {
        [Fact]
        public void EncodersGiveTheKnownValues()
        {
            // AES-128-ECB keyed by the middle of MD5(key), as hex; checked against openssl
            Assert.Equal("541B02EC82F4D796", MD5.Encrypt16("obremex"));
            Assert.Equal("9706CE80880203EE5DF955B59325A6B8", AES.Encode("相册下载", "obremex"));
            Assert.Equal("相册下载", AES.Decode("9706CE80880203EE5DF955B59325A6B8", "obremex"));

            Assert.Equal("5145e5be167687d3478142ba74ea60f3", MD5.Encrypt("相册", "utf-8"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.Encrypt("abc"));
            Assert.Equal("55u45YaMIGFiYw==", Base64.Encrypt(Encoding.UTF8.GetBytes("相册 abc")));
            Assert.Equal("abc", Base64.Decrypt(Base64.Encrypt("abc")));
            Assert.Equal("\\u76f8\\u518c\\u0061", Unicode.Encrypt("相册a"));
        }

        [Fact]
        public void AesTakesTheGivenCharset()
        {
            // the GB2312 bytes of the text, checked against openssl
            Assert.Equal("99DAB15ADE678BFAA57BDF46741C9692", AES.Encode("相册下载", "obremex", "gb2312"));
            Assert.Equal("相册下载", AES.Decode("99DAB15ADE678BFAA57BDF46741C9692", "obremex", "gb2312"));
        }

        [Fact]
        public void LicenceChecksRefuseAMadeUpCode()
        {
            string madeUp = Convert.ToBase64String(Encoding.UTF8.GetBytes("PPD~&~" + Global.MachineCode + "~&~All~&~2099-12-31"));
            Assert.Null(RSA.Decrypt(madeUp));
            Assert.Empty(RSA.DecryptV2(madeUp));
            Assert.False(RSA.IsRegister("PPD", Global.MachineCode, "All", madeUp));
            Assert.False(RSA.IsRegisterV1("PPD", Global.MachineCode, madeUp));
            Assert.False(RSA.IsRegisterV2("PPD", Global.MachineCode, madeUp));
            Assert.False(RSA.IsRegisterV3("PPD", Global.MachineCode, "All", madeUp));
            // no key: a code can't be made either
            Assert.ThrowsAny<Exception>(() => RSA.Encryt("PPD", Global.MachineCode, "All", DateTime.Now.AddYears(1)));

            Global.license.setValue("LicenseCode", madeUp, false);
            Assert.Equal(DateTime.MinValue, Global.GetExpireDate());
            Assert.Empty(Global.GetLicensedSerial());
            Global.ClearLicenseCode();
        }

        [Fact]
        public void DecodersGiveEmptyOnBrokenInput()
        {
            Assert.Equal("", Base64.Decrypt("not base64!"));
            Assert.Equal("", AES.Decode("ZZ", "obremex"));
            Assert.Equal("", AES.Decode("9706CE80880203EE5DF955B59325A6B8", "another key"));
        }
    }
}
