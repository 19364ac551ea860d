// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB element geometry): geometry options, geometry
// elements, faces, edges and solids. Elements here carry only their location curves as geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Options
	{
		public bool ComputeReferences { get; set; }
		public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
		public View View { get; set; }
	}

	public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
	{
		private readonly List<GeometryObject> items = new List<GeometryObject>();
		internal void Add(GeometryObject geometry) => items.Add(geometry);
		public IEnumerator<GeometryObject> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
		public BoundingBoxXYZ GetBoundingBox()
		{
			// Only curves add points to the box here, so solids, instances and any other objects
			// in the element are left out, whereas Revit bounds all of the element's geometry;
			// when there are no curves the result is null.
			List<XYZ> points = items.OfType<Curve>().SelectMany(c => c.Tessellate()).ToList();
			if (points.Count == 0) return null;
			return new BoundingBoxXYZ
			{
				Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
				Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
			};
		}
	}

	public partial class GeometryInstance : GeometryObject
	{
		private readonly GeometryElement symbolGeometry = new GeometryElement();
		public Transform Transform { get; internal set; } = Transform.Identity;
		/// <summary>
		/// This returns the symbol geometry itself, and the Transform property is never applied to
		/// it. In Revit, instance geometry is the symbol geometry placed by the instance's
		/// transform.
		/// </summary>
		public GeometryElement GetInstanceGeometry() => symbolGeometry;
	}

	public abstract partial class Face : GeometryObject
	{
		public Reference Reference => new Reference(this);
		public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();
		public abstract XYZ ComputeNormal(UV point);
		public abstract XYZ Evaluate(UV params1);
		public abstract IntersectionResult Project(XYZ point);
	}

	public partial class PlanarFace : Face
	{
		internal PlanarFace(Plane plane) { this.plane = plane; }
		private readonly Plane plane;
		public XYZ FaceNormal => plane.Normal;
		public XYZ Origin => plane.Origin;
		public override XYZ ComputeNormal(UV point) => plane.Normal;
		public override XYZ Evaluate(UV params1) => plane.Origin.Add(plane.XVec.Multiply(params1.U)).Add(plane.YVec.Multiply(params1.V));

		public override IntersectionResult Project(XYZ point)
		{
			UV uv;
			double distance;
			plane.Project(point, out uv, out distance);
			return new IntersectionResult(Evaluate(uv), 0.0, distance) { UVPoint = uv };
		}
	}

	public partial class FaceArray : IEnumerable
	{
		private readonly List<Face> items = new List<Face>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Face this[int index] => items[index];
		public Face get_Item(int index) => items[index];
		public void Append(Face face) => items.Add(face);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class Edge : GeometryObject
	{
		private readonly Curve curve;
		internal Edge(Curve curve) { this.curve = curve; }
		public double ApproximateLength => curve.Length;
		public Reference Reference => new Reference(this);
		public IList<XYZ> Tessellate() => curve.Tessellate();
	}

	public partial class EdgeArray : IEnumerable
	{
		private readonly List<Edge> items = new List<Edge>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Edge this[int index] => items[index];
		public Edge get_Item(int index) => items[index];
		public void Append(Edge edge) => items.Add(edge);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class EdgeArrayArray : IEnumerable
	{
		private readonly List<EdgeArray> items = new List<EdgeArray>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public EdgeArray this[int index] => items[index];
		public EdgeArray get_Item(int index) => items[index];
		public void Append(EdgeArray edges) => items.Add(edges);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class Solid : GeometryObject
	{
		public FaceArray Faces { get; } = new FaceArray();
		public EdgeArray Edges { get; } = new EdgeArray();
		internal BoundingBoxXYZ box;
		public BoundingBoxXYZ GetBoundingBox() => box;
	}
}
