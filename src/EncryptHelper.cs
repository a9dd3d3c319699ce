using System.Security.Cryptography;
using System.Text;

namespace EncryptHelper
{
    /// <summary>
    /// Request signing (MD5) and decoding of SECURITY answers (AES-CBC, PKCS7, base64), the scheme
    /// AESEncryption uses, with the caller's key and IV.
    /// </summary>
    public class EncryptHelper
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 bytes.
        /// </summary>
        public static string MD5Encrypt(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return System.Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// Null for empty text, as AESEncryption.AESDecipher; throws on text that is not base64 or
        /// does not decrypt with this key and IV.
        /// </summary>
        public static string DeCode(string text, string key, string iv)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                byte[] content = System.Convert.FromBase64String(text);
                byte[] result = aes.DecryptCbc(content, Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(result);
            }
        }
    }
}
