/*
 * Opens a family type's family document for editing and hosts a Revit preview of it in an
 * ElementHost. InitPreviewControl opens the document, rebuilds the preview, then closes the
 * previously held family document without saving. InitPreview picks a printable view in priority
 * order: a 3D view named "HY_3D", then any 3D view, then any floor plan. It then replaces the
 * host's old preview with one on that view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Integration;

using Autodesk.Revit.DB;

namespace BraleZa
{
	public class Family3DViewHelper
	{
		/// <summary>
		/// Holds the family document from the last call so the next call can close it.
		/// </summary>
		private Document m_familyDoc = null;

		#region 私有方法
		private void InitPreview( Document familyDoc, ElementHost previewControlHost )
		{
			Autodesk.Revit.UI.PreviewControl oldPreview = previewControlHost.Child as Autodesk.Revit.UI.PreviewControl;

			if (null == familyDoc)
			{
				if (null != oldPreview)
				{
					oldPreview.Dispose();
					oldPreview = null;
				}

				return;
			}

			FilteredElementCollector viewColl = new FilteredElementCollector(familyDoc);
			viewColl.OfClass(typeof(View));
			// The query is lazy, so each loop below runs the collector again.
			IEnumerable<View> printableViews = viewColl.Cast<Element>().Where(e=>(e as View).CanBePrinted).Select(e => e as View);

#region 查找能够成为预览视图的视图
			View printedView = null;
			foreach (View currView in printableViews)
			{
				if (currView.ViewType == ViewType.ThreeD && currView.Name == "HY_3D")
				{
					printedView = currView;
					break;
				}
			}

			if (null == printedView)
			{
				foreach (View currView in printableViews)
				{
					if (currView.ViewType == ViewType.ThreeD)
					{
						printedView = currView;
						break;
					}
				}
			}

			if (null == printedView)
			{
				foreach (View currView in printableViews)
				{
					if (currView.ViewType == ViewType.FloorPlan)
					{
						printedView = currView;
						break;
					}
				}
			}
#endregion

			// With no usable view the old preview is disposed and removed from the host.
			if (null == printedView)
			{
				if (null != oldPreview)
				{
					previewControlHost.Child = null;
					oldPreview.Dispose();
					oldPreview = null;
				}

				return;
			}

			if (null != oldPreview)
				oldPreview.Dispose();

			previewControlHost.Child = new Autodesk.Revit.UI.PreviewControl(familyDoc, printedView.Id);
		}
		#endregion
		public void InitPreviewControl( Document doc, FamilySymbol fs, ElementHost elementHost )
		{
			Document previousDoc = m_familyDoc;
			Document familyDoc = doc.EditFamily(fs.Family);
			InitPreview(familyDoc, elementHost);
			m_familyDoc = familyDoc;
			// The old document is closed only after the new preview exists, and is kept open if
			// EditFamily returned the same document.
			if (null != previousDoc && previousDoc != familyDoc)
				previousDoc.Close(false);
		}
	}
}
