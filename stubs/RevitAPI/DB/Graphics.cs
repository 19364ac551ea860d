// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB graphics): colours, materials, graphics (line) styles and
// line patterns kept as elements in the Document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Color
	{
		public Color(byte red, byte green, byte blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}

		private Color() { }

		public byte Red { get; set; }
		public byte Green { get; set; }
		public byte Blue { get; set; }
		public static Color InvalidColorValue => new Color();
	}

	public partial class Material : Element
	{
		public Color Color { get; set; } = new Color(128, 128, 128);
		public ElementId CutForegroundPatternId { get; set; } = ElementId.InvalidElementId;
		public Color CutForegroundPatternColor { get; set; } = new Color(0, 0, 0);
		public ElementId SurfaceForegroundPatternId { get; set; } = ElementId.InvalidElementId;
		public Color SurfaceForegroundPatternColor { get; set; } = new Color(0, 0, 0);

		public static ElementId Create(Document document, string name)
		{
			// There is no check for a name already in use, which Revit's Material.Create rejects
			// with an exception.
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
		public LinePattern(string name) { Name = name; }
		public string Name { get; set; }

		/// <summary>Dashes only matter for drawing, which the stand-in does not do; they are not kept.</summary>
		public void SetSegments(IList<LinePatternSegment> segments) { }
	}

	public partial class LinePatternElement : Element
	{
		public static ElementId GetSolidPatternId() => new ElementId(-3000010);

		public static LinePatternElement Create(Document document, LinePattern linePattern)
		{
			LinePatternElement element = new LinePatternElement { Name = linePattern.Name };
			document.AddElement(element);
			return element;
		}
	}

	public partial class FillPatternElement : Element
	{
	}
}
