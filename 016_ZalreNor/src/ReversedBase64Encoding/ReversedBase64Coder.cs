/*
 * Encodes text as Base64 of its UTF-8 bytes, reverses the characters, encodes the result as Base64
 * again and puts a looked-up prefix in front. DeCode undoes these steps in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalreNor.StringUtility;
namespace ReversedBase64Encoding
{
    class ReversedBase64Coder : IStrCoder, IEnCoder
    {
        //解码器
        public string DeCode(string text)
        {
            // Exactly two leading characters are dropped, so decoding matches EnCode only when the
            // looked-up prefix is two characters long. Text that is not valid Base64 after this
            // step throws FormatException.
            text = text.Remove(0, 2);
            text = FromBase64(text);
            text = new string(text.Reverse().ToArray());
            text = FromBase64(text);
            return text;
        }

        //编码器
        public string EnCode(string text)
        {
            // Example: "A" gives "QQ==", reversed to "==QQ", then encoded again as "PT1RUQ=="
            // before the prefix is added.
            text = ToBase64(text);
            text = new string(text.Reverse().ToArray());
            text = ToBase64(text);
            text = MessageTable.MessageLookup.YmmZ9lwmf4(564) + text;
            return text;
        }

        //Base64编码
        private static string ToBase64(string text)
        {
            text = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
            return text;
        }

        //Base64解码
        private static string FromBase64(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            text = System.Text.Encoding.UTF8.GetString(bytes);
            return text;
        }
    }
}
