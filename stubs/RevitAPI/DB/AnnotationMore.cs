// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB annotation and graphics, continued): line styles of curve
// elements, tag texts and leaders, text types, fill patterns, categories' graphics styles, and the sizes of the
// collections callers count. Kept in memory with the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public abstract partial class CurveElement
	{
		private ElementId lineStyleId = ElementId.InvalidElementId;

		/// <summary>The curve's line style (a graphics style of the document); a new curve has the document's "Lines" style.</summary>
		public Element LineStyle
		{
			get
			{
				Element style = document?.GetElement(lineStyleId);
				if (style != null || document == null) return style;
				GraphicsStyle lines = document.AllElements().OfType<GraphicsStyle>().FirstOrDefault(g => g.Name == "Lines" && g.GraphicsStyleCategory?.Id == Category.Of(BuiltInCategory.OST_Lines).Id);
				if (lines == null)
				{
					lines = new GraphicsStyle { Name = "Lines", GraphicsStyleCategory = Category.Of(BuiltInCategory.OST_Lines), GraphicsStyleType = GraphicsStyleType.Projection };
					document.AddElement(lines);
				}
				lineStyleId = lines.Id;
				return lines;
			}
			set => lineStyleId = value?.Id ?? ElementId.InvalidElementId;
		}
	}

	public partial class FilledRegion
	{
		internal ElementId lineStyleId = ElementId.InvalidElementId;

		public void SetLineStyleId(ElementId lineStyleId) => this.lineStyleId = lineStyleId;
	}

	public partial class Category
	{
		internal readonly Dictionary<GraphicsStyleType, GraphicsStyle> graphicsStyles = new Dictionary<GraphicsStyleType, GraphicsStyle>();

		/// <summary>The category's style of that kind (sub-categories made in a document have a projection and a cut style; others none).</summary>
		public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType) => graphicsStyles.TryGetValue(graphicsStyleType, out GraphicsStyle style) ? style : null;

		/// <summary>Project parameters bind to top-level categories, not to sub-categories.</summary>
		public bool AllowsBoundParameters => Parent == null;
	}

	public partial class IndependentTag
	{
		public XYZ LeaderEnd { get; set; }
		public XYZ LeaderElbow { get; set; }
		public LeaderEndCondition LeaderEndCondition { get; set; } = LeaderEndCondition.Attached;

		public Element GetTaggedLocalElement() => document?.GetElement(TaggedLocalElementId);

		/// <summary>What the tag shows is its family's label (Revit's to work out): the stand-in shows the tagged element's mark, else its name.</summary>
		public string TagText
		{
			get
			{
				Element tagged = GetTaggedLocalElement();
				if (tagged == null) return string.Empty;
				string mark = tagged.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString();
				return string.IsNullOrEmpty(mark) ? tagged.Name : mark;
			}
		}
	}

	public abstract partial class TextElement
	{
		public TextElementType Symbol => document?.GetElement(typeId) as TextElementType;
	}

	public partial class TextNote
	{
		public int LeaderCount => leaders.Size;

		public void RemoveLeaders() => leaders.Clear();
	}

	public partial class Dimension
	{
		public ReferenceArray References => references;
	}

	public partial class DimensionType
	{
		public DimensionStyleType StyleType { get; internal set; } = DimensionStyleType.Linear;
	}

	public partial class Group
	{
		public GroupType GroupType => document?.GetElement(typeId) as GroupType;
	}

	public partial class HostObjAttributes
	{
		internal CompoundStructure compoundStructure;

		/// <summary>The layers of the type; a type the model file gave no layers has one structural layer of 200 mm.</summary>
		public CompoundStructure GetCompoundStructure() => compoundStructure ?? (compoundStructure = new CompoundStructure(200.0 / 304.8));
	}

	public partial class Wall
	{
		/// <summary>Stacked walls are not modelled: no wall is a member of one.</summary>
		public bool IsStackedWallMember => false;
	}

	public partial class Instance
	{
		public Transform GetTotalTransform() => GetTransform();
	}

	public partial class FamilyInstance
	{
		/// <summary>The direction the instance faces: its local Y axis (one placed along a line, such as a beam: square to the line in plan).</summary>
		public XYZ FacingOrientation => (Point == null ? LineFrame() : null)?.BasisY ?? GetTransform().BasisY;

		/// <summary>The family's geometry before any cut or join: the same as the instance's own geometry here.</summary>
		public GeometryElement GetOriginalGeometry(Options options) => get_Geometry(options);
	}

	public partial class FamilySymbol
	{
		/// <summary>Preview images are rendered by Revit: a blank (white) picture of the size asked.</summary>
		public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap)) graphics.Clear(System.Drawing.Color.White);
			return bitmap;
		}
	}

	public partial class Material
	{
		public Material Duplicate(string name)
		{
			Material copy = (Material)CopyInto(document);
			copy.Name = name;
			return copy;
		}
	}

	public partial class LinePatternElement
	{
		public static LinePatternElement GetLinePatternElementByName(Document document, string name)
			=> document.AllElements().OfType<LinePatternElement>().FirstOrDefault(e => e.Name == name);
	}

	public enum FillPatternTarget
	{
		Drafting = 0,
		Model = 1
	}

	public partial class FillGrid
	{
		public double Angle { get; internal set; }
		public UV Origin { get; internal set; } = new UV(0, 0);
		public double Offset { get; internal set; }
		public double Shift { get; internal set; }
		internal List<double> segments = new List<double>();

		/// <summary>Dash and space lengths along the grid's lines (none: a solid line).</summary>
		public IList<double> GetSegments() => segments.ToList();
	}

	public partial class FillPattern
	{
		internal readonly List<FillGrid> grids = new List<FillGrid>();

		public string Name { get; set; } = string.Empty;
		public FillPatternTarget Target { get; set; } = FillPatternTarget.Drafting;

		public IList<FillGrid> GetFillGrids() => grids.ToList();

		/// <summary>A pattern of no grids fills solid.</summary>
		public bool IsSolidFill => grids.Count == 0;

		public bool IsEqual(FillPattern other)
			=> other != null && other.Name == Name && other.Target == Target && other.grids.Count == grids.Count;
	}

	public partial class FillPatternElement
	{
		private FillPattern pattern = new FillPattern();

		public static FillPatternElement Create(Document document, FillPattern fillPattern)
		{
			FillPatternElement element = new FillPatternElement { Name = fillPattern.Name, pattern = fillPattern };
			document.AddElement(element);
			return element;
		}

		public FillPattern GetFillPattern() => pattern;

		public void SetFillPattern(FillPattern fillPattern)
		{
			pattern = fillPattern;
			Name = fillPattern.Name;
		}
	}

	public partial class BoundingBoxIntersectsFilter
	{
		public Outline GetBoundingBox() => outline;
		public double Tolerance => tolerance;
	}

	public partial class BoundingBoxIsInsideFilter
	{
		public Outline GetBoundingBox() => outline;
		public double Tolerance => tolerance;
	}

	public partial class BoundingBoxContainsPointFilter
	{
		public XYZ Point => point;
		public double Tolerance => tolerance;
	}

	public partial class ElementIntersectsSolidFilter
	{
		public Solid GetSolid() => solid;
	}

	public partial class ReferenceArray
	{
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
	}

	public partial class ParameterMap
	{
		public int Size => items.Count;
	}

	public partial class ElementArray
	{
		public int Size => items.Count;
	}

	public partial class ElementSet
	{
		public int Erase(Element element) => items.RemoveAll(e => e.Id == element.Id);
	}

	public partial class IntersectionResultArray
	{
		public int Size => items.Count;
	}

	public partial class LeaderArray
	{
		public int Size => items.Count;
		internal void Clear() => items.Clear();
	}
}
