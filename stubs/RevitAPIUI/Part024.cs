// Stands in for Revit's RevitAPIUI.dll: the UI members the jigs of 024_TelviNex call (a UI
// document's UI application), added to the stand-in's partial classes.
namespace Autodesk.Revit.UI
{
	public partial class UIDocument
	{
		private UIApplication application;

		/// <summary>The UI application over this document's application.</summary>
		public UIApplication Application
		{
			get
			{
				if (application == null)
					application = new UIApplication(Document.Application ?? new Autodesk.Revit.ApplicationServices.Application());
				return application;
			}
		}
	}
}
