// Stands in for Revit's RevitAPI.dll: the members the jigs of 024_TelviNex call (a view's origin, up
// direction and crop box, the section view, a box's transform, an arc's centre and radius, a
// transaction named when started), added to the stand-in's partial classes.
namespace Autodesk.Revit.DB
{
	public partial class View
	{
		private BoundingBoxXYZ cropBox;

		public XYZ Origin { get; internal set; } = XYZ.Zero;

		/// <summary>Up on screen: the view direction crossed with the right direction (Y in a plan).</summary>
		public XYZ UpDirection => ViewDirection.CrossProduct(RightDirection);

		/// <summary>The crop box; unless one was set, it lies in the view's own frame (right, up,
		/// view direction about the origin) and spans 100 ft each way.</summary>
		public BoundingBoxXYZ CropBox
		{
			get
			{
				if (cropBox != null) return cropBox;
				Transform transform = Transform.Identity;
				transform.Origin = Origin;
				transform.BasisX = RightDirection;
				transform.BasisY = UpDirection;
				transform.BasisZ = ViewDirection;
				return new BoundingBoxXYZ { Transform = transform, Min = new XYZ(-100.0, -100.0, 0.0), Max = new XYZ(100.0, 100.0, 0.0) };
			}
			set { cropBox = value; }
		}
	}

	public partial class ViewSection : View
	{
	}

	public partial class Arc
	{
		public XYZ Center => center;
		public double Radius => radius;
	}

	public partial class Transaction
	{
		/// <summary>A transaction whose name is given when it starts.</summary>
		public Transaction(Document document) : this(document, string.Empty)
		{
		}

		public TransactionStatus Start(string name)
		{
			SetName(name);
			return Start();
		}
	}

	public partial class BoundingBoxXYZ
	{
		/// <summary>Maps the box's own coordinates to the model's.</summary>
		public Transform Transform { get; set; } = Transform.Identity;
	}
}

namespace Autodesk.Revit.DB.Visual
{
	/// <summary>Marks the namespace that two jig files of 024_TelviNex import.</summary>
	internal static class Part024NamespaceMarker { }
}
