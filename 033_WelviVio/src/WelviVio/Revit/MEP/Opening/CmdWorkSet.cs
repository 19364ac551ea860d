/*
 * Looks up the active workset through the document's workset table and either shows its Owner or,
 * when the lookup yields null, returns Failed with a message for Revit to display.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;

namespace WelviVio.Revit.MEP.Opening
{
    [Transaction(TransactionMode.Manual)]    
    [Regeneration(RegenerationOption.Manual)]     
    public class CmdWorkSet : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData cmdData,
          ref string messages,
          ElementSet elements)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;

            // Shows the owner of the active workset; a document that is not workshared
            // may have none.
            Workset workset = GetActiveWorkset(doc);
            if (workset == null)
            {
                messages = "The document is not workshared.";
                return Result.Failed;
            }
            MessageBox.Show(workset.Owner); 

            return Result.Succeeded;
        }

        /// <summary>
        /// Reads the active workset id from the workset table and resolves it in the same table;
        /// Execute treats a null result as a document that is not workshared.
        /// </summary>
        public Workset GetActiveWorkset(Document doc)
        {
            WorksetTable table = doc.GetWorksetTable();
            WorksetId activeWorksetId = table.GetActiveWorksetId();
            return table.GetWorkset(activeWorksetId);  
        }
    } 
}
