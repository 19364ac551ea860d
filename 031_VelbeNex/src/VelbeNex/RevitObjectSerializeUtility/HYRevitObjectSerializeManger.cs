/*
 * Subclass of BasePersistentManger that adds one check, accepting or rejecting a file by regex
 * tests on its name and product name.
 */
using ZalreNor.ObjectPersistentSuit;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace VelbeNex.RevitObjectSerializeUtility
{
	public class HYRevitObjectSerializeManger : BasePersistentManger
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsAcceptedFile(FileInfo f)
		{
			// A null file is accepted, and a name that does not match the first pattern passes
			// without the product-name test.
			if (f == null)
			{
				return true;
			}
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(f.FullName);
			return !Regex.IsMatch(f.Name, StringTable.StringLookup.GetString(3172), RegexOptions.IgnoreCase) || (Regex.IsMatch(versionInfo.ProductName, StringTable.StringLookup.GetString(3190), RegexOptions.IgnoreCase) && (!f.Name.Equals(StringTable.StringLookup.GetString(3210)) || f.Name.Equals(StringTable.StringLookup.GetString(3238))));
		}
	}
}
