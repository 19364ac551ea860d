/*
 * Offsets ducts interactively inside one transaction: the user sets distance, angle, direction and
 * mode in FormRoundBeamUseHand, then picks a duct whose clicked point becomes the base point for
 * HYDuctAlignment.NewPipePIANYI. In the "管线之间" mode a second pick at the same plan position gives
 * a reference point, the first duct is offset, and further parallel ducts can then be picked one
 * at a time and offset at the projections of the same two points. In the "绘制偏心参照弯" mode the second
 * click must be near the first in 3D; picking the same duct leads to the same kind of repeat loop,
 * while a different duct gets one call taking both ducts. The ref record variables carry values
 * from one NewPipePIANYI call to the next. All changes are committed together at the end, and
 * pressing Esc inside a repeat loop ends it normally.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Assist;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DuctSJAndPYNew : IExternalCommand
    {
        /// <summary>
        /// Returns Succeeded after committing, Cancelled when a pick outside a repeat loop is
        /// cancelled, and Failed with the exception text in message for any other error.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            if (null == commandData) { throw new ArgumentNullException("commandData"); }

            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

            List<ViewType> wantedViewTypeList = BradaDor.ListViewNeed(PublicEnumerator.AllViewCanDrawHVAC);
            // This check runs before a transaction exists, so a wrong view returns with nothing to
            // roll back.
            if (!BradaDor.ViewCheck(uiDoc, wantedViewTypeList, false, ""))
            {
                return Result.Cancelled;
            }

            Transaction tran = null;
            try
            {
                string strDuctalignment = "风道偏心";

                tran = new Transaction(doc, strDuctalignment);
                // This single transaction covers every offset made in the run and is committed
                // only once, after all picking ends.
                tran.Start();

                RevitVersionFuncs.ClearSelection(sel);

                // The same filter limits every pick in the command.
                ISelectionFilter DS1 = new DuctSelectionFilter();
                
                //透过指定属性修改偏移参数
                FormRoundBeamUseHand form = new FormRoundBeamUseHand();
                // When the dialog is not confirmed, nothing is picked and the empty transaction is
                // committed, returning Succeeded.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    //获取界面传来的数值
                    double disrecord = form.distance;
                    //选择第一个风道
                    Reference refe1 = sel.PickObject(ObjectType.Element, DS1
                        , "选择要偏移的风道"
                        );
                    Duct pipe0 = doc.GetElement(refe1) as Duct;
                    // HYPiping wraps the duct for the connector origins, projections and on-curve
                    // checks used below.
                    HYPiping<Duct> h1 = new HYPiping<Duct>(pipe0);
                    // The clicked point, not a connector, is the base point of the first offset
                    // and is projected onto every later duct.
                    XYZ xyz1 = refe1.GlobalPoint;
                    
                    //管线之间的偏心
                    if (form.model == "管线之间")
                    {
                        //获取历史记录偏心点
                        ObmeMex l1 = new ObmeMex(h1.StartConnector.Origin, h1.EndConnector.Origin);
                        XYZ xyz3 = null;

                        while (true)
                        {
                            //选择第二个风道
                            Reference ref3 = sel.PickObject(ObjectType.Element, DS1, 
                                "选择参照风道"
                                );

                            //选择第二根风道后的点作为历史记录点
                            xyz3 = ref3.GlobalPoint;
                            //将其设定成与第一个风道全局点的z轴同一水平，以排除有坡度的情况，如果不排除则会导致相对位置不精准
                            XYZ xyzRecord = new XYZ(xyz3.X, xyz3.Y, xyz1.Z);

                            //z轴坐标相等时，如果得到的值小于0.06561679790026247，则合格（程序停止并偏心），否则要求重新选取
                            if (xyzRecord.DistanceTo(xyz1) >= 0.06561679790026247)
                            {
                                // Example: clicks at (0,0,10) and (0.05,0,9.5) are compared as
                                // (0,0,10) and (0.05,0,10), which are 0.05 apart and below the
                                // tolerance, so they are accepted; a larger plan gap lands here
                                // and the loop asks for the pick again.
                                WelviVio.Controls.BelbeTec.Show(
                                    "请选中相同位置的管道"
                                    );
                            }
                            else
                            {
                                // One HYDuctAlignment and one set of record variables serve the
                                // whole mode; because the same variables are passed by ref, each
                                // NewPipePIANYI call sees the values left by the previous one.
                                HYDuctAlignment duct = new HYDuctAlignment();

                                double _line_record = 0;
                                XYZ _point_record = XYZ.Zero;
                                bool _isrecord_make = false;
                                // Offsets the first duct using xyz1 as base point and xyz3 as
                                // reference point, with the dialog's distance, angle and direction
                                // values.
                                duct.NewPipePIANYI(pipe0, xyz1/*偏移基点*/, form.distance, form.angle, form.SJORPY, xyz3, ref _line_record, ref _point_record, ref _isrecord_make);

                                // Each pass handles one more duct; pressing Esc raises
                                // OperationCanceledException, which is caught below to break out,
                                // and the break after this loop then leaves the pick loop so the
                                // transaction gets committed.
                                while (true)
                                {
                                    try
                                    {
                                        //选择第二根管道
                                        Reference refe3 = sel.PickObject(ObjectType.Element, DS1, 
                                            "选择要重新偏心的风道"
                                            );
                                        Duct ductaModify = doc.GetElement(refe3) as Duct;
                                        HYPiping<Duct> h2 = new HYPiping<Duct>(ductaModify);
                                        ObmeMex l2 = new ObmeMex(h2.StartConnector.Origin, h2.EndConnector.Origin);

                                        // Projecting the two original points onto the newly picked
                                        // duct puts its offset at the position matching the first
                                        // duct's.
                                        XYZ pointB = h2.GetProject(xyz1, true);
                                        XYZ pointE = h2.GetProject(xyz3, true);

                                        // l1 runs through the first duct's two connector origins;
                                        // a duct not parallel to it within 0.0001 gets a notice,
                                        // and the loop asks for another pick.
                                        if (l1.IsParallel(l2.Line, 0.0001))
                                        {
                                            //判断是否为水平上的平行风道
                                            if (form.SJORPY == "水平上")
                                            {
                                               HYCreatePipeHelper hydcph = new HYCreatePipeHelper();
                                                // disrecord holds the dialog's distance as first
                                                // read, and its sign below decides which way pointB
                                                // is moved.
                                                form.distance = disrecord;
                                               // projectdistance is the distance from the first
                                               // duct's line to pointB. With that line from (0,0,0)
                                               // to (10,0,0), pointB at (5,2,0) and pointE at
                                               // (3,2,0), it is 2 and the unit vector of pointB
                                               // minus pointE is (1,0,0), so pointB becomes (7,2,0)
                                               // or (3,2,0).
                                               double projectdistance = l1.Line.Distance(pointB);
                                               // The sign of the entered distance and the side test
                                               // on the picked duct's start point together choose
                                               // which way along the duct the base point moves.
                                               if (disrecord > 0)
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h2.StartConnector.Origin))
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {

                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h2.StartConnector.Origin))
                                                        {
                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;

                                                        }
                                                    }
                                                    
                                                }
                                            
                                            //如果参照点和被操作点在被操作风道上，执行偏心操作
                                            if (h2.IsPointOnPipingCurve(pointB) && h2.IsPointOnPipingCurve(pointE))
                                            {
                                                // This runs only when both projected points lie on
                                                // the picked duct's curve; otherwise a notice is
                                                // shown and the duct is left unchanged. It uses the
                                                // same overload as the first offset, with the
                                                // projected points and the shared record variables.
                                                duct.NewPipePIANYI(ductaModify, pointB, form.distance, form.angle, form.SJORPY, pointE, ref _line_record, ref _point_record, ref _isrecord_make);
                                            }
                                            else
                                            {
                                                WelviVio.Controls.BelbeTec.Show(
                                                    "点选位置错误，请点选到风道上"
                                                    );
                                            }
                                        }
                                        else
                                        {
                                            //如果不是平行则提示
                                            WelviVio.Controls.BelbeTec.Show(
                                                "选择的两根风道不平行"
                                                );
                                        }
                                    }
                                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                    {
                                        break;
                                    }
                                }
                                // Leaves the pick loop once the repeat loop has ended, so
                                // execution continues to the commit.
                                break;
                            }
                        }
                    }

                    //绘制偏心参照弯
                    if (form.model == "绘制偏心参照弯")
                    {
                        Reference ref3 = null;
                        //暂存的偏心点
                        XYZ xyz3 = null;
                        while (true)
                        {
                            //选择偏心点
                            ref3 = sel.PickObject(ObjectType.Element, DS1, 
                                "选择需偏心的风道"
                                );
                            xyz3 = ref3.GlobalPoint;
                            // Unlike the other mode, Z is not flattened here, so the second click
                            // must lie within the tolerance of the first in all three coordinates.
                            if (xyz3.DistanceTo(xyz1) >= 0.06561679790026247)
                            {
                                WelviVio.Controls.BelbeTec.Show(
                                    "请选中相同位置的管道"
                                    );
                            }
                            else
                            {
                                break;
                            }
                        }
                        // The second click may hit the first duct again or a different duct at
                        // that spot; the Id comparison below chooses the path.
                        Duct pipe2 = doc.GetElement(ref3) as Duct;
                        HYPiping<Duct> h2 = new HYPiping<Duct>(pipe2);
                        ObmeMex l1 = new ObmeMex(h1.StartConnector.Origin, h1.EndConnector.Origin);
                        HYDuctAlignment duct = new HYDuctAlignment();
                        double _line_record = 0;
                        XYZ _point_record = XYZ.Zero;
                        bool _isrecord_make = false;
                        if (pipe0.Id == pipe2.Id)
                        {
                            // This overload takes the two points before the distance, unlike the
                            // call in the "管线之间" mode.
                            duct.NewPipePIANYI(pipe0, xyz1/*偏移基点*/, xyz3, form.distance, form.angle, form.SJORPY, ref _line_record, ref _point_record, ref _isrecord_make);
                            while (true)
                            {
                                try
                                {
                                    //选择要偏心的参照管道
                                    Reference refe = sel.PickObject(ObjectType.Element, DS1, 
                                        "选择要重新偏心的风道"
                                        );
                                    Duct q1 = doc.GetElement(refe) as Duct;
                                    HYPiping<Duct> h3 = new HYPiping<Duct>(q1);
                                    ObmeMex l2 = new ObmeMex(h3.StartConnector.Origin, h3.EndConnector.Origin);
                                    XYZ pointB = h3.GetProject(xyz1, true);
                                    XYZ pointE = h3.GetProject(xyz3, true);
                                    // Uses the same parallel test, horizontal shift and on-curve
                                    // check as the other mode, measured against the first duct's
                                    // line l1.
                                    if (l1.IsParallel(l2.Line, 0.0001))
                                    {
                                        //判断是否为水平上的平行风道                                        
                                        if (form.SJORPY == "水平上")
                                        {
                                            HYCreatePipeHelper hydcph = new HYCreatePipeHelper();
                                            form.distance = disrecord;
                                            double projectdistance = l1.Line.Distance(pointB);
                                                if (disrecord > 0)
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h3.StartConnector.Origin))
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {

                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (hydcph.judgePointIsAnotherLine(l1.Line, h3.StartConnector.Origin))
                                                        {
                                                            pointB = pointB - (pointB - pointE).Normalize() * projectdistance;
                                                        }
                                                        else
                                                        {
                                                            pointB = pointB + (pointB - pointE).Normalize() * projectdistance;

                                                        }
                                                    }
                                                    
                                                }

                                        //如果参照点和被操作点在被操作风道上，执行偏心操作
                                        if (h3.IsPointOnPipingCurve(pointB) && h3.IsPointOnPipingCurve(pointE))
                                        {
                                            // Offsets each further duct between its two projected
                                            // points, passing the same record variables as the
                                            // first call.
                                            duct.NewPipePIANYI(q1, pointB, pointE, form.distance, form.angle, form.SJORPY, ref _line_record, ref _point_record, ref _isrecord_make);
                                        }
                                        else
                                        {
                                            WelviVio.Controls.BelbeTec.Show(
                                                "点选位置错误，请点选到风道上"
                                                );
                                        }
                                    }
                                    else
                                    {
                                        //如果不是平行则提示
                                        WelviVio.Controls.BelbeTec.Show(
                                            "选择的两根风道不平行"
                                            );
                                    }
                                }
                                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With two different ducts, a single call receives both ducts and both
                            // points without record variables, and no repeat loop follows.
                            duct.NewPipePIANYI(pipe0, xyz1, pipe2, xyz3, form.distance, form.angle, form.SJORPY);
                        }
                    }
                }

                // Reached after either mode, after a repeat loop ends with Esc, or when the dialog
                // was dismissed or the mode matched neither string.
                tran.Commit();

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancel outside the repeat loops, such as at the first pick, lands here, and
                // the finally block then rolls back the whole run.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                message = ex.Message;

                return Result.Failed;
            }
            finally
            {
                //出错后善后处理
                if (TransactionStatus.Started == tran.GetStatus())
                {
                    // After a commit the status is no longer Started, so this rollback happens
                    // only when an exception ended the run.
                    tran.RollBack();
                }
            }
        }
    }
}
