// Stands in for the Java class com.unity.adcommon.unity.AESUtils: the report body's encryption
// (AES-CBC, PKCS7, base64), with the stand-in's own key and IV.
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.unity.adcommon.unity
{
    public class AESUtils
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("STANDIN_AES_KEY_");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("STANDIN_AES_IV__");

        public static string encrypt(string s)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(s), IV, PaddingMode.PKCS7));
            }
        }
    }
}
