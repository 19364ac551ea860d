// Stands in for Revit's RevitAPI.dll (links, images, export, analysis settings): Revit link types and instances,
// external file references, image types, Navisworks export options, area/volume settings, reference ray casting
// and the energy analysis model. What only Revit could compute gets a plain answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class RevitLinkType : ElementType
	{
		public string PathName { get; set; } = string.Empty;
	}

	public partial class RevitLinkInstance : Instance
	{
		/// <summary>The linked model, when the model file holds it (else none is loaded).</summary>
		internal Document linkDocument;
		public Document GetLinkDocument() => linkDocument;
		/// <summary>Where the linked model is placed: its point and turn about Z (a model file's &lt;point&gt;), else where it was drawn.</summary>
		public override Transform GetTransform()
		{
			Transform transform = Transform.CreateRotation(XYZ.BasisZ, (Location as LocationPoint)?.Rotation ?? 0.0);
			transform.Origin = (Location as LocationPoint)?.Point ?? XYZ.Zero;
			return transform;
		}
	}

	public enum ExternalFileReferenceType
	{
		RevitLink = 2
	}

	public partial class ModelPath
	{
		internal ModelPath(string path) { CentralServerPath = path; }
		public string CentralServerPath { get; }
		public bool Empty => string.IsNullOrEmpty(CentralServerPath);
	}

	public static partial class ModelPathUtils
	{
		public static string ConvertModelPathToUserVisiblePath(ModelPath path) => path?.CentralServerPath ?? string.Empty;
	}

	public partial class ExternalFileReference
	{
		private readonly string path;
		internal ExternalFileReference(ExternalFileReferenceType type, string path)
		{
			ExternalFileReferenceType = type;
			this.path = path;
		}

		public ExternalFileReferenceType ExternalFileReferenceType { get; }
		public ModelPath GetAbsolutePath() => new ModelPath(path);
	}

	public static partial class ExternalFileUtils
	{
		public static ICollection<ElementId> GetAllExternalFileReferences(Document document)
		{
			return document.AllElements().Where(e => e.IsExternalFileReference()).Select(e => e.Id).ToList();
		}
	}

	public partial class Document
	{
		public Family OwnerFamily => IsFamilyDocument ? (ownerFamily ?? (ownerFamily = new Family { Name = Title })) : null;
		private Family ownerFamily;

		/// <summary>The central model's path; a non-workshared document answers its own path.</summary>
		public ModelPath GetWorksharingCentralModelPath() => new ModelPath(PathName);

		/// <summary>Navisworks export needs Navisworks; the stand-in writes nothing and reports success.</summary>
		public bool Export(string folder, string name, NavisworksExportOptions options) => true;
	}

	public enum NavisworksCoordinates
	{
		Shared = 1
	}

	public enum NavisworksExportScope
	{
		Model = 0,
		View = 1
	}

	public enum NavisworksParameters
	{
		None = 0,
		All = 3
	}

	public partial class NavisworksExportOptions
	{
		public NavisworksCoordinates Coordinates { get; set; }
		public NavisworksExportScope ExportScope { get; set; }
		public ElementId ViewId { get; set; } = ElementId.InvalidElementId;
		public NavisworksParameters Parameters { get; set; }
		public bool DivideFileIntoLevels { get; set; }
		public bool ExportElementIds { get; set; }
		public bool ExportLinks { get; set; }
		public bool ExportParts { get; set; }
		public bool ExportRoomAsAttribute { get; set; }
		public bool ExportRoomGeometry { get; set; }
		public bool ExportUrls { get; set; }
		public bool FindMissingMaterials { get; set; }
		public bool ConvertElementProperties { get; set; }
	}

	public partial class ImageTypeOptions
	{
		public ImageTypeOptions(string path) { Path = path; }
		public string Path { get; set; }
	}

	public partial class ImageType : ElementType
	{
		public string Path { get; private set; }

		public static ImageType Create(Document document, ImageTypeOptions options)
		{
			ImageType type = new ImageType { Path = options.Path, Name = System.IO.Path.GetFileName(options.Path) };
			document.AddElement(type);
			return type;
		}

		/// <summary>The image read from its file; null when the file is not there.</summary>
		public System.Drawing.Bitmap GetImage()
		{
			return System.IO.File.Exists(Path) ? new System.Drawing.Bitmap(Path) : null;
		}
	}

	public partial class ImagePlacementOptions
	{
		public ImagePlacementOptions(XYZ location, BoxPlacement placementPoint)
		{
			Location = location;
			PlacementPoint = placementPoint;
		}

		public XYZ Location { get; set; }
		public BoxPlacement PlacementPoint { get; set; }
	}

	public partial class ImageInstance : Element
	{
		public static ImageInstance Create(Document document, View view, ElementId typeId, ImagePlacementOptions options)
		{
			// options.PlacementPoint is never used and the location is stored as given, whereas
			// Revit positions the image's box by that placement point.
			ImageInstance image = new ImageInstance { OwnerViewId = view.Id, Location = new LocationPoint(options.Location) };
			image.typeId = typeId;
			document.AddElement(image);
			return image;
		}
	}

	public partial class AreaVolumeSettings : Element
	{
		private readonly Dictionary<SpatialElementType, SpatialElementBoundaryLocation> locations = new Dictionary<SpatialElementType, SpatialElementBoundaryLocation>();

		public static AreaVolumeSettings GetAreaVolumeSettings(Document document)
		{
			AreaVolumeSettings settings = document.AllElements().OfType<AreaVolumeSettings>().FirstOrDefault();
			if (settings == null) document.AddElement(settings = new AreaVolumeSettings { Name = "Area and Volume Computations" });
			return settings;
		}

		public SpatialElementBoundaryLocation GetSpatialElementBoundaryLocation(SpatialElementType spatialElementType)
		{
			return locations.TryGetValue(spatialElementType, out SpatialElementBoundaryLocation location) ? location : SpatialElementBoundaryLocation.Finish;
		}

		public void SetSpatialElementBoundaryLocation(SpatialElementBoundaryLocation location, SpatialElementType spatialElementType)
		{
			locations[spatialElementType] = location;
		}
	}

	public enum FindReferenceTarget
	{
		Face = 4
	}

	/// <summary>Casts a ray through the document: hits are elements whose location curve the ray crosses in plan (a vertical ray: their faces above or below).</summary>
	public partial class ReferenceIntersector
	{
		private readonly ElementFilter filter;
		private readonly View3D view;

		public ReferenceIntersector(ElementFilter filter, FindReferenceTarget targetType, View3D view3d)
		{
			this.filter = filter;
			TargetType = targetType;
			view = view3d;
		}

		public FindReferenceTarget TargetType { get; set; }

		public IList<ReferenceWithContext> Find(XYZ origin, XYZ direction)
		{
			List<ReferenceWithContext> hits = new List<ReferenceWithContext>();
			Line ray = Line.CreateUnbound(origin, direction);
			// The view serves only to reach its document. Hits are not limited to elements that
			// view shows, as they are in Revit, and TargetType is never consulted. Only elements
			// with a location curve can be hit.
			foreach (Element element in view.Document.AllElements().Where(filter.PassesElement))
			{
				Curve curve = (element.Location as LocationCurve)?.Curve;
				if (curve == null) continue;
				Curve flat = Flatten(curve, origin.Z);
				IntersectionResultArray results;
				if (flat == null || flat.Intersect(ray, out results) != SetComparisonResult.Overlap || results == null) continue;
				if (Math.Abs(direction.Normalize().Z) > 0.999999) { hits.AddRange(Vertical(element, origin, direction.Z)); continue; }
				foreach (IntersectionResult result in results)
				{
					double along = result.XYZPoint.Subtract(origin).DotProduct(direction.Normalize());
					if (along >= 0.0) hits.Add(new ReferenceWithContext(new Reference(element.Id, result.XYZPoint), along));
				}
			}
			return hits.OrderBy(h => h.Proximity).ToList();
		}

		/// <summary>A vertical ray in an element meets its foot and head and the bottom and top of the instances it hosts (cut in it) around the ray.</summary>
		private IEnumerable<ReferenceWithContext> Vertical(Element element, XYZ origin, double up)
		{
			IEnumerable<BoundingBoxXYZ> boxes = view.Document.AllElements().OfType<FamilyInstance>().Where(i => i.Host?.Id == element.Id).Select(i => i.get_BoundingBox(null))
				.Where(b => b != null && origin.X >= b.Min.X && origin.X <= b.Max.X && origin.Y >= b.Min.Y && origin.Y <= b.Max.Y).Append(element.get_BoundingBox(null));
			foreach (double z in boxes.SelectMany(b => new[] { b.Min.Z, b.Max.Z }).Where(z => (z - origin.Z) * up >= 0.0))
				yield return new ReferenceWithContext(new Reference(element.Id, new XYZ(origin.X, origin.Y, z)), Math.Abs(z - origin.Z));
		}

		private static Curve Flatten(Curve curve, double z)
		{
			// Only the curve's two end points are kept, so an arc or spline is tested as the
			// straight chord between them, unlike Revit, which tests real geometry. A chord
			// shorter than 0.00256 in plan yields null, and the caller skips that element.
			XYZ a = curve.GetEndPoint(0), b = curve.GetEndPoint(1);
			XYZ start = new XYZ(a.X, a.Y, z), end = new XYZ(b.X, b.Y, z);
			return start.DistanceTo(end) < 0.00256 ? null : Line.CreateBound(start, end);
		}
	}

	/// <summary>Ellipses are made as splines through points on them (see CreateCurve); no Ellipse object itself is made.</summary>
	public abstract partial class Ellipse : Curve
	{
		private Ellipse() { }

		/// <summary>Full or partial ellipse; stored as its tessellation through a spline.</summary>
		public static Curve CreateCurve(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
		{
			List<XYZ> points = new List<XYZ>();
			const int count = 72;
			for (int i = 0; i <= count; i++)
			{
				double t = startParameter + (endParameter - startParameter) * i / count;
				points.Add(center.Add(xAxis.Normalize().Multiply(xRadius * Math.Cos(t))).Add(yAxis.Normalize().Multiply(yRadius * Math.Sin(t))));
			}
			return NurbSpline.Create(points, points.Select(p => 1.0).ToList());
		}

		public override double Length => 0.0;
		public override XYZ Evaluate(double parameter, bool normalized) => XYZ.Zero;
		public override IntersectionResult Project(XYZ point) => new IntersectionResult(XYZ.Zero, 0.0, point.GetLength());
		public override void MakeUnbound() { }
		protected override XYZ EvaluateRaw(double parameter) => XYZ.Zero;
		public override Curve Clone() => this;
		public override Curve CreateTransformed(Transform transform) => this;
		public override IList<XYZ> Tessellate() => new List<XYZ>();
	}

	public partial class DirectShape : Element
	{
		public static DirectShape CreateElement(Document document, ElementId categoryId)
		{
			DirectShape shape = new DirectShape { Category = Category.GetCategory(document, categoryId) };
			document.AddElement(shape);
			return shape;
		}
	}

	/// <summary>A face's triangulation (Face.Triangulate): its vertices and a fan of triangles.</summary>
	public partial class Mesh : GeometryObject
	{
		internal Mesh(IList<XYZ> vertices) { Vertices = vertices; }
		public IList<XYZ> Vertices { get; }
	}

}

