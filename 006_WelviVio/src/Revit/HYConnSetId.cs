/*
 * Stores system and pipe type element ids in pairs for supply, return and sanitary; all start null
 * until callers set them.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class HYConnSetId
	{
		public ElementId SupplySysId
		{
			get;
			set;
		}

		public ElementId SupplyPipeTypeId
		{
			get;
			set;
		}

		public ElementId ReturnSysId
		{
			get;
			set;
		}

		public ElementId ReturnPipeTypeId
		{
			get;
			set;
		}

		public ElementId SanitarySysId
		{
			get;
			set;
		}

		public ElementId SanitaryPipeTypeId
		{
			get;
			set;
		}
	}
}
