// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI.PreviewControl): the WPF control that shows a view of a
// document inside a dialog. The stand-in draws nothing; it only checks that the view belongs to the document.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
	public partial class PreviewControl : System.Windows.UIElement, IDisposable
	{
		public PreviewControl(Document document, ElementId viewId)
		{
			if (document == null || !(document.GetElement(viewId) is View))
				throw new Autodesk.Revit.Exceptions.ArgumentException("The view is not a view of the document.");
		}

		public void Dispose() { }
	}
}
