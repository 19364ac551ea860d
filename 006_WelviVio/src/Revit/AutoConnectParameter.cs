/*
 * Holds, in settable auto-properties, the data gathered for connecting one element: its document,
 * id, location, connector, points and a vector toward a duct, a point on a face, extend and turn
 * points, and integer indices and flags. With no constructor, references start null and numbers
 * start at zero.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class AutoConnectParameter
	{
		public Document Doc
		{
			get;
			set;
		}

		public ElementId ElementId
		{
			get;
			set;
		}

		public LocationPoint LocationPoint
		{
			get;
			set;
		}

		public XYZ PipePoint
		{
			get;
			set;
		}

		public Connector Connector
		{
			get;
			set;
		}

		public int IndexOfDuct
		{
			get;
			set;
		}

		public XYZ PointOnDuct
		{
			get;
			set;
		}

		public XYZ VectorToDuct
		{
			get;
			set;
		}

		public int IndexOfElement
		{
			get;
			set;
		}

		public XYZ PointOnFace
		{
			get;
			set;
		}

		public int PositionFlag
		{
			get;
			set;
		}

		public double DistanceOfEnd
		{
			get;
			set;
		}

		public XYZ ExtendPoint
		{
			get;
			set;
		}

		public XYZ ExtendPointOnDuct
		{
			get;
			set;
		}

		public int ReDirection
		{
			get;
			set;
		}

		public XYZ TurnPoint
		{
			get;
			set;
		}
	}
}
