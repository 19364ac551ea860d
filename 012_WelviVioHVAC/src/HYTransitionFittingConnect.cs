/*
 * Connects pairs of ducts with a transition fitting of a type chosen in a form. When the form does
 * not hand placement to Revit's own tool, a loop asks for two ducts per pass. It passes them, with
 * the flag true, to HYDuctConnect.NewTransitionFitting and commits each pass in its own
 * transaction until a pick is cancelled.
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
    /// 变径连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYTransitionFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Kept outside the try so that the catch and finally blocks can act on the transaction
            // of the latest pass.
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
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "变径");
                if (familySymbol == null)
                {
                    // No type from the form means no transaction was opened, so the command
                    // returns Cancelled at once.
                    return Result.Cancelled;
                }
                string transName = "变径风管管件";
                if (layForm.ductFittingFlag == 1)
                {
                    uidoc.PromptForFamilyInstancePlacement(familySymbol);
                }
                else
                {
                    #endregion
                    while (true)
                    {
                        // Opened before the picks, so a cancelled pick leaves it Started for the
                        // finally block to commit.
                        tran = new Transaction(doc, transName);
                        tran.Start();
                        // Cleared so that the builder gets only the two ducts picked in this pass.
                        ducts.Clear();
                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第一根管道:");
                        Duct duct1 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct1);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct2);
                        // Receives the two ducts in pick order together with the flag true; a null
                        // result triggers the notice below.
                        FamilyInstance yfitting = hYDuctConnect.NewTransitionFitting(ducts, true, familySymbol);
                        if (yfitting == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // The fitting is set to the type chosen in the form, and the document
                            // is regenerated before the pass commits.
                            yfitting.Symbol = familySymbol;
                            doc.Regenerate();
                        }
                        tran.Commit();
                    }
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Cancelling a pick is the loop's normal exit and is reported as success.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Other exceptions report their text through message and roll back an open
                // transaction, so the finally block finds nothing Started.
                message = ex.Message;
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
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
