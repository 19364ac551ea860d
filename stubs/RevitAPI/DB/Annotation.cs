// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB annotation and sketch elements): text notes, leaders,
// dimensions, tags, detail and model curves, groups and filled regions, kept in the Document's memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	[Flags]
	public enum TextAlignFlags
	{
		TEF_ALIGN_TOP = 0,
		TEF_ALIGN_LEFT = 0,
		TEF_ALIGN_BOTTOM = 2,
		TEF_ALIGN_VCENTER = 4,
		TEF_ALIGN_RIGHT = 8,
		TEF_ALIGN_HCENTER = 16,
		TEF_ALIGN_CENTER = 16,
		TEF_ALIGN_MIDDLE = 4
	}

	public enum HorizontalTextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	public enum VerticalTextAlignment
	{
		/// <summary>
		/// Only Top is defined in this stub; Revit's vertical text alignment also has Middle and
		/// Bottom.
		/// </summary>
		Top = 0
	}

	public enum TextNoteLeaderTypes
	{
		TNLT_STRAIGHT_L = 0,
		TNLT_ARC_L = 2
	}

	public enum TextNoteLeaderStyles
	{
	}

	public partial class Leader
	{
		internal Leader(XYZ end, XYZ elbow) { End = end; Elbow = elbow; }
		public XYZ End { get; set; }
		public XYZ Elbow { get; set; }
		/// <summary>
		/// Never set in this stub, so it reads null, unlike Revit, which gives the point where the
		/// leader meets the text.
		/// </summary>
		public XYZ Anchor { get; internal set; }
	}

	public partial class LeaderArray : IEnumerable
	{
		private readonly List<Leader> items = new List<Leader>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Leader this[int index] => items[index];
		public Leader get_Item(int index) => items[index];
		public void Append(Leader leader) => items.Add(leader);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class TextNoteOptions
	{
		public TextNoteOptions() { }
		public TextNoteOptions(ElementId typeId) { TypeId = typeId; }
		public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
		public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;
		public VerticalTextAlignment VerticalAlignment { get; set; } = VerticalTextAlignment.Top;
		public double Rotation { get; set; }
	}

	public abstract partial class TextElement : Element
	{
		protected TextElement() { Location = new LocationPoint(XYZ.Zero); }

		public string Text { get; set; } = string.Empty;

		/// <summary>The text's insertion point: the point of its location, so moving the element moves it.</summary>
		public XYZ Coord
		{
			get => ((LocationPoint)Location).Point;
			set => ((LocationPoint)Location).Point = value;
		}

		public double Width { get; set; }
		public double Height => Math.Max(1, Text.Split('\n').Length) * 3.5 / 304.8;
		public XYZ BaseDirection { get; set; } = XYZ.BasisX;
		public XYZ UpDirection { get; set; } = XYZ.BasisY;
		public HorizontalTextAlignment HorizontalAlignment { get; set; }
		public VerticalTextAlignment VerticalAlignment { get; set; }

		/// <summary>Allowed text box widths in feet (paper space), the same for every text type here.</summary>
		public static double GetMinimumAllowedWidth(Document document, ElementId typeId) => 1.0 / 304.8;
		public static double GetMaximumAllowedWidth(Document document, ElementId typeId) => 3000.0 / 304.8;
	}

	public partial class TextNote : TextElement
	{
		private readonly LeaderArray leaders = new LeaderArray();

		public TextNoteType TextNoteType
		{
			get => document?.GetElement(typeId) as TextNoteType;
			set => ChangeTypeId(value.Id);
		}

		public LeaderArray GetLeaders() => leaders;

		/// <summary>The box holds the note's extent: its width along its base direction (placed by its alignment) and its
		/// lines' height down from its point, both on paper, so times its view's scale.</summary>
		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			double scale = (document?.GetElement(OwnerViewId) as View)?.Scale ?? 1;
			XYZ along = BaseDirection * (Width * scale), down = UpDirection * (-Height * scale), start = Coord - along * ((int)HorizontalAlignment / 2.0);
			return new[] { start, start + along, start + down, start + along + down };
		}

		public Leader AddLeader(TextNoteLeaderTypes leaderType)
		{
			XYZ direction = leaderType == TextNoteLeaderTypes.TNLT_STRAIGHT_L || leaderType == TextNoteLeaderTypes.TNLT_ARC_L ? BaseDirection.Negate() : BaseDirection;
			Leader leader = new Leader(Coord.Add(direction.Multiply(1.0)), Coord.Add(direction.Multiply(0.5)));
			leaders.Append(leader);
			return leader;
		}

		public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
		{
			return Create(document, viewId, position, 0.0, text, new TextNoteOptions(typeId));
		}

		public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
		{
			return Create(document, viewId, position, 0.0, text, options);
		}

		public static TextNote Create(Document document, ElementId viewId, XYZ position, double width, string text, TextNoteOptions options)
		{
			// In Revit a null text is rejected, and so is a width outside the allowed range; this
			// stub turns null into empty text and takes any width.
			TextNote note = new TextNote
			{
				Text = text ?? string.Empty,
				Coord = position,
				Width = width,
				HorizontalAlignment = options.HorizontalAlignment,
				VerticalAlignment = options.VerticalAlignment,
				OwnerViewId = viewId,
				Category = Category.Of(BuiltInCategory.OST_TextNotes)
			};
			if (Math.Abs(options.Rotation) > 1e-12)
			{
				Transform rotation = Transform.CreateRotation(XYZ.BasisZ, options.Rotation);
				note.BaseDirection = rotation.OfVector(XYZ.BasisX);
				note.UpDirection = rotation.OfVector(XYZ.BasisY);
			}
			// Revit rejects a type id that is not a text note type, while this stub falls back to
			// the document's first text note type, or keeps the invalid id when there is none.
			note.typeId = options.TypeId != ElementId.InvalidElementId ? options.TypeId : (document.AllElements().OfType<TextNoteType>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId);
			document.AddElement(note);
			return note;
		}
	}

	public partial class TextNoteType : TextElementType
	{
	}

	public partial class Dimension : Element
	{
		internal ReferenceArray references = new ReferenceArray();
		internal Line line;
		private readonly DimensionSegmentArray segments = new DimensionSegmentArray();

		public View View => document?.GetElement(OwnerViewId) as View;
		public Curve Curve => line;
		public DimensionSegmentArray Segments => segments;
		public DimensionType DimensionType
		{
			get => document?.GetElement(typeId) as DimensionType;
			set => ChangeTypeId(value.Id);
		}
		/// <summary>
		/// Rounds the value from feet to whole millimetres whatever the settings, whereas Revit
		/// formats it with the units of the dimension's type or document.
		/// </summary>
		public string ValueString => Value.HasValue ? Math.Round(Value.Value * 304.8).ToString() : string.Empty;
		public double? Value { get; internal set; }
		public XYZ Origin { get; private set; }
		public XYZ TextPosition { get; set; }
		public XYZ LeaderEndPosition { get; set; }

		/// <summary>
		/// Measures the referenced points (a curve's middle) along the dimension line: two references give one value, more give a segment
		/// between each neighbouring pair. Origins (and text positions) are the middles of what is measured.
		/// </summary>
		internal void Measure()
		{
			List<double> positions = new List<double>();
			foreach (Reference reference in references)
			{
				Element element = document?.GetElement(reference.ElementId);
				XYZ point = reference.GlobalPoint ?? (element?.Location as LocationPoint)?.Point ?? (element?.Location as LocationCurve)?.Curve?.GetEndPoint(0) ?? (reference.GeometryObject as Curve)?.Evaluate(0.5, true);
				if (point != null) positions.Add(point.Subtract(line.Origin).DotProduct(line.Direction));
			}
			positions.Sort();
			Func<double, XYZ> along = t => line.Origin.Add(line.Direction.Multiply(t));
			if (positions.Count >= 2) Origin = along((positions.First() + positions.Last()) / 2.0);
			if (positions.Count == 2) Value = positions[1] - positions[0];
			else
			{
				for (int i = 1; i < positions.Count; i++)
				{
					XYZ middle = along((positions[i] + positions[i - 1]) / 2.0);
					segments.Append(new DimensionSegment(positions[i] - positions[i - 1]) { Origin = middle, TextPosition = middle, LeaderEndPosition = middle });
				}
			}
			TextPosition = Origin;
			LeaderEndPosition = Origin;
		}
	}

	public partial class DimensionSegment
	{
		internal DimensionSegment(double value) { Value = value; }
		public double? Value { get; }
		public string ValueString => Value.HasValue ? Math.Round(Value.Value * 304.8).ToString() : string.Empty;
		public XYZ Origin { get; internal set; }
		public XYZ TextPosition { get; set; }
		public XYZ LeaderEndPosition { get; set; }
		public bool IsTextPositionAdjustable() => true;
	}

	public partial class DimensionSegmentArray : IEnumerable
	{
		private readonly List<DimensionSegment> items = new List<DimensionSegment>();
		public int Size => items.Count;
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public DimensionSegment this[int index] => items[index];
		public DimensionSegment get_Item(int index) => items[index];
		internal void Append(DimensionSegment segment) => items.Add(segment);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class DimensionType : ElementType
	{
	}

	public enum TagMode
	{
		/// <summary>
		/// Only add-by-category is defined in this stub; Revit also tags by multi-category and by
		/// material.
		/// </summary>
		TM_ADDBY_CATEGORY
	}

	public enum TagOrientation
	{
		Horizontal,
		Vertical
	}

	public partial class IndependentTag : Element
	{
		public ElementId TaggedLocalElementId { get; internal set; } = ElementId.InvalidElementId;
		public bool HasLeader { get; set; }
		public XYZ TagHeadPosition { get; set; }
		public TagOrientation TagOrientation { get; set; }

		/// <summary>
		/// This stub ignores tagMode and gives the tag no type or category; Revit chooses the
		/// loaded tag type for the tagged element's category.
		/// </summary>
		public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
		{
			IndependentTag tag = new IndependentTag
			{
				TaggedLocalElementId = referenceToTag.ElementId,
				HasLeader = addLeader,
				TagHeadPosition = pnt,
				TagOrientation = tagOrientation,
				OwnerViewId = ownerDBViewId,
				Location = new LocationPoint(pnt)
			};
			Element tagged = document.GetElement(referenceToTag.ElementId);
			document.AddElement(tag);
			return tag;
		}
	}

	public abstract partial class CurveElement : Element
	{
		public Curve GeometryCurve
		{
			get => (Location as LocationCurve)?.Curve;
			set => Location = new LocationCurve(value);
		}

		private SketchPlane sketchPlane;

		/// <summary>The plane the curve is drawn on. A model curve always has one in Revit: one read from a model file
		/// without it gets the plane through it (flat where the curve is, else upright), made when first asked for.</summary>
		public SketchPlane SketchPlane
		{
			get
			{
				if (sketchPlane == null && this is ModelCurve && document != null && GeometryCurve != null)
				{
					Curve curve = GeometryCurve;
					XYZ direction = curve.GetEndPoint(1).Subtract(curve.GetEndPoint(0));
					XYZ normal = curve is Arc arc ? arc.Normal : (Math.Abs(direction.Z) < XYZ.Tolerance ? XYZ.BasisZ : direction.CrossProduct(XYZ.BasisZ));
					if (normal.IsZeroLength()) normal = XYZ.BasisX;
					sketchPlane = SketchPlane.Create(document, Plane.CreateByNormalAndOrigin(normal.Normalize(), curve.GetEndPoint(0)));
				}
				return sketchPlane;
			}
			set => sketchPlane = value;
		}

		/// <summary>The line styles a curve can take: the document's graphics styles.</summary>
		public ICollection<ElementId> GetLineStyleIds()
		{
			return document?.AllElements().OfType<GraphicsStyle>().Select(g => g.Id).ToList() ?? new List<ElementId>();
		}
	}

	public partial class DetailCurve : CurveElement { }
	public partial class DetailLine : DetailCurve { }
	public partial class DetailArc : DetailCurve { }
	public partial class DetailNurbSpline : DetailCurve { }
	public partial class ModelCurve : CurveElement { }
	public partial class ModelLine : ModelCurve { }
	public partial class ModelArc : ModelCurve { }
	public partial class ModelNurbSpline : ModelCurve { }

	public partial class Group : Element
	{
		internal readonly List<ElementId> memberIds = new List<ElementId>();
		public IList<ElementId> GetMemberIds() => memberIds.ToList();
		/// <summary>A group's box is its members' (it has no location of its own).</summary>
		protected override IEnumerable<XYZ> ExtraBoundingPoints() => memberIds.Select(id => document?.GetElement(id)?.get_BoundingBox(null)).Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max });
	}

	public partial class FilledRegion : Element
	{
		internal List<CurveLoop> boundaries = new List<CurveLoop>();
		public IList<CurveLoop> GetBoundaries() => boundaries.ToList();

		public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
		{
			FilledRegion region = new FilledRegion { OwnerViewId = viewId, Category = Category.Of(BuiltInCategory.OST_FilledRegion) };
			region.typeId = typeId;
			// The loops are taken as given in this stub, whereas Revit throws when the boundaries
			// are not closed loops.
			region.boundaries.AddRange(boundaries);
			document.AddElement(region);
			return region;
		}
	}

	public partial class FilledRegionType : ElementType
	{
		public ElementId FillPatternId { get; set; } = ElementId.InvalidElementId;
		public Color Color { get; set; } = new Color(0, 0, 0);
		public bool IsMasking { get; set; }
		public ElementId ForegroundPatternId { get; set; } = ElementId.InvalidElementId;
		public Color ForegroundPatternColor { get; set; } = new Color(0, 0, 0);
	}
}
