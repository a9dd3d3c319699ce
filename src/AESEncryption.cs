/*
 * Encrypts text to Base64 and back with AES in CBC mode with PKCS7 padding, using the key and IV
 * in the two static fields. Only text that AESEncrypt made with the same fields decrypts
 * correctly. Both methods return null for null or empty input.
 */
using UnityEngine;

public class AESEncryption:MonoBehaviour
{
    //需要加密的秘钥对齐,转成字节数据
    private static string aesKey = "AES_KEY_16_CHARS";
    //偏移量
    private static string aeslv = "AES_IV_16_CHARS!";

    /// <summary>
    /// AES加密
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public static string AESEncrypt(string content)
    {
       
            string KEY_64 = aesKey;
            string IV_64 = aeslv;
          
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }

            byte[] byteContent = System.Text.Encoding.UTF8.GetBytes(content);
            System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
            // The key's UTF-8 bytes must number 16, 24 or 32, and the IV's must number 16 (the AES
            // block size), or these setters throw.
            rDel.Key = System.Text.Encoding.UTF8.GetBytes(KEY_64);
            rDel.IV = System.Text.Encoding.UTF8.GetBytes(IV_64);
            rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor();
            // PKCS7 always adds 1 to 16 bytes to reach a multiple of 16. A 5-byte input gives 16
            // bytes of ciphertext, which is 24 Base64 characters; a 16-byte input gives 32 bytes.
            byte[] resultArray = cTransform.TransformFinalBlock(byteContent, 0, byteContent.Length);

            return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);

    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public static string AESDecipher(string content)
    {
            string KEY_64 = aesKey;
            string IV_64 = aeslv;
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }

            // Input that is not valid Base64 throws FormatException here. A wrong key or altered
            // data can throw CryptographicException at TransformFinalBlock.
            byte[] byteContent = System.Convert.FromBase64String(content);

            System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
            rDel.Key = System.Text.Encoding.UTF8.GetBytes(KEY_64);
            rDel.IV = System.Text.Encoding.UTF8.GetBytes(IV_64);
            rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(byteContent, 0, byteContent.Length);

            return System.Text.Encoding.UTF8.GetString(resultArray);

    }
}
