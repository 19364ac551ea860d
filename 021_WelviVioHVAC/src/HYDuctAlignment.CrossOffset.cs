/*
 * Builds a raised or lowered crossing in four ducts at once. Each duct is split at its picked
 * point, the piece on one side is moved vertically by the offset distance, a new connecting duct
 * is drawn between the two cut points, and elbows join the three pieces. NewDuctPIANYICross checks
 * the distance and the existing offsets before it opens a sub-transaction, then makes all model
 * edits inside it so a later check can roll them back. Ducts one and two pick their sides from
 * each other's picked points, while ducts three and four use the family instance's location point.
 * Rotate90 swaps a new duct's width and height when the wrapper of the kept piece reports it
 * should.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using WelviVio.Revit;
using LocalStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public partial class HYDuctAlignment
    {
        /// <summary>
        /// 风管定义高差、角度连接
        /// </summary>
        /// <param name="pipe1">管1</param>
        /// <param name="ptPick1">拾取点管1</param>
        /// <param name="pipe2">管2</param>
        /// <param name="ptPick2">拾取点管2</param>
        /// <param name="pipe3">管3</param>
        /// <param name="ptPick3">拾取点管3</param>
        /// <param name="pipe4">管4</param>
        /// <param name="ptPick4">拾取点管4</param>
        /// <param name="distance">错开距离平面</param>
        /// <param name="angle">角度</param>
        /// <param name="familyInstance">{特定风管错位}立管</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void  NewDuctPIANYICross(Duct pipe1, XYZ ptPick1, Duct pipe2, XYZ ptPick2, Duct pipe3, XYZ ptPick3, Duct pipe4, XYZ ptPick4, double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {

            // 获取文档对象
            Document doc = pipe1.Document;

            // 创建子事务
            SubTransaction transaction = new SubTransaction(doc);

            // The minimum offset is three times the first duct's size as returned by
            // GetDiameterOrHeight, and only pipe1 sets this limit even though four ducts are
            // moved.
            if (Math.Abs(distance) < 3 * GetDiameterOrHeight(pipe1))
            {
                // Yes raises the distance to the minimum, No keeps the short distance, and any
                // other answer, such as Cancel, leaves before anything is changed.
                DialogResult result = AskYesNoCancel(Strings.x8uYnZuJJS(946));
                if (result == DialogResult.Yes)
                {
                    // The sign is kept so the up or down choice made later still follows the
                    // input; for example, with a size of 0.5 and a distance of -1, distance
                    // becomes -1.5.
                    if (distance < 0)
                    {
                        distance = -3 * GetDiameterOrHeight(pipe1);
                    }
                    else
                    {
                        distance = 3 * GetDiameterOrHeight(pipe1);
                    }
                }
                else if (result != DialogResult.No)
                {
                    return;
                }
            }
            Parameter distance_param1 = pipe1.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM); // 管1偏移参数
            Parameter distance_param2 = pipe2.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM); // 管2偏移参数
            Parameter distance_param3 = pipe3.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM); // 管3偏移参数
            Parameter distance_param4 = pipe4.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM); // 管4偏移参数
            // && binds tighter than ||, so a duct passes only when its offset is not stored as a
            // double or is zero or negative; one positive offset stops the command before the
            // sub-transaction starts.
            if (distance_param1.StorageType == StorageType.Double && distance_param1.AsDouble() > 0 || distance_param2.StorageType == StorageType.Double && distance_param2.AsDouble() > 0 || distance_param3.StorageType == StorageType.Double && distance_param3.AsDouble() > 0 || distance_param4.StorageType == StorageType.Double && distance_param4.AsDouble() > 0)
            {
                BelbeTec.Show(Strings.x8uYnZuJJS(958));
                return;
            }

            try
            {
                // The sub-transaction opens only after the input checks, so the returns above
                // leave it unstarted and also never reach the finally block below.
                transaction.Start();
                // All six pairs are compared, so the four ducts must be four distinct elements.
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe1.Id != pipe4.Id && pipe2.Id != pipe3.Id && pipe2.Id != pipe4.Id && pipe3.Id != pipe4.Id)
                {
                    HYPiping<Duct> aduct = new HYPiping<Duct>(pipe1, ptPick1);
                    HYPiping<Duct> bduct = new HYPiping<Duct>(pipe2, ptPick2);
                    HYPiping<Duct> cduct = new HYPiping<Duct>(pipe3, ptPick3);
                    HYPiping<Duct> dduct = new HYPiping<Duct>(pipe4, ptPick4);

                    // Projects each pick point onto its duct's curve; these projections become the
                    // split points and the lower ends of the connecting ducts.
                    XYZ prjpoint1 = aduct.GetProject(ptPick1);
                    XYZ prjpoint2 = bduct.GetProject(ptPick2);
                    XYZ prjpoint3 = cduct.GetProject(ptPick3);
                    XYZ prjpoint4 = dduct.GetProject(ptPick4);
                    XYZ updirectPortpoint = new XYZ(100, 100, 100);
                    if (aduct.IsPointOnPipingCurve(updirectPortpoint))
                    {
                        updirectPortpoint = new XYZ(177, 258, 0);
                    }
                    XYZ prjudpoint = aduct.GetProject(updirectPortpoint, false);
                    XYZ updir = (new XYZ(updirectPortpoint.X, updirectPortpoint.Y, prjudpoint.Z) - prjudpoint).Normalize();
                    XYZ testpoint = aduct.StartConnector.Connector.Origin + updir * 10;
                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(aduct.GetLocationCurve() as Line, testpoint))
                    {
                        updir = -1 * updir.Normalize();
                    }
                    XYZ offsetdir = null;
                    // A zero distance falls into the else branch and gives a downward direction.
                    if (distance > 0)
                    {
                        offsetdir = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        offsetdir = new XYZ(0, 0, -1);
                    }



                    //在拾取点处拆分4根风管

                    List<Duct> listduct1 = aduct.Separate(prjpoint1);
                    // The first piece of each list is read with ElementAt(1) below, so each split
                    // must return at least two pieces or an exception is thrown and handled by the
                    // catch block.
                    List<Duct> listduct2 = bduct.Separate(prjpoint2);
                    List<Duct> listduct3 = cduct.Separate(prjpoint3);
                    List<Duct> listduct4 = dduct.Separate(prjpoint4);


                    Duct ductline11 = null;
                    Duct ductline12 = null;
                    Duct ductline21 = null;
                    Duct ductline22 = null;
                    Duct ductline31 = null;
                    Duct ductline32 = null;
                    Duct ductline41 = null;
                    Duct ductline42 = null;

                    //按风管中点到参考点的距离区分拆分后的两段
                    if (DuctMidPoint(listduct1.ElementAt(0)).DistanceTo(prjpoint1) + DuctMidPoint(listduct1.ElementAt(0)).DistanceTo(prjpoint2) > DuctMidPoint(listduct1.ElementAt(1)).DistanceTo(prjpoint1) + DuctMidPoint(listduct1.ElementAt(1)).DistanceTo(prjpoint2))
                    {
                        // The piece whose midpoint has the larger summed distance to both
                        // projected points is the outer piece, kept in place as ductline11, and
                        // the nearer piece, ductline12, is the one moved; with sums of 12 and 5,
                        // the first piece is the outer one.
                        ductline11 = listduct1.ElementAt(0);
                        ductline12 = listduct1.ElementAt(1);
                    }
                    else
                    {
                        ductline11 = listduct1.ElementAt(1);
                        ductline12 = listduct1.ElementAt(0);
                    }

                    if (DuctMidPoint(listduct2.ElementAt(0)).DistanceTo(prjpoint2) + DuctMidPoint(listduct2.ElementAt(0)).DistanceTo(prjpoint1) > DuctMidPoint(listduct2.ElementAt(1)).DistanceTo(prjpoint2) + DuctMidPoint(listduct2.ElementAt(1)).DistanceTo(prjpoint1))
                    {


                        ductline21 = listduct2.ElementAt(0);
                        ductline22 = listduct2.ElementAt(1);
                    }
                    else
                    {
                        ductline21 = listduct2.ElementAt(1);
                        ductline22 = listduct2.ElementAt(0);
                    }

                    // Ducts 3 and 4 measure against their own projection plus the family
                    // instance's location point; if Location is not a LocationPoint the cast gives
                    // null and the call throws.
                    if (DuctMidPoint(listduct3.ElementAt(0)).DistanceTo(prjpoint3) + DuctMidPoint(listduct3.ElementAt(0)).DistanceTo(((familyInstance.Location as LocationPoint)).Point) > DuctMidPoint(listduct3.ElementAt(1)).DistanceTo(prjpoint3) + DuctMidPoint(listduct3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        ductline31 = listduct3.ElementAt(0);
                        ductline32 = listduct3.ElementAt(1);
                    }
                    else
                    {
                        ductline31 = listduct3.ElementAt(1);
                        ductline32 = listduct3.ElementAt(0);
                    }

                    if (DuctMidPoint(listduct4.ElementAt(0)).DistanceTo(prjpoint4) + DuctMidPoint(listduct4.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > DuctMidPoint(listduct4.ElementAt(1)).DistanceTo(prjpoint4) + DuctMidPoint(listduct4.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        ductline41 = listduct4.ElementAt(0);
                        ductline42 = listduct4.ElementAt(1);
                    }
                    else
                    {
                        ductline41 = listduct4.ElementAt(1);
                        ductline42 = listduct4.ElementAt(0);
                    }


                    // Only the inner pieces are collected, so a single MoveElements call shifts
                    // all four together.
                    List<ElementId> listduct = new List<ElementId>();
                    listduct.Add(ductline12.Id);
                    listduct.Add(ductline22.Id);
                    listduct.Add(ductline32.Id);
                    listduct.Add(ductline42.Id);
                    // 将4段风管沿偏移方向移动
                    distance = Math.Abs(distance);
                    // distance is made positive because the direction is already held in
                    // offsetdir; Regenerate refreshes the moved geometry before its curves are
                    // read below.
                    ElementTransformUtils.MoveElements(doc, listduct, offsetdir * Math.Abs(distance));
                    doc.Regenerate();
                    Duct ductline1 = null;
                    Duct ductline2 = null;
                    Duct ductline3 = null;
                    Duct ductline4 = null;

                    XYZ lineportPoint1 = null;
                    XYZ lineportPoint2 = null;
                    XYZ lineportPoint3 = null;
                    XYZ lineportPoint4 = null;


                    // This is an exact floating-point comparison, so only an angle passed as
                    // exactly Math.PI / 2 takes the vertical branch; angles are in radians.
                    if (angle == Math.PI / 2)
                    {
                        // Each connecting duct runs straight up or down from the cut point by the
                        // offset distance.
                        lineportPoint1 = prjpoint1 + offsetdir * Math.Abs(distance);
                        lineportPoint2 = prjpoint2 + offsetdir * Math.Abs(distance);
                        lineportPoint3 = prjpoint3 + offsetdir * Math.Abs(distance);
                        lineportPoint4 = prjpoint4 + offsetdir * Math.Abs(distance);
                        // 创建新风管
                        ductline1 = BradaDor.NewDuct(ductline11, prjpoint1, lineportPoint1);
                        ductline2 = BradaDor.NewDuct(ductline21, prjpoint2, lineportPoint2);
                        ductline3 = BradaDor.NewDuct(ductline31, prjpoint3, lineportPoint3);
                        ductline4 = BradaDor.NewDuct(ductline41, prjpoint4, lineportPoint4);
                        HYPiping<Duct> aduct1 = new HYPiping<Duct>(ductline11);
                        HYPiping<Duct> bduct1 = new HYPiping<Duct>(ductline21);
                        HYPiping<Duct> cduct1 = new HYPiping<Duct>(ductline31);
                        HYPiping<Duct> dduct1 = new HYPiping<Duct>(ductline41);
                        // BeRotateDuct on the kept piece decides whether Rotate90 swaps the new
                        // vertical duct's width and height.
                        if (aduct1.BeRotateDuct(ductline1))
                        {
                            Rotate90(doc, ductline1);
                        }
                        if (bduct1.BeRotateDuct(ductline2))
                        {
                            Rotate90(doc, ductline2);
                        }
                        if (cduct1.BeRotateDuct(ductline3))
                        {
                            Rotate90(doc, ductline3);
                        }
                        if (dduct1.BeRotateDuct(ductline4))
                        {
                            Rotate90(doc, ductline4);
                        }

                    }
                    else
                    {
                        // The top end is also shifted horizontally by |distance| / tan(angle)
                        // along the moved piece, pointing away from the cut point. With distance 2
                        // and angle π/4 the shift is 2, so the new duct rises 2 and runs 2; with
                        // π/3 it runs about 1.155.
                        lineportPoint1 = prjpoint1 + offsetdir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * ((BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductline12, prjpoint1)).Normalize());
                        lineportPoint2 = prjpoint2 + offsetdir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * ((BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductline22, prjpoint2)).Normalize());
                        lineportPoint3 = prjpoint3 + offsetdir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * ((BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductline32, prjpoint3)).Normalize());
                        lineportPoint4 = prjpoint4 + offsetdir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * ((BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductline42, prjpoint4)).Normalize());
                        // 创建新风管
                        ductline1 = BradaDor.NewDuct(ductline11, prjpoint1, lineportPoint1);
                        ductline2 = BradaDor.NewDuct(ductline21, prjpoint2, lineportPoint2);
                        ductline3 = BradaDor.NewDuct(ductline31, prjpoint3, lineportPoint3);
                        ductline4 = BradaDor.NewDuct(ductline41, prjpoint4, lineportPoint4);
                    }

                    HYPiping<Duct> aduct2 = new HYPiping<Duct>(ductline12);
                    HYPiping<Duct> bduct2 = new HYPiping<Duct>(ductline22);
                    HYPiping<Duct> cduct2 = new HYPiping<Duct>(ductline32);
                    HYPiping<Duct> dduct2 = new HYPiping<Duct>(ductline42);


                    // Each top end should lie on its moved piece's curve; if any does not, the
                    // user may go on anyway or roll back everything done in this sub-transaction.
                    if (!aduct2.IsPointOnPipingCurve(lineportPoint1) || !bduct2.IsPointOnPipingCurve(lineportPoint2) || !cduct2.IsPointOnPipingCurve(lineportPoint3) || !dduct2.IsPointOnPipingCurve(lineportPoint4))
                    {
                        if (MessageBox.Show(Strings.x8uYnZuJJS(986), Strings.x8uYnZuJJS(768), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            transaction.RollBack();
                            return;
                        }
                    }
                    // Each duct gets two elbows: one joins the kept piece to the connecting duct
                    // at the cut point, the other joins the connecting duct to the moved piece at
                    // its top end; prjpoint is passed as the last point in both calls.
                    ConnectDuctsWithElbow(ductline11, ductline1, prjpoint1, prjpoint1);
                    ConnectDuctsWithElbow(ductline1, ductline12, lineportPoint1, prjpoint1);

                    ConnectDuctsWithElbow(ductline21, ductline2, prjpoint2, prjpoint2);
                    ConnectDuctsWithElbow(ductline2, ductline22, lineportPoint2, prjpoint2);

                    ConnectDuctsWithElbow(ductline31, ductline3, prjpoint3, prjpoint3);
                    ConnectDuctsWithElbow(ductline3, ductline32, lineportPoint3, prjpoint3);

                    ConnectDuctsWithElbow(ductline41, ductline4, prjpoint4, prjpoint4);
                    ConnectDuctsWithElbow(ductline4, ductline42, lineportPoint4, prjpoint4);

                }
                else
                {
                    // Reached when any two inputs are the same duct; the sub-transaction has
                    // started, but nothing has been edited yet.
                    BelbeTec.Show(Strings.x8uYnZuJJS(888));
                    return;
                }


                // The finally block still runs after this return and finishes the sub-transaction
                // with true.
                return;
            }
            catch (Exception)
            {
                // Any exception is caught here and passed to FinishSubTransaction with false, and
                // the finally block then also calls it with true.
                FinishSubTransaction(transaction, false);
            }
            finally
            {
                FinishSubTransaction(transaction, true);
            }
        }
        /// <summary>
        /// 获取中心线旋转90
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        /// <returns>返回是否旋转成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Rotate90(Document doc, Duct duct)
        {
            // Returns true only when both size parameters exist; a duct lacking either one is left
            // unchanged.
            bool bff = false;
            Parameter p1 = duct.get_Parameter(BuiltInParameter.RBS_DUCT_HEIGHT_PARAM);
            Parameter p2 = duct.get_Parameter(BuiltInParameter.RBS_DUCT_WIDTH_PARAM);
            if (p1 != null && p2 != null)
            {
                // Values are in Revit internal units; for example, height 0.5 and width 1.0 become
                // height 1.0 and width 0.5.
                double hight = p1.AsDouble();
                double width = p2.AsDouble();
                p1.Set(width);
                p2.Set(hight);
                // Regenerate makes the swapped section visible to later geometry calls in the same
                // transaction.
                doc.Regenerate();
                bff = true;
            }
            return bff;
        }


    }
}
