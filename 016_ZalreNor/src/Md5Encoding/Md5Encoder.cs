/*
 * Hashes the UTF-8 bytes of the input with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters, two per byte.
 */
using System.Security.Cryptography;
using System.Text;
using ZalreNor.StringUtility;

namespace Md5Encoding
{
	internal class Md5Encoder : IEnCoder
	{
		public string EnCode(string strOri)
		{
			string str = string.Empty;
			byte[] array = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strOri));
			for (int i = 0; i < array.Length; i++)
			{
				str += array[i].ToString("X2");
			}
			return str;
		}
	}
}
