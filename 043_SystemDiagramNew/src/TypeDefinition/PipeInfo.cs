/*
 * Wraps one Revit pipe or duct as a drawable segment, with its end points, size and elevations,
 * and draws it into a view as detail lines. FromCurve, FromPipe and FromDuct build instances, and
 * the Transform methods move the end points and the split points into diagram space as two
 * separate steps. AddSplitePoint collects XY break points, GetSplitLines sorts them with the end
 * points using XYComparer, and CreateSplitDetailLines draws gapped pieces between them. Static
 * fields hold line-style settings and command data shared by every instance. The linking tests and
 * the Cur* accessors compare points against a node position to find which end a traversal stands
 * at.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using SystemDiagramNew.Utils;
namespace SystemDiagramNew.TypeDefinition{
	public class PipeInfo
	{
		public bool IsPipe { get; set; }
		public Element Component { get; set; } 
		public XYZ StartPoint { get; set; }
		public XYZ EndPoint { get; set; }
		public int Diameter { get; set; }
		/// <summary>
		/// Width is an alias of Diameter, so for a duct the width that FromDuct stores in Diameter
		/// is read back by either name.
		/// </summary>
		public int Width { get { return Diameter; } set { Diameter = value; } }
		public int Height { get; set; } 
		public double StartElevation { get; set; }
		public double EndElevation { get; set; }
		public bool DrawingPipeLabel { get; set; }
		public LevelLabelPosition LevelLabelPosition { get; set; }

		/// <summary>
		/// Break points along the segment; they are moved only by TransformSplitPoints or
		/// TransformSplitPointsToShaftSide, never by Transform.
		/// </summary>
		private readonly List<XYZ> _views_splits;

		/// <summary>
		/// Shared by all instances; when useLineType is true, each created detail line is given a
		/// style through LineTypeOperate.
		/// </summary>
		static Boolean useLineType = false;
		static ElementId lineTypeElementId;
		static int lineChangingDistance = 0;
		static Autodesk.Revit.DB.Color lineColor;

		static Document doc;
		static ExternalCommandData command_data;

		internal static bool LineStyleEnabled { get { return useLineType; } set { useLineType = value; } }
		internal static ElementId LineStyleId { get { return lineTypeElementId; } set { lineTypeElementId = value; } }
		internal static int LineWidth { get { return lineChangingDistance; } set { lineChangingDistance = value; } }
		internal static Autodesk.Revit.DB.Color LineColor { get { return lineColor; } set { lineColor = value; } }
		internal static Document ActiveDocument { get { return doc; } set { doc = value; } }
		internal static ExternalCommandData CommandData { get { return command_data; } set { command_data = value; } }

		/// <summary>
		/// Reads command_data rather than doc, so CommandData must be set before drawing with the
		/// line style enabled; otherwise this throws, and the drawing methods catch that and return
		/// null.
		/// </summary>
		static Document GetDocment()
		{
			var commandData = command_data;
			return commandData.Application.ActiveUIDocument.Document;
		}

		internal Element   GetComponent()           => Component;
		internal Pipe      GetPipe()                => GetComponent() as Pipe;
		internal Boolean   IsPipeOrDuct()           => GetComponent() is Pipe || GetComponent() is Duct;

		public PipeInfo	()
		{
			_views_splits = new List<XYZ>();
		}

		/// <summary>
		/// Only X is compared, with a tolerance of 0.0001; Y and Z are not checked.
		/// </summary>
		public bool IsStandpipe()
		{
			if (Geometry.IsEqual(StartPoint.X, EndPoint.X, 0.0001))
			{
				return true;
			}
			return false;
		}

		public bool IsEqual(PipeInfo rhs)
		{
			if (Component == null || rhs.Component == null)
			{
				return false;
			}
			return Component.Id == rhs.Component.Id;
		}

		/// <summary>
		/// Linked means some end of this segment lies within 10 mm of some end of rhs; the
		/// tolerance is converted to feet, Revit's internal length unit.
		/// </summary>
		public bool IsLinked(PipeInfo rhs)
		{
			var tol = Assist.AssistFunc.mmToFeet(10);
			if (Geometry.IsEqual(StartPoint,rhs.StartPoint,tol) || Geometry.IsEqual(StartPoint, rhs.EndPoint,tol)
				|| Geometry.IsEqual(EndPoint, rhs.StartPoint,tol) || Geometry.IsEqual(EndPoint, rhs.EndPoint,tol)
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// findStart reports which end of this segment matched; start is tested first, so when both
		/// ends match it is true, and it is left unchanged when nothing matches.
		/// </summary>
		public bool IsLinked(PipeInfo rhs, ref bool findStart)
		{
			var tol = Assist.AssistFunc.mmToFeet(10);
			if (Geometry.IsEqual(StartPoint, rhs.StartPoint,tol) || Geometry.IsEqual(StartPoint, rhs.EndPoint,tol))
			{
				findStart = true;
				return true;
			}
			else if (Geometry.IsEqual(EndPoint, rhs.StartPoint, tol) || Geometry.IsEqual(EndPoint, rhs.EndPoint, tol))
			{
				findStart = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The end points are compared with Z set to 0 while pt is compared as given, so pt is
		/// expected to be flat already; points on an end point and duplicates are dropped.
		/// </summary>
		public void AddSplitePoint(XYZ pt)
		{
			var ptNoZ = pt;

            if (new XYZ(StartPoint.X, StartPoint.Y, 0).IsAlmostEqualTo(ptNoZ))
            {
                return;
            }

            if (new XYZ(EndPoint.X, EndPoint.Y, 0).IsAlmostEqualTo(ptNoZ))
            {
                return;
            }

            var index = _views_splits.FindIndex(p => p.IsAlmostEqualTo(ptNoZ));
            if (index == -1)
			{
				_views_splits.Add(ptNoZ);
            }
		}

		/// <summary>
		/// Example: start (0,0), end (10,0) and split (4,0) give (0,0), (4,0), (10,0); the order
		/// follows Y then X, not the start-to-end direction.
		/// </summary>
		public List<XYZ> GetSplitLines()
		{
			var ptList = new List<XYZ>();
			foreach (var pt in _views_splits)
			{
				ptList.Add(new XYZ(pt.X, pt.Y, 0));
			}
			ptList.Add(new XYZ(StartPoint.X, StartPoint.Y, 0));
			ptList.Add(new XYZ(EndPoint.X, EndPoint.Y, 0));

			ptList.Sort(new XYComparer());

			return ptList;
		}

		/// <summary>
		/// FRONT when the node is nearer the start, BACK when nearer the end, REVMER when both
		/// distances compare equal under Geometry's tolerance.
		/// </summary>
		NodeSide xyzTol(XYZ xyz)
		{
			var startDis = StartPoint.DistanceTo(xyz);
			var endDis = EndPoint.DistanceTo(xyz);
			if (Geometry.LessThan(startDis, endDis))
			{
				return NodeSide.FRONT;
			}
			else if (Geometry.GreaterThan(startDis, endDis))
			{
				return NodeSide.BACK;
			}
			else
			{
				return NodeSide.REVMER;
			}
		}

		/// <summary>
		/// The angle is that of the flattened direction leading away from the near end; on REVMER
		/// it returns false and leaves curAngle unchanged.
		/// </summary>
		public bool GetAngle(XYZ ptCurNodePos, ref double curAngle)
		{
			var nearSide = xyzTol(ptCurNodePos);
			if (nearSide == NodeSide.FRONT)
			{
				curAngle = Geometry.getAngle(new XYZ(StartPoint.X, StartPoint.Y, 0),
					new XYZ(EndPoint.X, EndPoint.Y, 0));
				return true;
			}
			else if (nearSide == NodeSide.BACK)
			{
				curAngle = Geometry.getAngle(new XYZ(EndPoint.X, EndPoint.Y, 0),
					new XYZ(StartPoint.X, StartPoint.Y, 0));
				return true;
			}
			return false;
		}

		/// <summary>
		/// The Cur* methods treat the end near the node as the start and the far end as the end;
		/// they return null or do nothing when the node is equidistant.
		/// </summary>
		public XYZ CurStartPoint(XYZ ptCurNodePos)
		{
			var nearSide = xyzTol(ptCurNodePos);
			if (nearSide == NodeSide.FRONT) return StartPoint;
			else if (nearSide == NodeSide.BACK) return EndPoint;
			return null;
		}

		public void SetCurStartPoint(XYZ ptCurNodePos, XYZ newStart)
		{
			var nearSide = xyzTol(ptCurNodePos);
			if (nearSide == NodeSide.FRONT) StartPoint = newStart;
			else if (nearSide == NodeSide.BACK) EndPoint = newStart;
		}

		public XYZ CurEndPoint(XYZ ptCurNodePos)
		{
			var nearSide = xyzTol(ptCurNodePos);
			if (nearSide == NodeSide.FRONT) return EndPoint;
			else if (nearSide == NodeSide.BACK) return StartPoint;
			return null;
		}

		public void SetCurEndPoint(XYZ ptCurNodePos, XYZ newEnd)
		{
			var nearSide = xyzTol(ptCurNodePos);
			if (nearSide == NodeSide.FRONT) EndPoint = newEnd;
			else if (nearSide == NodeSide.BACK) StartPoint = newEnd;
		}

		/// <summary>
		/// StartElevation and EndElevation keep the values taken before the transform.
		/// </summary>
		public void Transform(Transform transform)
		{
			StartPoint = Geometry.TransformPoint(StartPoint, transform);
			EndPoint = Geometry.TransformPoint(EndPoint, transform);
		}

		public void TransformSplitPoints(Transform transform)
		{
			for (int i = 0; i < _views_splits.Count; i++)
			{
				_views_splits[i] = Geometry.TransformPoint(_views_splits[i], transform);
			}
		}

		public void TransformSplitPointsToShaftSide(double angle)
		{
			for (int i = 0; i < _views_splits.Count; i++)
			{
				_views_splits[i] = Geometry.TransformPointToShaftSide(_views_splits[i], angle);
			}
		}

		/// <summary>
		/// A pipe is tried first, then a duct; any other MEPCurve, or one whose points cannot be
		/// read, gives null.
		/// </summary>
		public static PipeInfo FromCurve(MEPCurve curve)
		{
			return FromPipe(curve as Pipe) ?? FromDuct(curve as Duct);
		}

		public static PipeInfo FromPipe(Pipe pipe)
		{
			if (pipe == null)
			{
				return null;
			}

			if (!RevitUtils.GetPoints(pipe, out XYZ ptStart, out XYZ ptEnd))
			{
				return null;
			}

			return new PipeInfo
			{
				IsPipe = true,
				Component = pipe,
				StartPoint = ptStart,
				EndPoint = ptEnd,
				Diameter = RevitUtils.GetDiameter(pipe),
				StartElevation = ptStart.Z,
				EndElevation = ptEnd.Z,
			};
		}

		public static PipeInfo FromDuct(Duct pipe)
		{
			if (pipe == null)
			{
				return null;
			}

			if (!RevitUtils.GetPoints(pipe, out XYZ ptStart, out XYZ ptEnd))
			{
				return null;
			}

			var size = RevitUtils.GetSize(pipe);

			return new PipeInfo
			{
				IsPipe = false,
				Component = pipe,
				StartPoint = ptStart,
				EndPoint = ptEnd,
				Diameter = size.Width,
				Height = size.Height,
				StartElevation = ptStart.Z,
				EndElevation = ptEnd.Z,
			};
		}

		/// <summary>
		/// Returns null when the flattened segment has no length, as for a vertical riser, or when
		/// any step throws; the stored link ties the line to the view and the source element.
		/// </summary>
		internal DetailLine CreateDetailLine(Autodesk.Revit.DB.View view)
		{
			try
			{

			var pt1 = Geometry.GetXY(StartPoint);
			var pt2 = Geometry.GetXY(EndPoint);
			if (Geometry.IsEqual(pt1, pt2))
			{
				return null;
			}

			DetailCurve detailCurve = RevitUtils.NewDetailLine(view, Geometry.GetXY(StartPoint), Geometry.GetXY(EndPoint));
			DetailLine line = detailCurve as DetailLine;
            if (useLineType)
            {
				LineTypeOperate.SetLineStyleId(GetDocment(), ref detailCurve);
			}
			ExtensibleStorageManager.WriteElementLinks(detailCurve, true, view.Id, Component.Id);

			return line;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Each piece runs between neighbouring sorted points, with its interior ends trimmed by 50
		/// mm so each split point gets a 100 mm gap; points at 0, 1000 and 3000 mm along X give
		/// pieces 0–950 and 1050–3000.
		/// </summary>
		internal List<DetailLine> CreateSplitDetailLines(Autodesk.Revit.DB.View view)
		{
            try
            {
			List<DetailLine> ret = new List<DetailLine>();
			List<XYZ> splites = GetSplitLines();

			XYZ originPoint = Geometry.GetXY(splites[0]);
			// The direction runs from the first sorted point to the last; a trimmed piece that
			// collapses or reverses, such as an interior gap under 100 mm, is skipped.
			var unitDirection = (Geometry.GetXY(splites[splites.Count - 1]) - originPoint).Normalize();
			var offsetUnit = unitDirection * RevitUtils.MMtoFeet(50);
			for (int i = 0; i < splites.Count - 1; ++i)
			{
				var ptStart = Geometry.GetXY(splites[i]);
				var ptEnd = Geometry.GetXY(splites[i + 1]);
				if (i != 0) ptStart += offsetUnit;
				if (i != (splites.Count - 2)) ptEnd -= offsetUnit;
				if (!ptStart.IsAlmostEqualTo(ptEnd) && (ptEnd - ptStart).Normalize().IsAlmostEqualTo(unitDirection))
				{
					DetailCurve detailCurve = RevitUtils.NewDetailLine(view, Geometry.GetXY(ptStart), Geometry.GetXY(ptEnd));
					// The line is added to the list before styling and storage; if either throws,
					// the whole method returns null instead of the lines built so far.
					ret.Add(detailCurve as DetailLine);
                    if (useLineType)
                    {
						LineTypeOperate.SetLineStyleId(GetDocment(), ref detailCurve);
					}
					ExtensibleStorageManager.WriteElementLinks(detailCurve, true, view.Id, Component.Id);
				}
			}

			return ret;
			}
			catch
			{
				return null;
			}

		}
	}

	/// <summary>
	/// Sorts by Y, then by X, using Geometry's tolerant comparisons; a Y greater than the other's,
	/// or an equal Y with a larger X, falls through to 1.
	/// </summary>
	public class XYComparer : IComparer<XYZ>
	{
		public int Compare(XYZ lhv, XYZ rhv)
		{
			if (Geometry.IsEqual(lhv.Y, rhv.Y))
			{
				if (Geometry.IsEqual(lhv.X, rhv.X))
				{
					return 0;
				}
				else if (Geometry.LessThan(lhv.X, rhv.X))
				{
					return -1;
				}
			}
			else if (Geometry.LessThan(lhv.Y, rhv.Y))
			{
				return -1;
			}
			return 1;
		}
	}
}
