/*
 * Opens the OpeningSet dialog modally and reports success once it closes, whatever the user chose;
 * only an exception from creating or showing it returns Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit.MEP.Opening
{ 
    [Transaction(TransactionMode.Manual)]    
    [Regeneration(RegenerationOption.Manual)]     
    public class CmdCreateOpeningSetting : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData cmdData,
          ref string messages,
          ElementSet elements)
        {
            Document cad = cmdData.Application.ActiveUIDocument.Document;

 
            try
            {
                OpeningSet openingSet = new OpeningSet();
                openingSet.ShowDialog();  
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }  
    
    } 
}
