/*
 * Lets the user connect pairs of ducts through HYDuctConnect.NewLHWFitting, using a family type
 * chosen in a form. After the form, the command either hands the type to Revit's placement tool or
 * loops. Each pass opens a transaction, takes two picked ducts, builds the fitting instances and
 * commits. Picking continues until the user cancels, which ends the command as Succeeded.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using Assist;

namespace WelviVio.HVAC
{
    /// <summary>
    /// LHW管件连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYLHWFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Declared before the try so that cleanup can reach the transaction opened by the most
            // recent pass of the loop.
            Transaction tran = null;
            try
            {
                #region 判断version、doc、file等重要的数值
                if (commandData == null)
                {
                    throw new ArgumentNullException("commandData");
                }

                UIApplication application = commandData.Application;
                UIDocument uidoc = application.ActiveUIDocument;
                Document doc = uidoc.Document;
                Selection sel = uidoc.Selection;
                Reference refer = null;
                IList<Duct> ducts = new List<Duct>();
                ISelectionFilter slecetFilter = new DuctSelectionFilter();
                HYDuctConnect hYDuctConnect = new HYDuctConnect();

                ILayForm layForm = new ILayForm(doc);
                // The form returns the family type to use; a null result ends the command as
                // Cancelled without opening any transaction.
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "弯头");
                if (familySymbol == null)
                {
                    return Result.Cancelled;
                }
                string transName = "LHW风管管件";
                if (layForm.ductFittingFlag == 1)
                {
                    uidoc.PromptForFamilyInstancePlacement(familySymbol);
                }
                else
                {
                #endregion
                    while (true)
                    {
                        tran = new Transaction(doc, transName);
                        tran.Start();
                        // Emptied on each pass so that the builder receives exactly the two ducts
                        // picked in this pass.
                        ducts.Clear();

                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第一根管道:");
                        Duct duct1 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct1);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct2);
                        // Returns a list of instances or null. On null a notice is shown, but the
                        // transaction is still committed so the loop can continue.
                        IList<FamilyInstance> yfitting1 = hYDuctConnect.NewLHWFitting(ducts, true, familySymbol);
                        if (yfitting1 == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Regenerates so the new instances are updated in the model before the
                            // commit.
                            doc.Regenerate();
                        }
                        tran.Commit();
                    }
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // PickObject throws this when the user cancels. This is the loop's normal exit,
                // and the finally block commits the transaction opened for the unfinished pass.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // A started transaction is rolled back before reporting, so the finally block
                // finds it no longer Started and leaves it alone.
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                if (tran != null)
                {
                    TransactionStatus status = new TransactionStatus();
                    status = tran.GetStatus();
                    if (status == TransactionStatus.Started)
                    {
                        tran.Commit();
                    }
                    else if (status == TransactionStatus.Error)
                    {
                        tran.RollBack();
                    }
                }
            }
        }
    }
}
