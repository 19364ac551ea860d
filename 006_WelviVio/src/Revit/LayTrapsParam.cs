/*
 * Bundles a connector, a point and a family symbol with a type code.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class LayTrapsParam
	{
		public Connector Conn
		{
			get;
			set;
		}

		public XYZ SPipeXYZ
		{
			get;
			set;
		}

		public FamilySymbol Fs
		{
			get;
			set;
		}

		public int TrapsType
		{
			get;
			set;
		}

		/// <summary>
		/// TrapsType starts at 1; the other properties stay null.
		/// </summary>
		public LayTrapsParam()
		{
			TrapsType = 1;
		}
	}
}
