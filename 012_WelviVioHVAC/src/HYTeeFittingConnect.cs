/*
 * Connects three ducts with a tee fitting of a type selected in a form. Unless the form hands
 * placement to Revit's own tool, the command loops. Each pass opens a transaction, takes three
 * picked ducts with their click points in matching order, asks HYDuctConnect.NewTeeFittingY to
 * build the tee, and commits. The loop has no exit of its own: a cancelled pick returns Succeeded
 * and other exceptions return Failed.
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
    /// Tee三通管件连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYTeeFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Held outside the try so that cleanup can close the transaction of the pass that was
            // running.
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
              
                //初始化—— ref Revit.DB.Reference
                Reference refer = null;
                //风管类的集合list
                IList<Duct> ducts = new List<Duct>();
                //点坐标
                IList<XYZ> xyzs = new List<XYZ>();
                //风管过滤器
                ISelectionFilter slecetFilter = new DuctSelectionFilter();
                
                HYDuctConnect hYDuctConnect = new HYDuctConnect();
                ILayForm layForm = new ILayForm(doc);
                // The form is opened with the tee label; a null type ends the command as
                // Cancelled.
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "三通");
                if (familySymbol == null)
                {
                    return Result.Cancelled;
                }

                string transName = "风管Tee管件";
                if (layForm.ductFittingFlag == 1)
                {
                    // Revit's interactive placement is used instead of the pick loop when
                    // ductFittingFlag is 1.
                    uidoc.PromptForFamilyInstancePlacement(familySymbol);
                }
                else
                {
                    #endregion
                    while (true)
                    {
                        //定义事务
                        tran = new Transaction(doc, transName);
                        // Started before any pick. If the user cancels midway, the finally block
                        // commits this transaction.
                        tran.Start();
                        ducts.Clear();
                        xyzs.Clear();

                        // The selection is reset before every pass so the prompts start from an
                        // empty selection.
                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter,"请选择第一根管道:");

                        Duct duct1 = doc.GetElement(refer) as Duct;
                        XYZ xyz1 = refer.GlobalPoint;
                        ducts.Add(duct1);
                        xyzs.Add(xyz1);

                        refer = sel.PickObject(ObjectType.Element, slecetFilter,"请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        XYZ xyz2 = refer.GlobalPoint;
                        ducts.Add(duct2);
                        xyzs.Add(xyz2);

                        // The third pick completes the lists: ducts and xyzs each hold three
                        // entries, with xyzs[i] the click point on ducts[i].
                        refer = sel.PickObject(ObjectType.Element, slecetFilter,"请选择第三根管道:");
                        Duct duct3 = doc.GetElement(refer) as Duct;
                        XYZ xyz3 = refer.GlobalPoint;
                        ducts.Add(duct3);
                        xyzs.Add(xyz3);

                        // On null a notice is shown. Either way the pass commits and the loop asks
                        // for the next three ducts.
                        FamilyInstance teeFy = hYDuctConnect.NewTeeFittingY(ducts, xyzs, familySymbol);
                        if (teeFy == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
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
                // Any exception other than cancellation ends as Failed, with the exception text
                // returned through message.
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
                    // After cancellation the pass's transaction is still Started and is committed
                    // here; a transaction in Error is rolled back.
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
