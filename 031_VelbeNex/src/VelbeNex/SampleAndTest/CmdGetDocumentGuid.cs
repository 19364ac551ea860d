/*
 * Revit command that asks DocumentUtilityMethod.TryGetDocumentGuid for the active document's GUID,
 * then discards both the GUID and the success flag and always returns Succeeded.
 */
using VelbeNex.DocumentUtiltiy;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    public class CmdGetDocumentGuid : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;

            string guid = null;
            DocumentUtilityMethod.TryGetDocumentGuid(doc, out guid);

            return Result.Succeeded;
        }
    }
}
