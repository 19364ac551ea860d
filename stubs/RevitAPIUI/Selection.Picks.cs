// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI.Selection): the shorter pick overloads, answered from the
// model file's queue of picks like the full ones in Selection.cs.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
	public partial class Selection
	{
		public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, null);
		public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

		public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);
		public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

		public IList<Element> PickElementsByRectangle() => PickElementsByRectangle(null, null);
		public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);

		/// <summary>The queued point; the stand-in's points need no snapping.</summary>
		public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) => PickPoint(statusPrompt);
	}
}
