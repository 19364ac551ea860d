/*
 * Hands out coder objects through a lazily created shared factory instance. GetCoder and
 * GetEncoder compare the request with the constants: "HY" gives a ReversedBase64Coder, and "MD5"
 * gives an Md5Encoder through GetEncoder only. Any other value, including null, is passed to the
 * AesStringCoder constructor. The factory keeps no state besides the shared instance, and each
 * call returns a new coder.
 */
using System;
using System.Security.Cryptography;

namespace ZalreNor.StringUtility
{
    /// <summary>
    /// 字符串转换工具
    /// </summary>
    public sealed class StrCoderFactory
    {
        /// <summary>
        /// 唯一工具工厂
        /// </summary>
        private static StrCoderFactory strCoder;

        /// <summary>
        /// MD5字符串
        /// </summary>
        public const string m_strMD5 = "MD5";

        /// <summary>
        /// 汉信码字符串
        /// </summary>
        public const string m_strHY = "HY";

        /// <summary>
        /// 私有构造器
        /// </summary>
        private StrCoderFactory()
        {

        }

        /// <summary>
        /// 获取全局单例
        /// </summary>
        /// <param name="ifReSet">是否重新生成全局单例</param>
        /// <returns>全局单例</returns>
        public static StrCoderFactory GetCoderFactory(bool ifReSet = false)
        {
            // Passing ifReSet true replaces the stored instance, while references obtained earlier
            // still point to the old one.
            if (strCoder == null || ifReSet)
            {
                strCoder = new StrCoderFactory();
            }
            return strCoder;
        }

        /// <summary>
        /// 生成字符解码器
        /// </summary>
        /// <param name="inputRequest">要求使用的解码器</param>
        /// <returns>生成的解码器</returns>
        public IStrCoder GetCoder(string inputRequest = null)
        {
            // string.Equals is ordinal and case-sensitive, so "hy" goes to the AES branch.
            if (inputRequest != null && inputRequest.Equals(m_strHY))
            {
                return new ReversedBase64Encoding.ReversedBase64Coder() { };
            }
            else
            {
                return new AesEncryption.AesStringCoder(inputRequest);
            }
        }

        /// <summary>
        /// 生成字符解码器
        /// </summary>
        /// <param name="inputRequest">要求使用的解码器</param>
        /// <returns>生成的解码器</returns>
        public IEnCoder GetEncoder(string inputRequest = null)
        {
            if (inputRequest != null && inputRequest.Equals(m_strMD5))
            {
                // Only GetEncoder offers MD5, because Md5Encoder is returned as an IEnCoder;
                // GetCoder sends "MD5" to the AES constructor.
                return new Md5Encoding.Md5Encoder() { };
            }
            else if (inputRequest != null && inputRequest.Equals(m_strHY))
            {
                return new ReversedBase64Encoding.ReversedBase64Coder() { };
            }
            else
            {
                return new AesEncryption.AesStringCoder(inputRequest);
            }
        }
    }
}
