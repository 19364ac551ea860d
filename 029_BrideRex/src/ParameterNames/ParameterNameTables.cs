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
	/// <summary>
	/// Static tables of parameter names, filled once from the string resource lookup before first
	/// use.
	/// </summary>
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ParameterNameTables()
		{
			SingleParameterName = new string[1] { StringLookup.GetString(110) };
			WallParameterNames = new string[22]
			{
				StringLookup.GetString(1292), StringLookup.GetString(1304), StringLookup.GetString(1320), StringLookup.GetString(1336),
				StringLookup.GetString(1350), StringLookup.GetString(1366), StringLookup.GetString(1382), StringLookup.GetString(1396),
				StringLookup.GetString(1414), StringLookup.GetString(1432), StringLookup.GetString(1452), StringLookup.GetString(1470),
				StringLookup.GetString(1486), StringLookup.GetString(1498), StringLookup.GetString(1510), StringLookup.GetString(1524),
				StringLookup.GetString(1546), StringLookup.GetString(1570), StringLookup.GetString(1582), StringLookup.GetString(1592),
				StringLookup.GetString(1606), StringLookup.GetString(1616)
			};
			ExtraParameterNames = new string[4]
			{
				StringLookup.GetString(158), StringLookup.GetString(1634), StringLookup.GetString(1658), StringLookup.GetString(1678)
			};
			ViewParameterNames = new string[12]
			{
				StringLookup.GetString(1692), StringLookup.GetString(1712), StringLookup.GetString(1728), StringLookup.GetString(1738),
				StringLookup.GetString(1752), StringLookup.GetString(1766), StringLookup.GetString(1782), StringLookup.GetString(1804),
				StringLookup.GetString(1828), StringLookup.GetString(1850), StringLookup.GetString(1874), StringLookup.GetString(1892)
			};
		}
	}
}
