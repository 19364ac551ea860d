/*
 * Revit command that inverts the current selection within the active view. It collects every
 * non-type element in the view except electrical, mechanical and piping systems, then removes the
 * selected elements from that set. Finally it clears the selection and selects what remains, all
 * inside one transaction that is rolled back on any exception.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio.Revit;

namespace MelsaNor
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdInvertSelection : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            var transaction = (Transaction) null;

            try
            {
                if (cmdData == null) throw new ArgumentNullException();


                var doc = cmdData.Application.ActiveUIDocument.Document;
                transaction = new Transaction(doc);
                transaction.Start("反选");


                var docObjs = GetAllElementsInView(cmdData);
                var selection = cmdData.Application.ActiveUIDocument.Selection;
                var sel = selection.GetElementIds();
                foreach (var id in sel)
                {
                    var ele = doc.GetElementById(id);

                    // Selected elements that are not in the view set, such as the excluded
                    // systems, are skipped, so they end up unselected.
                    if (docObjs.Contains(ele))
                    {
                        docObjs.Erase(ele);
                    }
                }

                // The selection is cleared only after the inverted set is complete, so an
                // exception before this point leaves the original selection as it was.
                RevitVersionFuncs.ClearSelection(selection);

                foreach (Element ele in docObjs)
                {
                    RevitVersionFuncs.AddToSelection(selection, ele);
                }

                transaction.Commit();

                return Result.Succeeded;
            }
            catch (Exception e)
            {
                msg = e.Message;
                // Only a transaction that has started and not yet committed or rolled back is
                // rolled back.
                if ((transaction != null) && transaction.HasStarted() && !transaction.HasEnded())
                {
                    transaction.RollBack();
                }

                return Result.Failed;
            }
        }


        //视图中的所有图元集
        private ElementSet GetAllElementsInView(ExternalCommandData cmdData)
        {
            // Building the set through the application's creation helper gives an ElementSet,
            // which supports the Contains and Erase calls in Execute.
            var elementSet = cmdData.Application.Application.Create.NewElementSet();

            var collector = new FilteredElementCollector(cmdData.Application.ActiveUIDocument.Document,
                    cmdData.Application.ActiveUIDocument.ActiveView.Id)
                .WhereElementIsNotElementType();

            foreach (var element in collector.ToElements())
            {
                // The exact type is compared, so subclasses of these system types would still be
                // added to the set.
                if (element.GetType() == typeof(Autodesk.Revit.DB.Electrical.ElectricalSystem)
                    || element.GetType() == typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem)
                    || element.GetType() == typeof(Autodesk.Revit.DB.Plumbing.PipingSystem))
                {
                    continue;
                }
                else
                {
                    elementSet.Insert(element);
                }
            }

            return elementSet;
        }
    }
}
