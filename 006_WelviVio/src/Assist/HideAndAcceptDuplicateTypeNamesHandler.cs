/*
 * Settles duplicate type name conflicts when Revit copies elements by always keeping the types
 * already in the destination document.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Forms = System.Windows.Forms;

namespace Assist
{
    #region Handler

    #region 重名类型处理

    internal class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
    {
        public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
        {
            // Copied elements then use the destination's same-named types, not the source's
            // definitions.
            return DuplicateTypeAction.UseDestinationTypes;
        }
    }

    #endregion

    #endregion
}
