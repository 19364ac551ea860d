// Stands in for Revit's RevitAPIUI.dll: the UI members the jigs of 024_TelviNex call (a UI
// document's UI application and open views, a view window's zoom corners, picking elements without
// a filter), added to the stand-in's partial classes.
using System.Collections.Generic;
using Autodesk.Revit.DB;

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

		/// <summary>One window, on the active view.</summary>
		public IList<UIView> GetOpenUIViews()
		{
			View view = Document.ActiveView;
			return view == null ? new List<UIView>() : new List<UIView> { new UIView(view.Id) { document = Document } };
		}
	}

	public partial class UIView
	{
		internal Document document;

		/// <summary>The model corners of what the window shows: 128 by 80 ft about the view's origin,
		/// in the proportion of its 1280 by 800 pixel window (10 pixels a foot).</summary>
		public IList<XYZ> GetZoomCorners()
		{
			View view = document?.GetElement(ViewId) as View;
			XYZ origin = view?.Origin ?? XYZ.Zero;
			XYZ right = view?.RightDirection ?? XYZ.BasisX;
			XYZ up = view?.UpDirection ?? XYZ.BasisY;
			return new List<XYZ> { origin - right * 64.0 - up * 40.0, origin + right * 64.0 + up * 40.0 };
		}
	}
}

namespace Autodesk.Revit.UI.Selection
{
	public partial class Selection
	{
		public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);
	}
}
