/*
 * Converts strings to and from an uppercase hex form of their Triple DES ciphertext, using one key
 * and IV embedded in both methods. Encrypt encrypts the UTF-16 bytes of the text and writes each
 * output byte as two hex digits. Decrypt reverses each step, so it only accepts strings produced
 * with the same key and IV.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace WelviVio.Public.Encrypt
{
    /// <summary>
    /// 字符串加密/解密
    /// </summary>
    public static class HYStringEncryptUtility
    {
        #region 加密
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string str)
        {
            //解密
            TripleDESCryptoServiceProvider objTripleDES = new TripleDESCryptoServiceProvider();
            int i;
            // Each two hex digits become one byte, so a 16-character input gives 8 bytes, which is
            // one Triple DES block.
            byte[] myData = new byte[str.Length / 2];
            for (i = 0; i < str.Length / 2; i++)
                myData[i] = (byte)Convert.ToInt32(str.Substring(i * 2, 2), 16);
            objTripleDES.Key = Convert.FromBase64String("<TRIPLEDES_KEY_BASE64>");
            objTripleDES.IV = Convert.FromBase64String("<TRIPLEDES_IV_BASE64>");
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, objTripleDES.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(myData, 0, myData.Length);
            // Completes the last block and removes its padding; without this call the final
            // block's text would be missing from ms.
            cs.FlushFinalBlock();
            return Encoding.Unicode.GetString(ms.ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string str)
        {
            string strKey = "<TRIPLEDES_KEY_BASE64>";//Base64编码密钥
            string strIV = "<TRIPLEDES_IV_BASE64>";//Base64编码偏移量
            //加密
            TripleDESCryptoServiceProvider objTripleDES = new TripleDESCryptoServiceProvider();
            // UTF-16 gives 2 bytes per character, so "A" becomes 2 bytes, padded to one 8-byte
            // block and returned as 16 hex digits.
            byte[] myData = Encoding.Unicode.GetBytes(str);
            objTripleDES.Key = Convert.FromBase64String(strKey);
            objTripleDES.IV = Convert.FromBase64String(strIV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, objTripleDES.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(myData, 0, myData.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }
        #endregion
    }
}