namespace Autodesk.Revit.DB.Structure
{
	public partial class Rebar
	{
		public ShapeDrivenAccessor GetShapeDrivenAccessor() => new ShapeDrivenAccessor(this);
	}

	public partial class ShapeDrivenAccessor
	{
		private readonly Rebar rebar;
		internal ShapeDrivenAccessor(Rebar rebar) { this.rebar = rebar; }

		public IList<Curve> ComputeDrivingCurves() => rebar.drivingCurves.ToList();
		public void SetRebarShapeId(ElementId shapeId) => rebar.typeId = shapeId;

		public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
		{
			// barsOnNormalSide, includeFirstBar and includeLastBar are ignored; only the count and
			// spacing are stored. Revit uses all three to lay out the bars.
			rebar.NumberOfBarPositions = numberOfBarPositions;
			rebar.MaxSpacing = spacing;
		}
	}

	public partial class BoundaryConditions : Element
	{
	}
}

namespace Autodesk.Revit.DB.Analysis
{
	public enum EnergyAnalysisDetailModelTier
	{
		Final = 3
	}

	public partial class EnergyAnalysisDetailModelOptions
	{
		public EnergyAnalysisDetailModelTier Tier { get; set; }
	}

	public partial class EnergyAnalysisDetailModel : Element
	{
		public EnergyAnalysisDetailModelTier Tier { get; private set; }

		public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
		{
			// The options are not read, so Tier keeps its enum default of zero rather than
			// options.Tier. No analysis geometry is built, as it would be in Revit.
			EnergyAnalysisDetailModel model = new EnergyAnalysisDetailModel { Name = "Energy Analysis Model" };
			document.AddElement(model);
			return model;
		}
	}
}
