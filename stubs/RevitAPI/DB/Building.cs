// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB building elements): levels, walls, grids, reference
// and sketch planes, created into the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	/// <summary>Levels and grids: their extents in a view are their own curve (no view-specific extents are kept).</summary>
	public abstract partial class DatumPlane : Element
	{
		public IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view)
		{
			Curve curve = (Location as LocationCurve)?.Curve;
			return curve == null ? new List<Curve>() : new List<Curve> { curve };
		}
	}

	public enum DatumExtentType
	{
		Model = 0,
		ViewSpecific = 1
	}

	public partial class Level : DatumPlane
	{
		private double elevation;

		public double Elevation
		{
			get => elevation;
			set
			{
				elevation = value;
				get_Parameter(BuiltInParameter.LEVEL_ELEV).SetValue(value);
			}
		}

		/// <summary>
		/// Always equals Elevation in this stub; in Revit only ProjectElevation is always measured
		/// from the project origin, while Elevation follows the level type's elevation base.
		/// </summary>
		public double ProjectElevation => elevation;

		internal override void ParameterChanged(Parameter parameter)
		{
			if (parameter.BuiltIn == BuiltInParameter.LEVEL_ELEV) elevation = parameter.AsDouble();
		}

		public static Level Create(Document document, double elevation)
		{
			Level level = new Level { Category = Category.Of(BuiltInCategory.OST_Levels) };
			level.Elevation = elevation;
			document.AddElement(level);
			level.Name = "Level " + document.AllElements().OfType<Level>().Count();
			return level;
		}

		public Reference GetPlaneReference() => new Reference(this);
	}

	public partial class LevelType : ElementType
	{
	}

	public partial class WallType : ElementType
	{
		public double Width
		{
			get => get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
			set => get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).SetValue(value);
		}

		private CompoundStructure structure;

		public CompoundStructure GetCompoundStructure() => structure ?? (structure = new CompoundStructure(Width));

		public void SetCompoundStructure(CompoundStructure structure)
		{
			this.structure = structure;
			Width = structure.GetWidth();
		}
	}

	public partial class CompoundStructure
	{
		private readonly List<CompoundStructureLayer> layers = new List<CompoundStructureLayer>();

		internal CompoundStructure(double width)
		{
			layers.Add(new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId));
		}

		public IList<CompoundStructureLayer> GetLayers() => layers.ToList();
		public double GetWidth() => layers.Sum(l => l.Width);
		public void SetLayers(IList<CompoundStructureLayer> newLayers) { layers.Clear(); layers.AddRange(newLayers); }
	}

	public enum MaterialFunctionAssignment
	{
		None = 0,
		Structure = 1
	}

	public partial class CompoundStructureLayer
	{
		public CompoundStructureLayer() { }

		public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
		{
			Width = width;
			Function = function;
			MaterialId = materialId;
		}

		public double Width { get; set; }
		public MaterialFunctionAssignment Function { get; set; }
		public ElementId MaterialId { get; set; }
	}

	public partial class HostObject : Element
	{
	}

	public partial class WallFoundation : Element
	{
	}

	public partial class Wall : HostObject
	{
		public WallType WallType
		{
			get => document?.GetElement(typeId) as WallType;
			set => ChangeTypeId(value.Id);
		}

		public double Width => WallType?.Width ?? get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
		public bool Flipped { get; private set; }
		public XYZ Orientation
		{
			get
			{
				Curve curve = (Location as LocationCurve)?.Curve;
				if (!(curve is Line line)) return XYZ.BasisY;
				XYZ normal = line.Direction.CrossProduct(XYZ.BasisZ).Normalize();
				return Flipped ? normal.Negate() : normal;
			}
		}

		/// <summary>
		/// Always empty in this stub, while Revit lists the walls that make up a stacked wall.
		/// </summary>
		public IList<ElementId> GetStackedWallMemberIds() => new List<ElementId>();

		public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
		{
			// The document's first wall type stands in for the default wall type that Revit uses.
			WallType type = document.AllElements().OfType<WallType>().FirstOrDefault();
			return Create(document, curve, type?.Id ?? ElementId.InvalidElementId, levelId, 10.0, 0.0, false, structural);
		}

		public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
		{
			Wall wall = new Wall { Category = Category.Of(BuiltInCategory.OST_Walls), Location = new LocationCurve(curve), LevelId = levelId };
			wall.typeId = wallTypeId;
			wall.Name = (document.GetElement(wallTypeId) as WallType)?.Name ?? "Wall";
			wall.Flipped = flip;
			wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).SetValue(height);
			wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).SetValue(offset);
			wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).SetValue(levelId);
			document.AddElement(wall);
			return wall;
		}

		protected override IEnumerable<XYZ> ExtraBoundingPoints()
		{
			Curve curve = (Location as LocationCurve)?.Curve;
			if (curve == null) return Enumerable.Empty<XYZ>();
			double height = get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
			IList<XYZ> points = curve.Tessellate();
			// The wall's thickness: each tessellated piece offset half the width to either side, at foot and head.
			List<XYZ> sides = new List<XYZ>();
			for (int i = 0; i + 1 < points.Count; i++)
			{
				XYZ normal = (points[i + 1] - points[i]).CrossProduct(XYZ.BasisZ).Normalize() * (Width / 2);
				foreach (XYZ point in new[] { points[i], points[i + 1] })
					sides.AddRange(new[] { point + normal, point - normal });
			}
			return sides.Concat(sides.Select(p => p.Add(new XYZ(0, 0, height))));
		}
	}

	public partial class Grid : DatumPlane
	{
		public double BottomExtent { get; private set; } = -100.0;
		public double TopExtent { get; private set; } = 100.0;

		public void SetVerticalExtents(double bottom, double top)
		{
			BottomExtent = bottom;
			TopExtent = top;
		}

		public Curve Curve => (Location as LocationCurve)?.Curve;

		public static Grid Create(Document document, Line line) => Place(document, line);
		public static Grid Create(Document document, Arc arc) => Place(document, arc);

		private static Grid Place(Document document, Curve curve)
		{
			Grid grid = new Grid { Category = Category.Of(BuiltInCategory.OST_Grids), Location = new LocationCurve(curve) };
			document.AddElement(grid);
			grid.Name = document.AllElements().OfType<Grid>().Count().ToString();
			return grid;
		}

		public Reference GetReference() => new Reference(this);
	}

	public partial class GridType : ElementType
	{
	}

	public partial class MultiSegmentGrid : Element
	{
		internal readonly List<ElementId> gridIds = new List<ElementId>();

		public static ElementId Create(Document document, ElementId typeId, CurveLoop curveLoop, ElementId sketchPlaneId)
		{
			MultiSegmentGrid multi = new MultiSegmentGrid { Category = Category.Of(BuiltInCategory.OST_Grids) };
			multi.typeId = typeId;
			document.AddElement(multi);
			foreach (Curve curve in curveLoop)
			{
				Grid grid = curve is Arc arc ? Grid.Create(document, arc) : Grid.Create(document, (Line)curve);
				multi.gridIds.Add(grid.Id);
			}
			return multi.Id;
		}

		public ISet<ElementId> GetGridIds() => new HashSet<ElementId>(gridIds);
	}

	public partial class SketchPlane : Element
	{
		private Plane plane;

		public Plane GetPlane() => plane;

		public static SketchPlane Create(Document document, Plane plane)
		{
			SketchPlane sketchPlane = new SketchPlane { plane = plane };
			document.AddElement(sketchPlane);
			return sketchPlane;
		}

		public static SketchPlane Create(Document document, ElementId levelId)
		{
			Level level = document.GetElement(levelId) as Level;
			SketchPlane sketchPlane = Create(document, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level?.Elevation ?? 0.0)));
			sketchPlane.LevelId = levelId;
			return sketchPlane;
		}
	}

	public partial class ReferencePlane : Element
	{
		public XYZ BubbleEnd { get; internal set; }
		public XYZ FreeEnd { get; internal set; }
		public XYZ Direction => FreeEnd.Subtract(BubbleEnd).Normalize();
		public XYZ Normal { get; internal set; }
		public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);
		public Reference GetReference() => new Reference(this);
	}
}
