/*
 * Adapts the library's zoom utility for this add-in by routing linked-document handling through
 * LinkedDocumentHandler.Run at construction.
 */
using Autodesk.Revit.DB;

using VelbeNex.RevitInteractiveUtility;

using System.Windows.Forms;

using UIPreviewControl = Autodesk.Revit.UI.PreviewControl;

namespace BraleZa
{
    /// <summary>
    /// 视图中元素缩放功能.<br />
    /// <see cref="ElementsZoomUtility" />
    /// </summary>
    public class ElementsZoomController : ElementsZoomUtility
    {
        public ElementsZoomController()
        {
            LinkedDocHandler = LinkedDocumentHandler.Run;
        }
    }
}
