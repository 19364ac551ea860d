/*
 * Lets the user join pairs of ducts with elbow fittings in Revit. A form supplies the family type.
 * Then either Revit's own placement tool takes over, or a loop repeatedly asks for two ducts and
 * passes them, with their click points, to HYDuctConnect.NewElbowFitting, each pair inside its own
 * transaction. The loop has no exit of its own: a cancelled pick ends it with Succeeded, and any
 * other exception ends it with Failed.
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
    /// 弯头连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYElbowFittingConnect : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Declared outside the try so that the catch and finally blocks can inspect and close
            // whichever transaction the loop opened last.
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
                //重新连接风管的类
                HYDuctConnect hYDuctConnect = new HYDuctConnect();

                ILayForm layForm = new ILayForm(doc);
                // A null result means the form produced no type, so the command ends as Cancelled
                // before any transaction exists.
                FamilySymbol familySymbol = layForm.LayDuctFittingFormShow(doc, "弯头");
                if (familySymbol == null)
                {
                    return Result.Cancelled;
                }
                //定义事务
                string transName = "弯头风管管件";
                // When the form sets ductFittingFlag to 1, placement is left to Revit's
                // interactive tool and this command opens no transaction of its own.
                if (layForm.ductFittingFlag == 1)
                {
                    uidoc.PromptForFamilyInstancePlacement(familySymbol);
                }
                else
                {
                    #endregion
                    while (true)
                    {
                        // The transaction is started before the picks, so cancelling a pick leaves
                        // it Started, and the finally block then commits it.
                        tran = new Transaction(doc, transName);

                        tran.Start();
                        //重新添加风管前先清空风管集和点坐标集
                        ducts.Clear();
                        xyzs.Clear();

                        RevitVersionFuncs.ClearSelection(sel);
                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第一根管道:");
                        Duct duct1 = doc.GetElement(refer) as Duct;
                        // GlobalPoint is where the duct was clicked. xyzs stays index-aligned with
                        // ducts, so xyzs[1] is the click on ducts[1], and the elbow builder
                        // receives both lists together.
                        XYZ xyz1 = refer.GlobalPoint;
                        ducts.Add(duct1);
                        xyzs.Add(xyz1);

                        refer = sel.PickObject(ObjectType.Element, slecetFilter, "请选择第二根管道:");
                        Duct duct2 = doc.GetElement(refer) as Duct;
                        XYZ xyz2 = refer.GlobalPoint;
                        ducts.Add(duct2);
                        xyzs.Add(xyz2);

                        FamilyInstance elbow1 = hYDuctConnect.NewElbowFitting(ducts, xyzs, familySymbol);

                        if (elbow1 == null)
                        {
                            MessageBox.Show("无法为这两个图元创建连接件。", "HYRevit提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Assigns the type chosen in the form to the returned elbow, then
                            // regenerates so the change is applied before the commit.
                            elbow1.Symbol = familySymbol;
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
                message = ex.Message;
                // Rolling back here leaves the transaction RolledBack, so the finally block skips
                // it.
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
