// Stands in for Revit's RevitAPI.dll: the members the jigs of 024_TelviNex call (a view's origin, up
// direction and crop box, the section view, a box's transform, an arc's centre and radius, a
// transaction named when started), added to the stand-in's partial classes.
namespace Autodesk.Revit.DB
{
	public partial class View
	{



	}

	public partial class ViewSection : View
	{
	}

	public partial class Arc
	{
	}

	public partial class Transaction
	{

	}

	public partial class BoundingBoxXYZ
	{
	}
}

namespace Autodesk.Revit.DB.Visual
{
	/// <summary>Marks the namespace that two jig files of 024_TelviNex import.</summary>
	internal static class Part024NamespaceMarker { }
}
