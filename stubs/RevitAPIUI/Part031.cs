// Stands in for Revit's RevitAPIUI.dll: the members parts 031_VelbeNex and 032_NorvaDor call that the rest
// of the stand-in does not hold (a point pick without a prompt).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
	public partial class Selection
	{
		public XYZ PickPoint() => PickPoint(null);
	}
}
