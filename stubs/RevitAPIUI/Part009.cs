// Stands in for Revit's RevitAPIUI.dll: the pick 009 (WelviVio.DataModel) calls, a point picked with snapping (the
// snap types change nothing here: the model file's next point answer is taken).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
	public partial class Selection
	{
		public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) => PickPoint(statusPrompt);
	}
}
