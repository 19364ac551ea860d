/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, and passes ciphertext
 * around as Base64 text. Each EnCode or DeCode call builds a fresh provider. InitAes fills it with
 * a 32-byte key and a 16-byte IV, both made from the stored strings by GetKeyBytes, so both
 * directions use the same key material for a given instance. Only the key string can be replaced,
 * through the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using ZalreNor.StringUtility;


namespace AesEncryption
{
	/// <summary>
	/// AES算法加密,解密
	/// </summary>
	class AesStringCoder : IStrCoder, IEnCoder
    {
        #region 类成员
        /// <summary>
        /// 公钥
        /// </summary>
        private string keyString = MessageTable.MessageLookup.YmmZ9lwmf4(564);
        /// <summary>
        /// 向量
        /// </summary>
        private string ivString = MessageTable.MessageLookup.YmmZ9lwmf4(572);
        /// <summary>
        /// 公钥字节长度
        /// </summary>
        private int keyByteLength = 32;
        /// <summary>
        /// 填充字符
        /// </summary>
        private char padChar = 'a';
        #endregion

        #region 构造
        /// <summary>
        /// AES算法加密,解密
        /// </summary>
        /// <param name="key"></param>
        internal AesStringCoder(string key = null)
        {
            // A null, empty or whitespace-only key leaves the default key text in place, so an
            // instance built without an argument still works.
            if (!String.IsNullOrWhiteSpace(key))
            {
                this.keyString = key;
            }
        }
        #endregion

        #region 成员方法

        /// <summary>
        /// 得到公钥和向量
        /// </summary>
        /// <param name="changeStr">原公钥或者向量</param>
        /// <param name="outByteLong">输出的字节数组长度</param>
        /// <returns></returns>
        private byte[] GetKeyBytes(string changeStr, int outByteLong)
		{
			if (string.IsNullOrWhiteSpace(changeStr))
			{
				throw new ArgumentException();
			}

			// Brings the text to at least outByteLong characters. Short text is padded with
			// padChar up to keyByteLength (32), and longer text is cut to outByteLong characters.
			// Example: key "abc" becomes "abc" followed by 29 pad characters.
			if (changeStr.Length < outByteLong)
			{
				changeStr = changeStr.PadRight(this.keyByteLength, this.padChar);
			}
			else
			{
				changeStr = changeStr.Substring(0, outByteLong);
			}

			byte[] data = Encoding.UTF8.GetBytes(changeStr);

			// Padding to 32 overshoots the 16-byte IV request, and non-ASCII characters take
			// several UTF-8 bytes, so the bytes are trimmed. At this point there are always at
			// least outByteLong bytes, so the result has exactly that length. Example: a
			// 5-character IV text becomes 32 bytes, then 16.
			if (data.Length > outByteLong)
			{
				List<byte> lst = new List<byte>();
				for (int i = 0; i < outByteLong; i++)
				{
					lst.Add(data[i]);
				}
				data = lst.ToArray();
			}

			return data;
		}

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="decryptString"></param>
        /// <returns></returns>
        public string DeCode(string decryptString)
		{
			using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
			{
				this.InitAes(aes);
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					try
					{
						// Null or non-Base64 input, a wrong key or bad padding throws here or in
						// TransformFinalBlock and lands in the catch. An empty result can
						// therefore mean either a failure or an encrypted empty string.
						byte[] tmpByte = Convert.FromBase64String(decryptString);
						byte[] cBytes = decryptor.TransformFinalBlock(tmpByte, 0, tmpByte.Length);
						aes.Clear();
						return Encoding.UTF8.GetString(cBytes);
					}
					catch (Exception ex)
					{
						return string.Empty;
					}
				}
			}
		}

        /// <summary>
        /// 初始化AES
        /// </summary>
        /// <param name="aes"></param>
        private void InitAes(AesCryptoServiceProvider aes)
		{
			aes.Key = this.GetKeyBytes(this.keyString, this.keyByteLength);
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			// The IV is half the key length, 0.5 × 32 = 16 bytes, which is the AES block size.
			// Because the IV is fixed, equal plaintexts give equal Base64 output.
			aes.IV = this.GetKeyBytes(this.ivString, (int)(0.5 * this.keyByteLength));
		}

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string EnCode(string content)
		{
			using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
			{
				this.InitAes(aes);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					// A null content makes Encoding.GetBytes throw; unlike DeCode, this method
					// does not catch it.
					byte[] tmpByte = Encoding.UTF8.GetBytes(content);
					byte[] cBytes = encryptor.TransformFinalBlock(tmpByte, 0, tmpByte.Length);
					aes.Clear();
					return Convert.ToBase64String(cBytes);
				}
			}
		}
		#endregion
	}
}
