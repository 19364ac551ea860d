/*
 * Builds a vertical offset for three separate conduits in a Revit model. Each conduit is cut at
 * its projected pick point, one half of each is moved straight up or down, and the gap is bridged
 * by a new link conduit with an elbow at both ends. All edits run inside one sub-transaction on
 * the first conduit's document, which the shared commit helper closes. The offset may be raised to
 * a minimum of three diameters after a user prompt. The angle chooses between a vertical link and
 * a sloped one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// The steps run in a fixed order: split the conduits, move the nearer halves, regenerate,
        /// draw the links between the old and new positions, and only then place elbows, which need
        /// the moved geometry in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        #region 500 NewConduitPIANYITee
        /// <summary>
        /// 大管径同方向平行三通 管道对齐线管 140502
        /// </summary>
        /// <param name="pipe1">干管管道1的线管</param>
        /// <param name="ptPick1">干管管道1的拾取点</param>
        /// <param name="pipe2">干管管道2的线管</param>
        /// <param name="ptPick2">干管管道2的拾取点</param>
        /// <param name="pipe3">干管管道3的线管</param>
        /// <param name="ptPick3">干管管道3的拾取点</param>
        /// <param name="distance">同方向平行位移</param>
        /// <param name="angle">生成三通弯头角度</param>
        /// <param name="familyInstance">弯头线管族实例</param>
        public void NewConduitPIANYITee(Conduit pipe1, XYZ ptPick1, Conduit pipe2, XYZ ptPick2, Conduit pipe3, XYZ ptPick3, double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            //创建子事务
            Document doc = pipe1.Document;
            SubTransaction trans = new SubTransaction(doc);
            // Offsets under three diameters of the first conduit ask the user. Yes snaps the
            // offset to that minimum and keeps its sign (diameter 0.1 with distance -0.2 becomes
            // -0.3), No keeps the value, and any other answer returns before the sub-transaction
            // has started.
            if (Math.Abs(distance) < 3 * pipe1.Diameter)
            {
                DialogResult result = ShowMessageBox(langHelper.GetString(8866));
                if(result == DialogResult.Yes)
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
                else if(result != DialogResult.No)
                {
                    return;
                }
            }
            try
            {
                //子事务开始
                trans.Start();
                // The three conduits must be distinct elements; otherwise only a message is shown
                // and nothing is split.
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe2.Id != pipe3.Id)
                {
                    //第一步将三个线管切断 
                    HYPiping<Conduit> hypipe1 = new HYPiping<Conduit>(pipe1, ptPick1);
                    HYPiping<Conduit> hypipe2 = new HYPiping<Conduit>(pipe2, ptPick2);
                    HYPiping<Conduit> hypipe3 = new HYPiping<Conduit>(pipe3, ptPick3);
                    //将拾取点在管道上的投影点选择成切割点
                    XYZ xyzCut1 = hypipe1.GetProject(ptPick1);
                    XYZ xyzCut2 = hypipe2.GetProject(ptPick2);
                    XYZ xyzCut3 = hypipe3.GetProject(ptPick3);
                    XYZ xyzPCpoint = new XYZ(100, 100, 100);//随便一个点,是为了判断后面两个
                    if (hypipe1.IsPointOnPipingCurve(xyzPCpoint))//判断这个点是否在管道1上
                    {
                        xyzPCpoint = new XYZ(177, 258, 0);
                    }
                    XYZ xyzPCpoint1 = hypipe1.GetProject(xyzPCpoint, false);//求坐标点在管道1上投影点
                    XYZ dir = (new XYZ(xyzPCpoint.X, xyzPCpoint.Y, xyzPCpoint1.Z) - xyzPCpoint1).Normalize();//求坐标点与其管道1上投影的方向向量
                    XYZ xy1 = hypipe1.StartConnector.Connector.Origin + dir * 10;
                    if (!new HYCreatePipeHelper().judgePointIsAnotherLine(hypipe1.GetLocationCurve() as Line, xy1))
                    {
                        dir = -1 * dir.Normalize();
                    }
                    XYZ xyz = null;
                    // Only the sign of distance sets the direction, world up or world down; the
                    // magnitude is applied later through Math.Abs.
                    if (distance > 0)
                    {
                        xyz = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        xyz = new XYZ(0, 0, -1);
                    }
                    // Each split is used as giving exactly two pieces, since the choices below
                    // read only indexes 0 and 1.
                    List<Conduit> list1New = hypipe1.Separate(xyzCut1);
                    List<Conduit> list2New = hypipe2.Separate(xyzCut2);
                    List<Conduit> list3New = hypipe3.Separate(xyzCut3);
                    Conduit ductLine1 = null;
                    Conduit ductLine2 = null;
                    Conduit ductLine11 = null;
                    Conduit ductLine22 = null;
                    Conduit ductLine33 = null;
                    Conduit ductLine3 = null;
                    // Of the first conduit's two halves, the one whose center is farther from both
                    // cut points stays in place (ductLine1) and the nearer one (ductLine2) is
                    // moved. The second conduit is sorted the same way against the same two cut
                    // points.
                    if (GetCenSerPoint(list1New.ElementAt(0)).DistanceTo(xyzCut1) + GetCenSerPoint(list1New.ElementAt(0)).DistanceTo(xyzCut2) > GetCenSerPoint(list1New.ElementAt(1)).DistanceTo(xyzCut1) + GetCenSerPoint(list1New.ElementAt(1)).DistanceTo(xyzCut2))
                    {
                        ductLine1 = list1New.ElementAt(0);
                        ductLine2 = list1New.ElementAt(1);
                    }
                    else
                    {
                        ductLine1 = list1New.ElementAt(1);
                        ductLine2 = list1New.ElementAt(0);
                    }
                    if (GetCenSerPoint(list2New.ElementAt(0)).DistanceTo(xyzCut2) + GetCenSerPoint(list2New.ElementAt(0)).DistanceTo(xyzCut1) > GetCenSerPoint(list2New.ElementAt(1)).DistanceTo(xyzCut2) + GetCenSerPoint(list2New.ElementAt(1)).DistanceTo(xyzCut1))
                    {
                        ductLine11 = list2New.ElementAt(0);
                        ductLine22 = list2New.ElementAt(1);
                    }
                    else
                    {
                        ductLine11 = list2New.ElementAt(1);
                        ductLine22 = list2New.ElementAt(0);
                    }
                    // The third conduit is sorted against its own cut point and the family
                    // instance's location point. If that instance has no LocationPoint, the cast
                    // gives null and reading Point throws, ending in the catch block.
                    if (GetCenSerPoint(list3New.ElementAt(0)).DistanceTo(xyzCut3) + GetCenSerPoint(list3New.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) > GetCenSerPoint(list3New.ElementAt(1)).DistanceTo(xyzCut3) + GetCenSerPoint(list3New.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        ductLine33 = list3New.ElementAt(0);
                        ductLine3 = list3New.ElementAt(1);
                    }
                    else
                    {
                        ductLine33 = list3New.ElementAt(1);
                        ductLine3 = list3New.ElementAt(0);
                    }
                    // Only the three nearer halves are moved, all by the same vertical vector.
                    List<ElementId> pipeIdList = new List<ElementId>();
                    pipeIdList.Add(ductLine2.Id);
                    pipeIdList.Add(ductLine22.Id);
                    pipeIdList.Add(ductLine3.Id);
                    distance = Math.Abs(distance);
                    //移动相应管道
                    ElementTransformUtils.MoveElements(doc, pipeIdList, xyz * Math.Abs(distance));

                    // Regenerating makes the moved curves current before the points and directions
                    // below are read from them.
                    doc.Regenerate();

                    Conduit ductpipenew1 = null;
                    Conduit ductpipenew2 = null;
                    Conduit ductpipenew3 = null;
                    XYZ ptNew1 = null;
                    XYZ ptNew2 = null;
                    XYZ ptNew3 = null;
                    // A right angle gives a vertical link whose new end lies straight above or
                    // below the cut point. The comparison is exact, so only the value Math.PI / 2
                    // itself takes this path.
                    if (angle == Math.PI / 2)
                    {
                        ptNew1 = xyzCut1 + xyz * Math.Abs(distance);
                        ptNew2 = xyzCut2 + xyz * Math.Abs(distance);
                        ptNew3 = xyzCut3 + xyz * Math.Abs(distance);
                        ductpipenew1 = BradaDor.NewMepCurve(ductLine1, xyzCut1, ptNew1) as Conduit;
                        ductpipenew2 = BradaDor.NewMepCurve(ductLine11, xyzCut2, ptNew2) as Conduit;
                        ductpipenew3 = BradaDor.NewMepCurve(ductLine33, xyzCut3, ptNew3) as Conduit;

                    }
                    else
                    {
                        // Otherwise the new end is also pushed sideways by |distance| /
                        // tan(angle), along the moved half and away from the cut point, so the
                        // link slopes at the given angle. For distance 1 the shift is 1 at 45
                        // degrees and about 0.577 at 60 degrees.
                        ptNew1 = xyzCut1 + xyz * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductLine2, xyzCut1).Normalize();
                        ptNew2 = xyzCut2 + xyz * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductLine22, xyzCut2).Normalize();
                        ptNew3 = xyzCut3 + xyz * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(ductLine3, xyzCut3).Normalize();
                        // Each link conduit uses the stationary half as its template and runs from
                        // the original cut point to the new point.
                        ductpipenew1 = BradaDor.NewMepCurve(ductLine1, xyzCut1, ptNew1) as Conduit;
                        ductpipenew2 = BradaDor.NewMepCurve(ductLine11, xyzCut2, ptNew2) as Conduit;
                        ductpipenew3 = BradaDor.NewMepCurve(ductLine33, xyzCut3, ptNew3) as Conduit;
                    }
                    //1 转换线管
                    HYPiping<Conduit> hypipenew1 = new HYPiping<Conduit>(ductLine2);
                    HYPiping<Conduit> hypipenew2 = new HYPiping<Conduit>(ductLine22);
                    HYPiping<Conduit> hypipenew3 = new HYPiping<Conduit>(ductLine3);
                    // If any new point does not lie on its moved half, for instance when the
                    // sideways shift is longer than that half, the user is asked. Any answer but
                    // Yes rolls the sub-transaction back and returns.
                    if (!hypipenew1.IsPointOnPipingCurve(ptNew1) ||
                        !hypipenew2.IsPointOnPipingCurve(ptNew2) ||
                        !hypipenew3.IsPointOnPipingCurve(ptNew3)
                        )
                    {
                        if (MessageBox.Show(langHelper.GetString(8956), langHelper.GetString(6014), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            trans.RollBack();
                            return;
                        }
                    }
                    // Each conduit gets two elbows: the stationary half meets the link at the cut
                    // point, and the link meets the moved half at the new point. The last argument
                    // is the cut point in both calls.
                    ConnectWithElbow(ductLine1, ductpipenew1, xyzCut1, xyzCut1);
                    ConnectWithElbow(ductpipenew1, ductLine2, ptNew1, xyzCut1);
                    ConnectWithElbow(ductLine11, ductpipenew2, xyzCut2, xyzCut2);
                    ConnectWithElbow(ductpipenew2, ductLine22, ptNew2, xyzCut2);
                    ConnectWithElbow(ductLine33, ductpipenew3, xyzCut3, xyzCut3);
                    ConnectWithElbow(ductpipenew3, ductLine3, ptNew3, xyzCut3);
                }
                else
                {
                    BelbeTec.Show(langHelper.GetString(9020));
                }
            }
            catch (Exception)
            {
                //如果出错，回滚子事务
                SubTransactionSubCommit(trans, false);
            }
            finally
            {
                //子事务关闭  
                SubTransactionSubCommit(trans, true);
            }
        }
        #endregion
    }
}
