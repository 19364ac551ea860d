/*
 * Holds fixed tables of parameter names, each looked up from ResourceStrings.StringLookup by a
 * numeric id. The static constructor fills all four arrays once, before any static field is first
 * read, and the instance constructor does nothing. Callers read the tables by position, so the
 * order of ids in each initializer decides which name sits at which index.
 */
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using View = Autodesk.Revit.DB.View;
using WelviVio.LIB;
using System.Runtime.CompilerServices;
using BrideRex;
using ResourceStrings;
namespace ParameterNames
{
	internal class ParameterNameTables
	{
		public static string[] SingleParameterName;

		public static string[] WallParameterNames;

		public static string[] ExtraParameterNames;

		public static string[] ViewParameterNames;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ParameterNameTables()
		{
		}

		/// <summary>
		/// Runs once per application domain; if StringLookup.GetString throws here, the type fails
		/// to initialize and every later access to these fields throws TypeInitializationException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static ParameterNameTables()
		{
			SingleParameterName = new string[1] { ResourceStrings.StringLookup.GetString(110) };
			// Twenty-two entries; the size in the brackets must match the number of initializer
			// items or the code will not compile.
			WallParameterNames = new string[22]
			{
				ResourceStrings.StringLookup.GetString(1292), ResourceStrings.StringLookup.GetString(1304), ResourceStrings.StringLookup.GetString(1320), ResourceStrings.StringLookup.GetString(1336),
				ResourceStrings.StringLookup.GetString(1350), ResourceStrings.StringLookup.GetString(1366), ResourceStrings.StringLookup.GetString(1382), ResourceStrings.StringLookup.GetString(1396),
				ResourceStrings.StringLookup.GetString(1414), ResourceStrings.StringLookup.GetString(1432), ResourceStrings.StringLookup.GetString(1452), ResourceStrings.StringLookup.GetString(1470),
				ResourceStrings.StringLookup.GetString(1486), ResourceStrings.StringLookup.GetString(1498), ResourceStrings.StringLookup.GetString(1510), ResourceStrings.StringLookup.GetString(1524),
				ResourceStrings.StringLookup.GetString(1546), ResourceStrings.StringLookup.GetString(1570), ResourceStrings.StringLookup.GetString(1582), ResourceStrings.StringLookup.GetString(1592),
				ResourceStrings.StringLookup.GetString(1606), ResourceStrings.StringLookup.GetString(1616)
			};
			ExtraParameterNames = new string[4]
			{
				ResourceStrings.StringLookup.GetString(158), ResourceStrings.StringLookup.GetString(1634), ResourceStrings.StringLookup.GetString(1658), ResourceStrings.StringLookup.GetString(1678)
			};
			// Twelve entries filled in the listed order, so index 0 holds the string for id 1692
			// and index 11 the string for id 1892.
			ViewParameterNames = new string[12]
			{
				ResourceStrings.StringLookup.GetString(1692), ResourceStrings.StringLookup.GetString(1712), ResourceStrings.StringLookup.GetString(1728), ResourceStrings.StringLookup.GetString(1738),
				ResourceStrings.StringLookup.GetString(1752), ResourceStrings.StringLookup.GetString(1766), ResourceStrings.StringLookup.GetString(1782), ResourceStrings.StringLookup.GetString(1804),
				ResourceStrings.StringLookup.GetString(1828), ResourceStrings.StringLookup.GetString(1850), ResourceStrings.StringLookup.GetString(1874), ResourceStrings.StringLookup.GetString(1892)
			};
		}
	}
}
