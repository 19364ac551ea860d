// Stands in for Revit's RevitAPI.dll: the view members the jigs of 024_TelviNex call (a view's crop
// box and the section view), added to the stand-in's partial classes.
namespace Autodesk.Revit.DB
{
	public partial class View
	{
		private BoundingBoxXYZ cropBox;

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
}

namespace Autodesk.Revit.DB.Visual
{
	/// <summary>Marks the namespace that two jig files of 024_TelviNex import.</summary>
	internal static class Part024NamespaceMarker { }
}
