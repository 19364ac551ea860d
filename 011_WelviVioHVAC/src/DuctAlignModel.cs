/*
 * Lets the user pick two ducts, passes them to HYDuctAlignment.judgeTwoDuctAlignmentModel and
 * shows the result as text. The work runs inside a transaction that is started before the picks
 * and committed after the message. A cancelled pick ends the command as Succeeded, and any other
 * exception ends it as Failed. The finally block rolls back any transaction still left open.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using WelviVio.Revit;
using Assist;
using PipeConnectOperation;
using WelviVio.Controls;
using WelviVio.HVAC;
using Autodesk.Revit.DB.Plumbing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so Execute must start and end
    /// its own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class DuctAlignModel : IExternalCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // This is declared outside the try so that finally can still reach it after an
            // exception.
            Transaction transaction = null;
            try
            {
                if (commandData == null)
                {
                    throw new ArgumentNullException("commandData");
                }
                UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
                Document document = activeUIDocument.Document;
                Autodesk.Revit.UI.Selection.Selection selection = activeUIDocument.Selection;
                Reference objects = null;
                RevitVersionFuncs.ClearSelection(selection);
                string transactionName = @"资学畊敳牤杮楼";
                transaction = new Transaction(document, transactionName);
                // The transaction is started before the picks, so a cancelled pick leaves it open
                // for finally to roll back.
                transaction.Start();
                List<Duct> list = new List<Duct>();
                List<XYZ> list2 = new List<XYZ>();
                ISelectionFilter selectionFilter = new DuctSelectionFilter();
                objects = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, selectionFilter, @"⭺⻥हഋᣔ摁粮捲随爊数桫穩杌捤畲⽰丆");
                // The `as` cast yields null rather than throwing when the element is not a Duct.
                Duct duct = document.GetElement(objects) as Duct;
                objects = selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, selectionFilter, @"⭺⻥हഋᣔߒ䂒᜔⵴杨捤⵴畲⾷Ⲩ");
                Duct d = document.GetElement(objects) as Duct;
                BelbeTec.Show(new HYDuctAlignment().judgeTwoDuctAlignmentModel(duct, d).ToString());
                transaction.Commit();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Revit raises this when the user escapes out of PickObject, and the command
                // treats that as a normal exit.
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                // After Commit the status is no longer Started, so a rollback happens only when an
                // exception or a cancel skipped the commit.
                if (transaction != null && TransactionStatus.Started == transaction.GetStatus())
                {
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Returns x multiplied by a fixed factor.
        /// </summary>
        private double function(double x)
        {
            return x * 0.0032808399;
        }
    }
}
