/*
 * Offsets four separate conduits up or down, or with a slant, at four picked points, with elbows
 * where each new segment meets the conduit. The offset is first checked against three times the
 * first conduit's diameter, and the user may accept a corrected value or stop. Inside a
 * sub-transaction, each conduit is split at its projected pick point. The piece nearer a reference
 * point is moved by the offset, and the piece that stays in place is used with the two end points
 * to create a new conduit that bridges the gap. Conduits one and two use each other's pick points
 * as the reference, while conduits three and four use the family instance's location point. After
 * the new segments exist, two elbows per conduit tie the pieces together, and any top end that
 * misses its moved piece triggers a prompt to continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System.Windows.Forms;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public partial class HYCableTrayRoundBeam
    {
        #region  带圆弧四联通管道

        /// <summary>
        /// 创建四角通
        /// </summary>
        public void NewConduitPIANYICross(Conduit pipe1, XYZ ptPick1, Conduit pipe2, XYZ ptPick2
            , Conduit pipe3, XYZ ptPick3, Conduit pipe4, XYZ ptPick4,
            double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            // All later edits, moves and regeneration happen in the document of the first conduit.
            Document doc = pipe1.Document;
            // The sub-transaction is created here but started only inside the try block, so
            // returning from the offset prompt leaves it unstarted.
            SubTransaction st = new SubTransaction(doc);
            XYZ xyz;
            // Offsets smaller than three conduit diameters trigger a prompt. Yes replaces the
            // offset with three diameters and keeps its sign, while No, Cancel or closing the
            // dialog returns before any change is made. For example, with a
            // diameter of 0.1 and a distance of -0.2, choosing Yes sets the distance to -0.3.
            if (Math.Abs(distance) < 3 * pipe1.Diameter)
            {
                DialogResult xReDo = ShowMessageBox("向上或向下偏移属性小，若正常绘制，请确保系统管线直径不超过：" + Math.Abs(distance / 4).ToString() + "（Revit内部单位）" +
                    "   系统将自动创建管径三倍的偏移值，请确认。是：继续以默认偏移值创建   否：重新输入偏移值");
                if (xReDo == DialogResult.Yes)
                {
                    if (distance < 0)
                    {
                        distance = -3 * pipe1.Diameter;
                    }
                    else
                    {
                        distance = 3 * pipe1.Diameter;
                    }
                }
                else
                {
                    return;
                }
            }
            // The finally block below runs on every way out of this try block, including both
            // returns inside it and the return in the catch block.
            try
            {
                st.Start();

                // The six pairwise checks require four different conduits, and selecting any
                // conduit twice sends control to the message in the else branch.
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe1.Id != pipe4.Id && pipe2.Id != pipe3.Id && pipe2.Id != pipe4.Id && pipe3.Id != pipe4.Id)
                {
                    // Each wrapper pairs a conduit with its pick point, and GetProject then
                    // projects that pick point onto the conduit to give the split and bend
                    // location.
                    HYPiping<Conduit> piping1 = new HYPiping<Conduit>(pipe1, ptPick1);
                    HYPiping<Conduit> piping2 = new HYPiping<Conduit>(pipe2, ptPick2);
                    HYPiping<Conduit> piping3 = new HYPiping<Conduit>(pipe3, ptPick3);
                    HYPiping<Conduit> piping4 = new HYPiping<Conduit>(pipe4, ptPick4);

                    XYZ projected1 = piping1.GetProject(ptPick1);
                    XYZ projected2 = piping2.GetProject(ptPick2);
                    XYZ projected3 = piping3.GetProject(ptPick3);
                    XYZ projected4 = piping4.GetProject(ptPick4);
                    XYZ oldxyz = new XYZ(100, 100, 100);
                    if (piping1.IsPointOnPipingCurve(oldxyz)) oldxyz = new XYZ(177, 258, 0);
                    XYZ xyZ = piping1.GetProject(oldxyz, false);
                    xyz = new XYZ(oldxyz.X, oldxyz.Y, xyZ.Z) - xyZ;
                    xyz = xyz.Normalize();       //xyz为oldpoint在MEP上投影到Z等于0的XY平面上与原来的点组成的向量方向在立管
                    XYZ ptpojectTrue = piping1.StartConnector.Connector.Origin + xyz * 10;
                    if (new HYCreatePipeHelper().judgePointIsAnotherLine(piping1.GetLocationCurve() as Line, ptpojectTrue) == false)
                    {
                        xyz = -1 * xyz.Normalize();
                    }

                    // 向上或向下偏移
                    XYZ normal = null;
                    // The sign of the offset picks the direction. For example, a distance of -0.3
                    // gives a normal of (0, 0, -1), and the magnitude is applied separately below.
                    if (distance > 0)
                    {
                        normal = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        normal = new XYZ(0, 0, -1);
                    }

                    ////在预计绘制管道端用平面取出管道
                    List<Conduit> list_connectors_plane_1 = piping1.Separate(projected1);
                    List<Conduit> list_connectors_plane_2 = piping2.Separate(projected2);
                    List<Conduit> list_connectors_plane_3 = piping3.Separate(projected3);
                    List<Conduit> list_connectors_plane_4 = piping4.Separate(projected4);

                    Conduit pipe_separate_project_1 = null;
                    Conduit pipe_connect_project_1 = null;

                    Conduit pipe_separate_project_2 = null;
                    Conduit pipe_connect_project_2 = null;

                    Conduit pipe_separate_project_3 = null;
                    Conduit pipe_connect_project_3 = null;

                    Conduit pipe_separate_project_4 = null;
                    Conduit pipe_connect_project_4 = null;

                    //这里的分离管子，找到连接管和分离管，并区别他们
                    if ((GetCenSerPoint(list_connectors_plane_1.ElementAt(0)).DistanceTo(projected1) + GetCenSerPoint(list_connectors_plane_1.ElementAt(0)).DistanceTo(projected2))
                        > (GetCenSerPoint(list_connectors_plane_1.ElementAt(1)).DistanceTo(projected1) + GetCenSerPoint(list_connectors_plane_1.ElementAt(1)).DistanceTo(projected2)))
                    {
                        pipe_separate_project_1 = list_connectors_plane_1.ElementAt(0);
                        pipe_connect_project_1 = list_connectors_plane_1.ElementAt(1);
                    }
                    else
                    {
                        pipe_separate_project_1 = list_connectors_plane_1.ElementAt(1);
                        pipe_connect_project_1 = list_connectors_plane_1.ElementAt(0);
                    }
                    if ((GetCenSerPoint(list_connectors_plane_2.ElementAt(0)).DistanceTo(projected2) + GetCenSerPoint(list_connectors_plane_2.ElementAt(0)).DistanceTo(projected1))
                        > (GetCenSerPoint(list_connectors_plane_2.ElementAt(1)).DistanceTo(projected2) + GetCenSerPoint(list_connectors_plane_2.ElementAt(1)).DistanceTo(projected1)))
                    {
                        pipe_separate_project_2 = list_connectors_plane_2.ElementAt(0);
                        pipe_connect_project_2 = list_connectors_plane_2.ElementAt(1);
                    }
                    else
                    {
                        pipe_separate_project_2 = list_connectors_plane_2.ElementAt(1);
                        pipe_connect_project_2 = list_connectors_plane_2.ElementAt(0);
                    }
                    // Conduits three and four are ranked against the family instance's location
                    // instead. That instance must have a point location, because otherwise the
                    // cast yields null and DistanceTo throws into the catch block.
                    if ((GetCenSerPoint(list_connectors_plane_3.ElementAt(0)).DistanceTo(projected3) + GetCenSerPoint(list_connectors_plane_3.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                        > (GetCenSerPoint(list_connectors_plane_3.ElementAt(1)).DistanceTo(projected3) + GetCenSerPoint(list_connectors_plane_3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point)))
                    {
                        pipe_separate_project_3 = list_connectors_plane_3.ElementAt(0);
                        pipe_connect_project_3 = list_connectors_plane_3.ElementAt(1);
                    }
                    else
                    {
                        pipe_separate_project_3 = list_connectors_plane_3.ElementAt(1);
                        pipe_connect_project_3 = list_connectors_plane_3.ElementAt(0);
                    }
                    if ((GetCenSerPoint(list_connectors_plane_4.ElementAt(0)).DistanceTo(projected4) + GetCenSerPoint(list_connectors_plane_4.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                        > (GetCenSerPoint(list_connectors_plane_4.ElementAt(1)).DistanceTo(projected4) + GetCenSerPoint(list_connectors_plane_4.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point)))
                    {
                        pipe_separate_project_4 = list_connectors_plane_4.ElementAt(0);
                        pipe_connect_project_4 = list_connectors_plane_4.ElementAt(1);
                    }
                    else
                    {
                        pipe_separate_project_4 = list_connectors_plane_4.ElementAt(1);
                        pipe_connect_project_4 = list_connectors_plane_4.ElementAt(0);
                    }

                    // Only the four pieces chosen for moving are shifted, and the pieces that stay
                    // in place remain at their original elevation.
                    List<ElementId> elementIds = new List<ElementId>();
                    elementIds.Add(pipe_connect_project_1.Id);
                    elementIds.Add(pipe_connect_project_2.Id);
                    elementIds.Add(pipe_connect_project_3.Id);
                    elementIds.Add(pipe_connect_project_4.Id);

                    //向上或向下偏移
                    distance = Math.Abs(distance);
                    ElementTransformUtils.MoveElements(doc, elementIds, normal * Math.Abs(distance));
                    // Regeneration updates the moved pieces' geometry before their curves are read
                    // for the slant direction and the on-curve checks.
                    doc.Regenerate();

                    Conduit p1 = null;
                    Conduit p2 = null;
                    Conduit p3 = null;
                    Conduit p4 = null;
                    XYZ topEnd1 = null;
                    XYZ topEnd2 = null;
                    XYZ topEnd3 = null;
                    XYZ topEnd4 = null;

                    // Only an angle exactly equal to PI/2 takes the vertical branch, and any other
                    // value goes through the tangent formula.
                    if (angle == Math.PI / 2)
                    {
                        // For a right angle, each top end lies straight above or below the
                        // projected point, at the offset distance.
                        topEnd1 = projected1 + normal * Math.Abs(distance);
                        topEnd2 = projected2 + normal * Math.Abs(distance);
                        topEnd3 = projected3 + normal * Math.Abs(distance);
                        topEnd4 = projected4 + normal * Math.Abs(distance);

                        // Each new conduit runs from the projected point to the top end and is
                        // built from the piece that stays in place. The result is cast with as,
                        // which yields null for anything that is not a conduit.
                        p1 = BradaDor.NewMepCurve(pipe_separate_project_1, projected1, topEnd1) as Conduit;
                        p2 = BradaDor.NewMepCurve(pipe_separate_project_2, projected2, topEnd2) as Conduit;
                        p3 = BradaDor.NewMepCurve(pipe_separate_project_3, projected3, topEnd3) as Conduit;
                        p4 = BradaDor.NewMepCurve(pipe_separate_project_4, projected4, topEnd4) as Conduit;

                    }
                    else
                    {
                        // For a slant, the top end is also shifted horizontally by |distance| /
                        // tan(angle), along the direction that
                        // getLocationCurveDirectionfarAwayfromXYZ returns for the moved piece from
                        // the projected point. For example, a distance of 0.3 with angle PI/4
                        // shifts it 0.3, giving a 45 degree segment, and with angle PI/3 it shifts
                        // about 0.173.
                        topEnd1 = projected1 + normal * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe_connect_project_1, projected1).Normalize());
                        topEnd2 = projected2 + normal * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe_connect_project_2, projected2).Normalize());
                        topEnd3 = projected3 + normal * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe_connect_project_3, projected3).Normalize());
                        topEnd4 = projected4 + normal * Math.Abs(distance) + (Math.Abs(distance) / Math.Tan(angle)) * (BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipe_connect_project_4, projected4).Normalize());

                        p1 = BradaDor.NewMepCurve(pipe_separate_project_1, projected1, topEnd1) as Conduit;
                        p2 = BradaDor.NewMepCurve(pipe_separate_project_2, projected2, topEnd2) as Conduit;
                        p3 = BradaDor.NewMepCurve(pipe_separate_project_3, projected3, topEnd3) as Conduit;
                        p4 = BradaDor.NewMepCurve(pipe_separate_project_4, projected4, topEnd4) as Conduit;
                    }

                    //最后连接
                    HYPiping<Conduit> innerPiping1 = new HYPiping<Conduit>(pipe_connect_project_1);
                    HYPiping<Conduit> innerPiping2 = new HYPiping<Conduit>(pipe_connect_project_2);
                    HYPiping<Conduit> innerPiping3 = new HYPiping<Conduit>(pipe_connect_project_3);
                    HYPiping<Conduit> innerPiping4 = new HYPiping<Conduit>(pipe_connect_project_4);
                    // If any top end misses its moved piece, the user is asked whether to
                    // continue. Any answer other than Yes rolls back the sub-transaction and
                    // returns before any elbows are made.
                    if (!innerPiping1.IsPointOnPipingCurve(topEnd1) || !innerPiping2.IsPointOnPipingCurve(topEnd2) || !innerPiping3.IsPointOnPipingCurve(topEnd3) || !innerPiping4.IsPointOnPipingCurve(topEnd4))
                    {
                        if (System.Windows.Forms.MessageBox.Show("主圆弧对具有不满足直角或45度角，是否继续?"
                            , "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                            != DialogResult.Yes)
                        {
                            st.RollBack();
                            return;
                        }
                    }

                    // Each conduit gets two elbows. The first joins the piece that stays in place
                    // to the new segment at the projected point, and the second joins the new
                    // segment to the moved piece at the top end.
                    ConnectWithElbow(pipe_separate_project_1, p1, projected1, projected1);
                    ConnectWithElbow(p1, pipe_connect_project_1, topEnd1, projected1);

                    ConnectWithElbow(pipe_separate_project_2, p2, projected2, projected2);
                    ConnectWithElbow(p2, pipe_connect_project_2, topEnd2, projected2);

                    ConnectWithElbow(pipe_separate_project_3, p3, projected3, projected3);
                    ConnectWithElbow(p3, pipe_connect_project_3, topEnd3, projected3);

                    ConnectWithElbow(pipe_separate_project_4, p4, projected4, projected4);
                    ConnectWithElbow(p4, pipe_connect_project_4, topEnd4, projected4);
                }
                else
                {
                    // A repeated selection only shows this message, and no conduit is split or
                    // moved.
                    BelbeTec.Show("只能选择不同的线管");
                }
                return;
            }
            catch (Exception)
            {
                // Any exception raised by the steps above is handled by passing false to
                // SubTransactionSubCommit, and the finally block still runs after this return.
                SubTransactionSubCommit(st, false);
                return;
            }
            finally
            {
                // This call with true runs on every exit from the try block, whether it ends
                // normally, by an early return, or after the catch block.
                SubTransactionSubCommit(st, true);
            }
        }

        #endregion
    }
}
