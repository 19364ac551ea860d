/*
 * Joins pairs of ducts with a take-off fitting whose family type comes from a form. After the
 * form, either Revit's placement tool takes the type, or a loop collects two ducts per pass
 * together with the points where each was clicked. Both lists are handed to
 * HYDuctConnect.NewTakeOffFitting. Each pass runs in its own transaction, and the loop runs until
 * a pick is cancelled.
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
    /// 斜接连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYTakeOffFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Declared before the try so that the catch and finally blocks can reach the
            // transaction opened by the latest pass.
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
                IList<XYZ> xyzs = new List<XYZ>();
                ISelectionFilter slecetFilter = new DuctSelectionFilter();
                HYDuctConnect hYDuctConnect = new HYDuctConnect();

                ILayForm layForm = new ILayForm(doc);
                // Null from the form ends the command as Cancelled; no transaction of this command
                // has been opened at that point.
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "斜接");
                if (familySymbol == null)
                {
                    return Result.Cancelled;
                }
                string transName = "斜接风管管件";
                if (layForm.ductFittingFlag == 1)
                {
                    uidoc.PromptForFamilyInstancePlacement(familySymbol);
                }
                else
                {
                    #endregion
                    while (true)
                    {
                        // A new transaction per pass keeps each created fitting a separate undo
                        // step.
                        tran = new Transaction(doc, transName);

                        tran.Start();
                        ducts.Clear();
                        // Both lists are cleared together so they stay index-aligned: after the
                        // picks, ducts[0] pairs with xyzs[0] and ducts[1] with xyzs[1].
                        xyzs.Clear();

                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第一根管道:");
                        Duct duct1 = doc.GetElement(refer) as Duct;
                        // GlobalPoint gives the point on the duct where the user clicked, which
                        // the take-off builder receives along with the duct.
                        XYZ xyz1 = refer.GlobalPoint;
                        ducts.Add(duct1);
                        xyzs.Add(xyz1);

                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        XYZ xyz2 = refer.GlobalPoint;
                        ducts.Add(duct2);
                        xyzs.Add(xyz2);

                        FamilyInstance takeOff1 = hYDuctConnect.NewTakeOffFitting(ducts, xyzs, familySymbol);

                        // On null a notice is shown and the transaction still commits, so the user
                        // can try another pair.
                        if (takeOff1 == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            takeOff1.Symbol = familySymbol;
                            doc.Regenerate();
                        }
                        tran.Commit();
                    }
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            { return Result.Succeeded; }
            catch (Exception ex)
            {
                // Rolls back an open transaction here; the finally block then sees it as no longer
                // Started and does nothing.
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
                        // Reached after a cancelled pick, this commits the transaction that the
                        // unfinished pass opened.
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
