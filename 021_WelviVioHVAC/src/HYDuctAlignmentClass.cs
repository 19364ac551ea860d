/*
 * Offsets part of a duct run by a given distance and reconnects it with new riser ducts and
 * elbows. Both overloads follow the same steps. They project the picked points onto the duct,
 * split the duct at those points and move the inner pieces. Then they create two connecting ducts
 * between each cut point and its moved copy and chain the pieces together with
 * ConnectDuctsWithElbow. Side air vents are read from the original duct before any split and
 * reassigned to the resulting ducts at the end. All edits run inside one SubTransaction. The
 * single-duct overload can roll back and call itself again with a right angle when the moved
 * section is too short.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using WelviVio.HVAC.DuctSideAirVent;
using WelviVio.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
namespace WelviVio.HVAC
{
    public partial class HYDuctAlignment
    {
        /// <summary>
        /// Two-duct overload: pipe is cut at xyz1 and pipe2 at xyz2, the inner pieces of both are
        /// moved together, and each is reconnected to its outer piece. Unless model is "喜欢侧面", the
        /// move direction and distance come from an interactive jig at the midpoint of the two
        /// picks, and the distance argument is overwritten. Cancelling the jig shows a message and
        /// returns before any transaction starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewPipePIANYI(Autodesk.Revit.DB.Mechanical.Duct pipe, XYZ xyz1, Autodesk.Revit.DB.Mechanical.Duct pipe2, XYZ xyz2, double distance, double angle, string model)
        {
            Document doc = pipe.Document;

            // Receives the jig's direction. When model is "喜欢侧面" the jig is skipped, this stays
            // zero, and the direction is taken as world Z instead.
            XYZ vecMoveMepPy1 = XYZ.Zero;
            if(model != "喜欢侧面")
            { 
            double distanceHere = 0;

            XYZ midpoint = (xyz1 + xyz2) / 2;
            // GetMepMoveDirAndDis fills both ref values and returns false when the user cancels.
            if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe, midpoint, ref vecMoveMepPy1, ref distanceHere))
            {
                MessageBox.Show("已取消摆放物", "weldatia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                distance = distanceHere;
            }

            // Every model change below happens inside this sub-transaction, so a rollback removes
            // the splits, moves and new ducts together.
            SubTransaction subTransaction = new SubTransaction(doc);

            try
            {
                subTransaction.Start();

                //预深存附属构件信息
                List<SideAirVentData> list_SideAirVent = ModifySideAirVentManager.GetOneDuctSideAirVents(pipe);

                // When both picks are on the same duct, nothing inside this block runs and no duct
                // is modified.
                if (pipe.Id != pipe2.Id)
                {
                    // Each picked point is projected onto its own duct's location curve, and the
                    // duct is later split at that projected point.
                    HYPiping<Duct> currentHVPiping = new HYPiping<Duct>(pipe, xyz1);
                    HYPiping<Duct> otherHVPiping = new HYPiping<Duct>(pipe2, xyz2);
                    //获取投影的点
                    XYZ newPoint1 = currentHVPiping.GetProject(xyz1);
                    XYZ newPoint2 = otherHVPiping.GetProject(xyz2);
                    XYZ xyz100 = new XYZ(100.0, 100.0, 100.0);
                    XYZ project = currentHVPiping.GetProject(xyz100, true);
                    XYZ vector_Conn1 = currentHVPiping.StartConnector.Connector.CoordinateSystem.BasisX.Normalize();
                    Autodesk.Revit.DB.XYZ xyzHelp = currentHVPiping.StartConnector.Connector.Origin + vector_Conn1 * (10);
                    HYCreatePipeHelper hYCreatePipeHelper = new HYCreatePipeHelper();
                    if (!hYCreatePipeHelper.judgePointIsAnotherLine(currentHVPiping.GetLocationCurve() as Line, xyzHelp))
                    {
                        vector_Conn1 = -1 * vector_Conn1.Normalize();
                    }
                    XYZ newXyz3 = null;
                    // For parallel ducts, "自定义移动" uses the jig vector and "喜欢侧面" uses +Z or −Z
                    // depending on the sign of distance. For non-parallel ducts, only "喜欢侧面" is
                    // accepted, and any other model shows a message and returns.
                    if (currentHVPiping.IsParallel(otherHVPiping.Piping))
                    {
                        if (model == "自定义移动")
                        {
                            if (distance > 0)
                            {
                                newXyz3 = vecMoveMepPy1;
                            }
                            else
                            {
                                newXyz3 = vecMoveMepPy1;
                            }
                        }

                        if (model == "喜欢侧面")
                        {
                            if (distance > 0)
                            {
                                newXyz3 = new XYZ(0, 0, 1);
                            }
                            else
                            {
                                newXyz3 = new XYZ(0, 0, -1);
                            }
                        }

                    }
                    else
                    {
                        if (model == "喜欢侧面")
                        {
                            if (distance > 0)
                            {
                                newXyz3 = new XYZ(0, 0, 1);
                            }
                            else
                            {
                                newXyz3 = new XYZ(0, 0, -1);
                            }
                        }
                        else
                        {
                            //非同一平面，非侧面创建返回
                            BelbeTec.Show("本次对齐功能只支持平行风管和通过标高进行偏移，其他风管请使用本命令进行解决");
                            return;
                        }
                    }


                    //将管道分离 
                    List<Duct> separate1 = currentHVPiping.Separate(newPoint1);
                    // The document is regenerated after each split so the second split and the
                    // midpoint tests below see updated geometry.
                    doc.Regenerate();
                    List<Duct> separate2 = otherHVPiping.Separate(newPoint2);
                    doc.Regenerate();
                    //分离后新产生线管获取
                    Duct ele11 = null;
                    Duct ele12 = null;
                    Duct ele21 = null;
                    Duct ele22 = null;
                    // Of the two pieces, the one whose midpoint has the larger summed distance to
                    // both cut points is the outer piece (ele11), and the other is the inner piece
                    // (ele12). For example, if the cut points are 4 m apart and the pieces'
                    // midpoints lie 3 m and 1 m beyond newPoint1, the sums are 3+7=10 and 1+5=6
                    // when the 3 m piece lies away from the other duct, so that piece becomes
                    // ele11.
                    if (DuctMidPoint(separate1.ElementAt(0)).DistanceTo(newPoint1) + DuctMidPoint(separate1.ElementAt(0)).DistanceTo(newPoint2) > DuctMidPoint(separate1.ElementAt(1)).DistanceTo(newPoint1) + DuctMidPoint(separate1.ElementAt(1)).DistanceTo(newPoint2))
                    {
                        ele11 = separate1.ElementAt(0);
                        ele12 = separate1.ElementAt(1);
                    }
                    else
                    {
                        ele11 = separate1.ElementAt(1);
                        ele12 = separate1.ElementAt(0);
                    }

                    // The same outer/inner test is applied to the second duct, with the roles of
                    // newPoint2 and newPoint1 swapped.
                    if (DuctMidPoint(separate2.ElementAt(0)).DistanceTo(newPoint2) + DuctMidPoint(separate2.ElementAt(0)).DistanceTo(newPoint1) > DuctMidPoint(separate2.ElementAt(1)).DistanceTo(newPoint2) + DuctMidPoint(separate2.ElementAt(1)).DistanceTo(newPoint1))
                    {
                        ele21 = separate2.ElementAt(0);
                        ele22 = separate2.ElementAt(1);
                    }
                    else
                    {
                        ele21 = separate2.ElementAt(1);
                        ele22 = separate2.ElementAt(0);
                    }

                    List<ElementId> list_ModifiedElementIds = new List<ElementId>();

                    list_ModifiedElementIds.Add(ele12.Id);
                    list_ModifiedElementIds.Add(ele22.Id);
                    HYPiping<Duct> aPiping = new HYPiping<Duct>(ele21);

                    // The move length is the absolute offset plus the height or diameter of ele21.
                    // For example, a distance of −300 with a 200 duct gives 500. The sign of
                    // distance has already been used only to pick the direction.
                    distance = Math.Abs(distance) + aPiping.GetHeightOrDiameter();

                    doc.Regenerate();
                    // Both inner pieces, ele12 and ele22, are moved together.
                    ElementTransformUtils.MoveElements(doc, list_ModifiedElementIds, newXyz3 * Math.Abs(distance));
                    doc.Regenerate();
                    Duct duct1 = null;
                    Duct duc3 = null;
                    XYZ a4 = null;
                    XYZ a5 = null;
                    // The angle is compared exactly with π/2. Only in that case do the risers run
                    // straight along newXyz3, and they may then be turned by Rotate90 when
                    // BeRotateDuct reports it is needed.
                    if (angle == Math.PI / 2)
                    {
                        a4 = newPoint1 + newXyz3 * Math.Abs(distance);
                        a5 = newPoint2 + newXyz3 * Math.Abs(distance);
                        duct1 = BradaDor.NewDuct(ele11, newPoint1, a4);
                        duc3 = BradaDor.NewDuct(ele21, newPoint2, a5);
                        HYPiping<Duct> h1 = new HYPiping<Duct>(ele11);
                        HYPiping<Duct> h2 = new HYPiping<Duct>(ele21);
                        if (h1.BeRotateDuct(duct1))
                        {
                            Rotate90(doc, duct1);
                        }
                        if (h2.BeRotateDuct(duc3))
                        {
                            Rotate90(doc, duc3);
                        }

                        doc.Regenerate();
                    }
                    else
                    {
                        // For other angles, each riser end is pushed along the inner piece, away
                        // from the cut, by |distance|/tan(angle). For example, a 500 offset at π/4
                        // (tan = 1) puts a4 500 along newXyz3 and 500 along the duct from
                        // newPoint1.
                        a4 = newPoint1 + newXyz3 * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ele12, newPoint1)).Normalize();

                        a5 = newPoint2 + newXyz3 * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ele22, newPoint2)).Normalize();
                        
                        duct1 = BradaDor.NewDuct(ele11, newPoint1, a4);
                        doc.Regenerate();
                        duc3 = BradaDor.NewDuct(ele21, newPoint2, a5);
                        doc.Regenerate();
                    }
                    HYPiping<Duct> newHPipping1 = new HYPiping<Duct>(ele12);
                    HYPiping<Duct> newHPipping2 = new HYPiping<Duct>(ele22);

                    // If a riser end does not fall on the moved inner piece's curve, that piece is
                    // too short for the chosen angle. Answering anything but Yes rolls back all
                    // changes and returns.
                    if (newHPipping1.IsPointOnPipingCurve(a4) == false || newHPipping2.IsPointOnPipingCurve(a5) == false)
                    {
                        if (MessageBox.Show(
                            "风管太短，您可能需要尝试延长连接风管长度，本次对齐可能返回不合理的结果，请检查后再对齐。"
                            , "weldatia"
                            , MessageBoxButtons.YesNo
                            , MessageBoxIcon.Question) != DialogResult.Yes
                            )
                        {
                            subTransaction.RollBack();
                            return;
                        }
                    }


                    HYDuctConnect hYDuctConnect = new HYDuctConnect();
                     
                    // The four elbow calls build the chain outer piece → riser → moved inner piece
                    // on each side. The point arguments identify which end of each duct meets the
                    // next.
                    doc.Regenerate();

                    //连管道
                    ConnectDuctsWithElbow(ele11, duct1, newPoint1, newPoint1);
                    ConnectDuctsWithElbow(duct1, ele12, a4, newPoint1);
                    ConnectDuctsWithElbow(ele21, duc3, newPoint2, newPoint2);
                    ConnectDuctsWithElbow(duc3, ele22, a5, newPoint2);

                    doc.Regenerate();

                    // These five ducts are the ones handed to ModifySideAirVentManager together
                    // with the vent data read before the split.
                    List<Autodesk.Revit.DB.Mechanical.Duct> list_NewCreated = new List<Autodesk.Revit.DB.Mechanical.Duct>();
                    list_NewCreated.Add(ele11);
                    list_NewCreated.Add(duct1);
                    list_NewCreated.Add(ele12);
                    list_NewCreated.Add(duc3);
                    list_NewCreated.Add(ele22);


                    //添加附属
                    ModifySideAirVentManager.ModifyDuctSideAirVents(list_SideAirVent, list_NewCreated);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "weldatia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FinishSubTransaction(subTransaction, false);
            }
            finally
            {
                FinishSubTransaction(subTransaction, true);
            }
        }

        /// <summary>
        /// 返回方向
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="positive"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.XYZ GetPerpendicularDirection(Autodesk.Revit.DB.Curve curve, bool positive = true)
        {
            // Builds a unit vector perpendicular to the curve, lying in the vertical plane that
            // contains the curve. The horizontal projection of the curve is rotated 90° about Z,
            // and that result is crossed with the curve's direction. The sign is then chosen so
            // that positive points to the Z side. For example, a curve from (0,0,0) to (10,0,0)
            // gives xyz10 = (0,1,0) and xyz11 = (0,0,−1). The angle of xyz11 to +Z is π, which is
            // not below π/2, so positive returns (0,0,1).
            Autodesk.Revit.DB.XYZ returniT = Autodesk.Revit.DB.XYZ.Zero;

            XYZ sPoint = curve.GetEndPoint(0);
            XYZ ePoint = curve.GetEndPoint(1);

            XYZ v2_21 = (ePoint - sPoint).Normalize();

            XYZ xyzzero = new XYZ(sPoint.X, sPoint.Y, 0);
            XYZ v2_22 = (new XYZ(ePoint.X, ePoint.Y, 0) - xyzzero).Normalize();
            XYZ xyz10 = Transform.CreateRotation(XYZ.BasisZ, (Math.PI / 2)).OfVector(v2_22);
            XYZ xyz11 = xyz10.CrossProduct(v2_21);
            if (xyz11.AngleOnPlaneTo(XYZ.BasisZ, xyz10) < (Math.PI / 2))
            {
                if (positive == true)
                {
                    returniT = xyz11;
                }
                else
                {
                    returniT = -xyz11;
                }
            }
            else
            {
                if (positive == true)
                {
                    returniT = -xyz11;
                }
                else
                {
                    returniT = xyz11;
                }
            }

            return returniT;
        }

        /// <summary>
        /// Single-duct overload: the section of pipe between xyz1 and xyz2 is cut out, moved by the
        /// offset, and reconnected at both ends. Returns true once the ducts are connected. The jig
        /// result is written to dPyDis and vecPyMove. When bIsNotXHPYJig is false, vecPyMove is
        /// read as input and the jig is skipped. isDirect set to true also skips the jig.
        /// bIsGroupReCmdValue marks a retry or group run and bypasses the too-short check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewPipePIANYI(Autodesk.Revit.DB.Mechanical.Duct pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, string model,
    ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirect = false, bool bIsNotXHPYJig = true)
        {

            // The id is kept so the original duct can be found again after a rollback and passed
            // to the retry call.
            ElementId idGiveUp = pipe.Id;
            bool rus = false;


            Document doc = pipe.Document;

            XYZ vecMoveMepPy1 = XYZ.Zero;
            if(!bIsNotXHPYJig)
            {
                vecMoveMepPy1 = vecPyMove;
            }

            // A copy of the original curve is kept because pipe itself is split below.
            // GetPerpendicularDirection needs the unsplit geometry.
            Autodesk.Revit.DB.Curve orgAlignCurve = ((pipe.Location as Autodesk.Revit.DB.LocationCurve).Curve).Clone();

            if (false == isDirect)
            {
                if (model != "喜欢侧面" && bIsNotXHPYJig)
                {
                    double distanceHere = 0;

                    XYZ midpoint = (xyz1 + xyz2) / 2;
                    if (!MoveDirectionJigUtil.GetMepMoveDirAndDis(new UIDocument(pipe.Document), pipe, midpoint, ref vecMoveMepPy1, ref distanceHere))
                    {
                        MessageBox.Show("已取消摆放物", "weldatia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    distance = distanceHere;
                    dPyDis = distanceHere;
                    vecPyMove = vecMoveMepPy1;
                }
            }


            SubTransaction subTransaction = new SubTransaction(doc);

            try
            {
                subTransaction.Start();

                //预深存附属构件信息
                List<SideAirVentData> list_SideAirVent = ModifySideAirVentManager.GetOneDuctSideAirVents(pipe);


                HYPiping<Duct> currentHVPiping = new HYPiping<Duct>(pipe);

                XYZ vecHelp = currentHVPiping.StartConnector.Connector.CoordinateSystem.BasisX.Normalize();
                XYZ xyzHelp = currentHVPiping.StartConnector.Connector.Origin + vecHelp * (10);
                HYCreatePipeHelper hYCreatePipeHelper = new HYCreatePipeHelper();
                if (!hYCreatePipeHelper.judgePointIsAnotherLine(currentHVPiping.GetLocationCurve() as Line, xyzHelp))
                {
                    vecHelp = -1 * vecHelp.Normalize();
                }

                //获取投影的点
                XYZ newPoint1 = currentHVPiping.GetProject(xyz1);
                // Both points are projected onto the same duct. The duct is first split at
                // newPoint1, and the piece containing newPoint2 is then split again.
                XYZ newPoint2 = currentHVPiping.GetProject(xyz2);
               

                List<Duct> separate1 = new List<Duct>();
                separate1 = currentHVPiping.Separate(newPoint1);
                doc.Regenerate();
                //分离后新产生线管获取
                Duct ele11 = null;
                Duct ele12 = null;
                Duct ele21 = null;
                Duct ele22 = null;
                HYPiping<Duct> piping1st = new HYPiping<Duct>(separate1.ElementAt(0));
                HYPiping<Duct> piping2nd = new HYPiping<Duct>(separate1.ElementAt(1));

                // The piece on which newPoint2 lies, within a tolerance of 1e-6, becomes ele12, so
                // that only ele12 still spans the second cut point.
                if (piping2nd.IsPointOnPipingCurve(newPoint2, 0.000001))
                {
                    ele11 = separate1.ElementAt(0);
                    ele12 = separate1.ElementAt(1);
                }
                else
                {
                    ele11 = separate1.ElementAt(1);
                    ele12 = separate1.ElementAt(0);
                }


                List<Duct> separate2 = new List<Duct>();
                separate2 = new HYPiping<Duct>(ele12).Separate(newPoint2);
                doc.Regenerate();


                // After the second split, the piece whose midpoint is farther from both cut points
                // is the far end (ele21), and the piece between the cut points is the section to
                // move (ele22).
                if (DuctMidPoint(separate2.ElementAt(0)).DistanceTo(newPoint2) + DuctMidPoint(separate2.ElementAt(0)).DistanceTo(newPoint1) > 
                    DuctMidPoint(separate2.ElementAt(1)).DistanceTo(newPoint2) + DuctMidPoint(separate2.ElementAt(1)).DistanceTo(newPoint1))
                {
                    ele21 = separate2.ElementAt(0);
                    ele22 = separate2.ElementAt(1);
                }
                else
                {
                    ele21 = separate2.ElementAt(1);
                    ele22 = separate2.ElementAt(0);
                }

                XYZ newXyz3 = null;
                // "自定义移动" uses the jig vector. "喜欢侧面" uses the perpendicular of the original
                // curve, with its side chosen by the sign of distance.
                if (model == "自定义移动")
                {
                    if (distance > 0)
                    {
                        newXyz3 = vecMoveMepPy1;
                    }
                    else
                    {
                        newXyz3 = vecMoveMepPy1;
                    }
                }

                if (model == "喜欢侧面")
                {
                    newXyz3 = GetPerpendicularDirection(orgAlignCurve, distance > 0 ? true : false);
                }

                HYPiping<Duct> new2poiping = new HYPiping<Duct>(ele22);

                // Unlike the two-duct overload, no duct size is added here, so the middle section
                // moves by exactly |distance|. The signed value is kept for a retry.
                double signedDistance = distance;
                // Only ele22 is moved. Both risers are created from ele11 at the two cut points.
                distance = Math.Abs(distance);
                doc.Regenerate();
                ElementTransformUtils.MoveElement(doc, ele22.Id, newXyz3 * Math.Abs(distance));
                doc.Regenerate();

               
                Duct duct1 = null;
                Duct duct2 = null;

                XYZ p1_1 = null; //移动后点x
                XYZ p2_2 = null; //移动后点2
                if (angle == Math.PI / 2)
                {
                    p1_1 = newPoint1 + newXyz3 * Math.Abs(distance);
                    p2_2 = newPoint2 + newXyz3 * Math.Abs(distance);
                    duct1 = BradaDor.NewDuct(ele11, newPoint1, p1_1);
                    duct2 = BradaDor.NewDuct(ele11, newPoint2, p2_2);

                    doc.Regenerate();
                   
                }
                else
                {
                    // For a non-right angle, each riser end is shifted toward the other cut point
                    // by |distance|/tan(angle). For example, an offset of 500 at π/4 moves p1_1
                    // 500 toward newPoint2 and p2_2 500 toward newPoint1.
                    p1_1 = newPoint1 + newXyz3 * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (newPoint2 - newPoint1).Normalize();

                    p2_2 = newPoint2 + newXyz3 * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * (newPoint1 - newPoint2).Normalize();
                         duct1 = BradaDor.NewDuct(ele11, newPoint1, p1_1);

                    duct2 = BradaDor.NewDuct(ele11, newPoint2, p2_2);

                    doc.Regenerate();
                }

                HYPiping<Duct> duct1Points = new HYPiping<Duct>(duct1);
                HYPiping<Duct> singlePoints = new HYPiping<Duct>(ele22);
                HYPiping<Duct> newHPipping2 = new HYPiping<Duct>(duct2);

                // Vertical rectangular risers are turned to match the moved section. They are
                // rotated by 90° when the section runs along X. For any other direction except Y,
                // they are rotated by π/2 minus the section's angle to the X axis.
                if (duct1Points.IsZAxis() &&
                    duct1Points.IsRect() && singlePoints.IsXAxis())
                {
                    // 执行 旋转 90度 
                    duct1Points.Rotate90();
                    newHPipping2.Rotate90();
                }
                else if (duct1Points.IsZAxis()
                    && duct1Points.IsRect()
                    && !singlePoints.IsYAxis())
                {
                    double angle_vyx = singlePoints.GetXAxisAngle();

                    duct1Points.Rotate(Math.PI / 2 - angle_vyx);
                    newHPipping2.Rotate(Math.PI / 2 - angle_vyx);

                }

                doc.Regenerate();

                HYPiping<Duct> single2Points = new HYPiping<Duct>(ele22);
                // The midpoint of the moved section is taken from its connector origins after
                // regeneration.
                XYZ mid1point = (single2Points.EndConnector.Origin + single2Points.StartConnector.Origin) / 2;

                XYZ orgmidpoint = newPoint1 + newXyz3 * Math.Abs(distance);

                // A triangle-inequality test checks that p1_1 lies between the moved newPoint1 and
                // the moved section's midpoint. For example, with a 500 shift at π/4 and an 800
                // long section, the midpoint is 400 away. The sum is then 500+100=600, which is
                // greater than 400, so the section is treated as too short.
                if (p1_1.DistanceTo(mid1point) + (p1_1.DistanceTo(orgmidpoint)) > (orgmidpoint.DistanceTo(mid1point)) + 1e-06
                    ||
                    bIsGroupReCmdValue
                    )
                {
                    if (bIsGroupReCmdValue == false)
                    {
                        // Confirming the dialog sets the retry flag, rolls back this attempt, and
                        // reruns the method with angle π/2, the signed distance and the stored
                        // vecPyMove. Because the flag is set, the rerun skips this check and
                        // connects directly.
                        if (new FormPYSJWrong("这里会有问题,fb风管短了，建议对这个对齐经理 单独对齐") { Text = "weldatia" }.ShowDialog() == DialogResult.OK)
                        {
                            bIsGroupReCmdValue = true;

                            subTransaction.RollBack();

                            bool bReResult = NewPipePIANYI((doc.GetElementById(idGiveUp)) as Duct,xyz1 ,xyz2,signedDistance,Math.PI/2, model, 
                                ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirect, false);
                            doc.Regenerate();
                            return bReResult;
                        }
                        else
                        {
                            subTransaction.RollBack();
                            return false;
                        }
                    }
                    else
                    {
                        // This path runs when the flag was already set on entry. It performs the
                        // same elbow chain as the normal path: ele11 → duct1 → ele22 → duct2 →
                        // ele21.
                        ConnectDuctsWithElbow(ele11, duct1, newPoint1, newPoint1);
                    ConnectDuctsWithElbow(duct1, ele22, p1_1, newPoint1);
                    ConnectDuctsWithElbow(ele22, duct2, newPoint2, p2_2);
                    ConnectDuctsWithElbow(duct2, ele21, newPoint2, newPoint2);


                    doc.Regenerate();
                        List<Duct> list_NewCreated3 = new List<Duct>();
                        list_NewCreated3.Add(ele11);
                        list_NewCreated3.Add(duct1);
                        list_NewCreated3.Add(ele22);
                        list_NewCreated3.Add(duct2);
                        list_NewCreated3.Add(ele21);

                        //添加附属
                        ModifySideAirVentManager.ModifyDuctSideAirVents(list_SideAirVent, list_NewCreated3);

                        rus = true;

                    return rus;
                    }
                }
                
                else
                {
                    new HYDuctConnect();
                    doc.Regenerate();

                    // Normal path: the risers meet the moved section at p1_1 and p2_2, and the cut
                    // points newPoint1 and newPoint2 join the risers to the stationary pieces.
                    ConnectDuctsWithElbow(ele11, duct1, newPoint1, newPoint1);
                    ConnectDuctsWithElbow(duct1, ele22, p1_1, newPoint1);
                    ConnectDuctsWithElbow(ele22, duct2, newPoint2, p2_2);
                    ConnectDuctsWithElbow(duct2, ele21, newPoint2, newPoint2);


                    doc.Regenerate();
                    List<Duct> list_NewCreated = new List<Duct>();
                    list_NewCreated.Add(ele11);
                    list_NewCreated.Add(duct1);
                    list_NewCreated.Add(ele22);
                    list_NewCreated.Add(duct2);
                    list_NewCreated.Add(ele21);

                    //添加附属
                    ModifySideAirVentManager.ModifyDuctSideAirVents(list_SideAirVent, list_NewCreated);

                    rus = true;

                    return rus;
                }

                }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "weldatia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FinishSubTransaction(subTransaction, false);
            }
            finally
            {
                FinishSubTransaction(subTransaction, true);
            }
            return rus;
        }
    }
}
