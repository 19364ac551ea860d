// Stands in for Revit's RevitAPIUI.dll: the members parts 031_VelbeNex and 032_NorvaDor call that the rest
// of the stand-in does not hold (picking without a filter or a prompt, showing and zooming to elements).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
	public partial class Selection
	{
		public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, null);
		public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
		public IList<Element> PickElementsByRectangle() => PickElementsByRectangle(null, null);
		public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);
		public XYZ PickPoint() => PickPoint(null);
	}
}

namespace Autodesk.Revit.UI
{
	public partial class UIDocument
	{
		/// <summary>The open views: the active one.</summary>
		public IList<UIView> GetOpenUIViews() => ActiveView == null ? new List<UIView>() : new List<UIView> { new UIView(ActiveView.Id) };

		/// <summary>Nothing is drawn here, so there is nothing to refresh.</summary>
		public void RefreshActiveView() { }

		/// <summary>Zooms the active view to the elements: the view keeps their box as its zoom.</summary>
		public void ShowElements(Element element) => ShowElements(new List<ElementId> { element.Id });
		public void ShowElements(ElementId elementId) => ShowElements(new List<ElementId> { elementId });

		public void ShowElements(ICollection<ElementId> elementIds)
		{
			List<XYZ> points = new List<XYZ>();
			foreach (ElementId id in elementIds)
			{
				BoundingBoxXYZ box = Document.GetElement(id)?.get_BoundingBox(null);
				if (box != null) points.AddRange(new[] { box.Min, box.Max });
			}
			if (points.Count > 0 && ActiveView != null)
			{
				UIView.Zooms[ActiveView.Id.IntegerValue] = new List<XYZ>
				{
					new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
					new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
				};
			}
		}
	}

	public partial class UIView
	{
		/// <summary>The corners each view was last zoomed to, by view id.</summary>
		internal static readonly Dictionary<int, List<XYZ>> Zooms = new Dictionary<int, List<XYZ>>();

		public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2) => Zooms[ViewId.IntegerValue] = new List<XYZ> { viewCorner1, viewCorner2 };

	}
}
