// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB graphics): colours, materials, graphics (line) styles,
// line and fill patterns kept as elements in the Document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Color
	{
		private readonly bool valid = true;

		public Color(byte red, byte green, byte blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}

		private Color() { valid = false; }

		public byte Red { get; set; }
		public byte Green { get; set; }
		public byte Blue { get; set; }
		public bool IsValid => valid;
		public static Color InvalidColorValue => new Color();
	}

	public partial class Material : Element
	{
		public Color Color { get; set; } = new Color(128, 128, 128);
		public int Transparency { get; set; }
		public ElementId CutForegroundPatternId { get; set; } = ElementId.InvalidElementId;
		public Color CutForegroundPatternColor { get; set; } = new Color(0, 0, 0);
		public ElementId SurfaceForegroundPatternId { get; set; } = ElementId.InvalidElementId;
		public Color SurfaceForegroundPatternColor { get; set; } = new Color(0, 0, 0);

		public static ElementId Create(Document document, string name)
		{
			Material material = new Material { Name = name, Category = Category.Of(BuiltInCategory.OST_Materials) };
			return document.AddElement(material);
		}
	}

	public partial class GraphicsStyle : Element
	{
		public Category GraphicsStyleCategory { get; internal set; }
		public GraphicsStyleType GraphicsStyleType { get; internal set; }
	}

	public partial class LinePatternSegment
	{
		public LinePatternSegment() { }
		public LinePatternSegment(LinePatternSegmentType type, double length) { Type = type; Length = length; }
		public LinePatternSegmentType Type { get; set; }
		public double Length { get; set; }
	}

	public enum LinePatternSegmentType
	{
		Dash = 0,
		Space = 1,
		Dot = 2
	}

	public partial class LinePattern
	{
		private List<LinePatternSegment> segments = new List<LinePatternSegment>();
		public LinePattern() { }
		public LinePattern(string name) { Name = name; }
		public string Name { get; set; }
		public IList<LinePatternSegment> GetSegments() => segments.ToList();
		public void SetSegments(IList<LinePatternSegment> segments) => this.segments = segments.ToList();
	}

	public partial class LinePatternElement : Element
	{
		private LinePattern pattern;

		public LinePattern GetLinePattern() => pattern;

		public void SetLinePattern(LinePattern linePattern)
		{
			pattern = linePattern;
			Name = linePattern.Name;
		}

		public static ElementId GetSolidPatternId() => new ElementId(-3000010);

		public static LinePatternElement Create(Document document, LinePattern linePattern)
		{
			LinePatternElement element = new LinePatternElement();
			element.SetLinePattern(linePattern);
			document.AddElement(element);
			return element;
		}

		public static LinePatternElement GetLinePatternElementByName(Document document, string name)
		{
			return document.AllElements().OfType<LinePatternElement>().FirstOrDefault(e => e.Name == name);
		}
	}

	public enum FillPatternTarget
	{
		Drafting = 0,
		Model = 1
	}

	public enum FillPatternHostOrientation
	{
	}

	public partial class FillPattern
	{
		public FillPattern() { }

		public FillPattern(string name, FillPatternTarget target, FillPatternHostOrientation hostOrientation)
		{
			Name = name;
			Target = target;
			HostOrientation = hostOrientation;
		}

		public string Name { get; set; }
		public FillPatternTarget Target { get; set; }
		public FillPatternHostOrientation HostOrientation { get; set; }
	}

	public partial class FillPatternElement : Element
	{
		private FillPattern pattern = new FillPattern();

		public FillPattern GetFillPattern() => pattern;

		public void SetFillPattern(FillPattern fillPattern)
		{
			pattern = fillPattern;
			Name = fillPattern.Name;
		}

		public static FillPatternElement Create(Document document, FillPattern fillPattern)
		{
			FillPatternElement element = new FillPatternElement();
			element.SetFillPattern(fillPattern);
			document.AddElement(element);
			return element;
		}

	}
}
