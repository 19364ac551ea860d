// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB tags): the base of room, space and area tags
// (added by s3mep for SpaceTag; at merge keep one copy).
namespace Autodesk.Revit.DB
{
	public partial class SpatialElementTag : Element
	{
	}
}
