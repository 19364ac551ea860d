/*
 * Connects pairs of ducts with a concentric reducer fitting of a user-chosen type. The form is
 * shown with the reducer label. If it returns a type, either Revit's placement tool is started
 * with it, or a loop asks for two ducts per pass, calls HYDuctConnect.NewTransitionFitting with
 * them and the flag true, and commits each pass separately. Cancelling a pick leaves the loop, and
 * the command reports Succeeded.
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
    /// 同心渐缩管连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYTYDFFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Kept outside the try so that cleanup can see the transaction of the current pass.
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
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "同心渐缩管");
                if (familySymbol == null)
                {
                    return Result.Cancelled;
                }
                string transName = "同心渐缩管风管管件";
                // With ductFittingFlag equal to 1, the command only starts Revit's interactive
                // placement of the type and opens no transaction itself.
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
                        // Started before the picks, so each pass, including one cut short by a
                        // cancelled pick, commits as its own undo step.
                        tran.Start();
                        ducts.Clear();

                        // Resets the selection left from the previous pass before the next two
                        // picks.
                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第一根管道:");
                        Duct duct1 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct1);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        ducts.Add(duct2);
                        FamilyInstance yfitting = hYDuctConnect.NewTransitionFitting(ducts, true, familySymbol);
                        if (yfitting == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // The returned fitting is set to the type chosen in the form, then the
                            // document is regenerated so the change takes effect before the
                            // commit.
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
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any other exception, including the ArgumentNullException above, ends the command
                // as Failed with its text in message, which Revit shows to the user.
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
                    // Commits a transaction still open after cancellation; one in the Error state
                    // is rolled back instead.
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
