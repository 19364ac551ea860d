/*
 * Holds, in settable auto-properties, the connection data for one element: its id, connector and
 * connection point, extend and turn points, matching points on a pipe and a face, horizontal and
 * vertical vectors, and integer index and direction flags. References start null and numbers start
 * at zero.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class FanCoilParameter
	{
		public Autodesk.Revit.DB.ElementId ElementId
		{
			get;
			set;
		}

		public XYZ ConnPoint
		{
			get;
			set;
		}

		public Connector Connector
		{
			get;
			set;
		}

		public XYZ ExtendPoint
		{
			get;
			set;
		}

		public XYZ TurnPoint
		{
			get;
			set;
		}

		public int IndexOfPipe
		{
			get;
			set;
		}

		public int ReDirection
		{
			get;
			set;
		}

		public int PositionFlag
		{
			get;
			set;
		}

		public int IndexOfElement
		{
			get;
			set;
		}

		public double DistanceOfEnd
		{
			get;
			set;
		}

		public XYZ PointOnPipe
		{
			get;
			set;
		}

		public XYZ PointOnFace
		{
			get;
			set;
		}

		public XYZ TurnPointOnPipe
		{
			get;
			set;
		}

		public XYZ TurnPointOnFace
		{
			get;
			set;
		}

		public XYZ HorizontalVector
		{
			get;
			set;
		}

		public XYZ VerticalVector
		{
			get;
			set;
		}
	}
}
