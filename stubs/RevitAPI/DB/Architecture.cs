// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Architecture and spatial elements): rooms, room tags
// and boundary segments; a room's boundary is the closed loop the model file gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB
{
	public abstract partial class SpatialElement : Element
	{
		internal List<List<BoundarySegment>> boundary = new List<List<BoundarySegment>>();

		public string Number
		{
			get => get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString() ?? string.Empty;
			set => get_Parameter(BuiltInParameter.ROOM_NUMBER).SetValue(value);
		}

		public double Area
		{
			get
			{
				// Shoelace formula over the outer loop's end points.
				List<BoundarySegment> loop = boundary.FirstOrDefault();
				// Only the outer loop counts here, with each curve taken as the chord between its
				// ends; Revit's room area allows for holes and arcs.
				if (loop == null) return 0.0;
				double sum = 0.0;
				foreach (BoundarySegment segment in loop)
				{
					XYZ a = segment.GetCurve().GetEndPoint(0), b = segment.GetCurve().GetEndPoint(1);
					sum += a.X * b.Y - b.X * a.Y;
				}
				return Math.Abs(sum) / 2.0;
			}
		}

		public Level Level => document?.GetElement(LevelId) as Level;
		public Level UpperLimit { get => document?.GetElement(upperLimitId) as Level ?? Level; set => upperLimitId = value?.Id ?? ElementId.InvalidElementId; }
		private ElementId upperLimitId = ElementId.InvalidElementId;
		public double LimitOffset { get; set; } = 3000.0 / 304.8;
		public double BaseOffset { get; set; }

		public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
		{
			// The options are ignored in this stub, so finish and center locations give the same
			// loops, unlike Revit.
			return boundary.Select(loop => (IList<BoundarySegment>)loop.ToList()).ToList();
		}

		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			return boundary.SelectMany(loop => loop.SelectMany(s => new[] { s.GetCurve().GetEndPoint(0), s.GetCurve().GetEndPoint(1) }));
		}

		/// <summary>Inside the outer boundary loop (in plan) and between the level and the upper limit plus limit offset.</summary>
		public bool IsPointInRoom(XYZ point)
		{
			List<BoundarySegment> loop = boundary.FirstOrDefault();
			if (loop == null) return false;
			if (Level != null && (point.Z < Level.Elevation - 1e-6 || point.Z > UpperLimit.Elevation + LimitOffset + 1e-6)) return false;
			bool inside = false;
			foreach (BoundarySegment segment in loop)
			{
				XYZ a = segment.GetCurve().GetEndPoint(0), b = segment.GetCurve().GetEndPoint(1);
				if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X) inside = !inside;
			}
			return inside;
		}
	}

	public partial class SpatialElementBoundaryOptions
	{
		public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;
	}

	public enum SpatialElementBoundaryLocation
	{
		Finish = 0,
		Center = 1
	}

	public enum SpatialElementType
	{
		Room = 0,
		Space = 1
	}

	public partial class BoundarySegment
	{
		private readonly Curve curve;
		internal BoundarySegment(Curve curve, ElementId elementId)
		{
			this.curve = curve;
			ElementId = elementId ?? ElementId.InvalidElementId;
		}

		public Curve GetCurve() => curve;
		public ElementId ElementId { get; }
		public ElementId LinkElementId => ElementId.InvalidElementId;
	}
}

namespace Autodesk.Revit.DB.Architecture
{
	public partial class Room : SpatialElement
	{
	}

	public partial class RoomTag : SpatialElementTag
	{
		public Room Room { get; internal set; }
		public bool HasLeader { get; set; }
		public XYZ TagHeadPosition { get; set; }
	}
}
