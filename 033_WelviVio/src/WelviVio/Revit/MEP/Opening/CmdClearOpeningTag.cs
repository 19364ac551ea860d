/*
 * Deletes every family instance in the active document whose type name equals either of two fixed
 * tag type names, in one transaction, and reports success afterwards.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace WelviVio.Revit.MEP.Opening
{  
    [Transaction(TransactionMode.Manual)]   
    [Regeneration(RegenerationOption.Manual)]  
    public class CmdClearOpeningTag : IExternalCommand
    {
        public Result Execute(
                ExternalCommandData cmdData,
                ref string messages,        
                Autodesk.Revit.DB.ElementSet elements)
        {
            Autodesk.Revit.UI.UIApplication uiApp = cmdData.Application;
            Autodesk.Revit.ApplicationServices.Application appContext = uiApp.Application;
            Autodesk.Revit.UI.UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;
            Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(doc);
            // ToElements gathers the matches into a list before the loop starts, so deleting
            // elements during the loop does not disturb the enumeration.
            IList<Autodesk.Revit.DB.Element> elems = fec.OfClass(typeof(Autodesk.Revit.DB.FamilyInstance)).ToElements();
            Autodesk.Revit.DB.Transaction trans = new Autodesk.Revit.DB.Transaction(doc, "ClearOpeningTag");
            trans.Start();
            foreach (Autodesk.Revit.DB.Element elem in elems)
            {
                // The cast cannot yield null because the collector was filtered by FamilyInstance;
                // the type names must match exactly.
                if((elem as Autodesk.Revit.DB.FamilyInstance).Symbol.Name == "圆形标记" || (elem as Autodesk.Revit.DB.FamilyInstance).Symbol.Name == "y_圆形标记8")
                {
                    doc.Delete(elem.Id);
                }                        
            }
            trans.Commit();
            return Result.Succeeded;  
        }
  
        
    }
}
