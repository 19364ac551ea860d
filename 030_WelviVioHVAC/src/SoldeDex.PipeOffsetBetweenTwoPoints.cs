/*
 * Offsets the stretch of a Revit pipe between two picked points sideways. It splits the pipe at
 * both points, moves the middle piece, and bridges each gap with a new pipe joined by elbows. The
 * two NewPipePIANYI overloads share that body. The first picks the offset direction from an
 * interactive jig, a horizontal side vector or a curve normal, depending on model; the second
 * takes it from the caller. Both edit inside a SubTransaction that is rolled back on cancel, and a
 * ref flag shared with the caller controls a right-angle retry when the sloped branches would
 * overshoot. OrderByDirection sorts two pieces by which side of liveXyz1 they extend to.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.HVAC.DuctSideAirVent;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;
using File = System.IO.File;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 在平行平移时候调用的
        /// </summary>
        public bool NewPipePIANYI(Pipe pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirectSJ = false, bool bIsSJPY = true, bool bIsNotXHPYJig = true)
        {
            // Returns true only when the pipe was cut, moved and reconnected. It returns false
            // when a prompt is declined, the jig fails, the user cancels the overshoot dialog or
            // an exception is caught.
            bool result = false;
            Document doc = pipe.Document;
            XYZ vecMove = XYZ.Zero;
            // When bIsNotXHPYJig is false, as in the right-angle retry below, the direction stored
            // in vecPyMove by the earlier call is reused and the jig is not run again.
            if (bIsNotXHPYJig == false)
            {
                vecMove = vecPyMove;
            }
            // The curve is cloned before any split, so GetCurveNormal in the 立管 branch works on
            // the pipe's original geometry.
            Curve pipeCurve = (pipe.Location as LocationCurve).Curve.Clone();

            // isDirectSJ skips every pre-check, prompt and the jig, so the given distance is used
            // as is.
            if (!isDirectSJ)
            {
                if (model == "立管")
                {
                    // An offset shorter than CalculateBendOffset for this angle needs
                    // confirmation. Any answer but Yes returns false before anything in the
                    // document changes.
                    if (Math.Abs(distance) < CalculateBendOffset(pipe, angle))
                    {
                        var dr = ShowYesNoQuestion("平移距离可能太小，可能无效，继续创建平行平移风锥？");
                        if (System.Windows.Forms.DialogResult.Yes != dr)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (bIsSJPY == true && bIsNotXHPYJig == true)
                    {
                        double distanceSJ = 0;
                        // normalLine is the midpoint of the two picked points and serves as the
                        // reference point handed to the jig.
                        var normalLine = (xyz1 + xyz2) / 2;
                        UIDocument uIDoc = new UIDocument(pipe.Document);
                        bool isGet = MoveDirectionJigUtil.GetMepMoveDirAndDis(uIDoc, pipe as MEPCurve, normalLine, ref vecMove, ref distanceSJ);
                        if (!isGet)
                        {
                            System.Windows.Forms.MessageBox.Show("获取水管平移方向或者距离不正确！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return false;
                        }
                        // The jig's distance replaces the argument and is written back through
                        // dPyDis and vecPyMove, so the caller and a later retry see the same
                        // values.
                        distance = distanceSJ;
                        dPyDis = distanceSJ;
                        vecPyMove = vecMove;
                    }
                    // When the jig ran, this threshold check uses the jig's distance rather than
                    // the one passed in.
                    if (Math.Abs(distance) < CalculateBendOffset(pipe, angle))
                    {
                        var dr = ShowYesNoQuestion("桥架实际向下平移距离过小，无法实现创建，是否继续创建无恒温平移！");
                        if (System.Windows.Forms.DialogResult.Yes != dr)
                        {
                            return false;
                        }
                    }
                }
            }
            var elementId = pipe.Id;
            // All splits, moves and new pipes are made in this sub-transaction, so a rollback
            // restores the original single pipe.
            SubTransaction subTransaction = new SubTransaction(doc);// 开启子事务，用于回滚
            try
            {
                subTransaction.Start();
                HYPiping<Pipe> livePipe = new HYPiping<Pipe>(pipe);
                // liveXyz1 and liveXyz2 are the picked points projected onto the pipe, and every
                // cut and new pipe end is placed on them.
                var liveXyz1 = livePipe.GetProject(xyz1);
                
                var liveXyz2 = livePipe.GetProject(xyz2);
                // A fixed probe point supplies a side direction; the second probe is used only
                // when the first lies on the pipe itself.
                XYZ newDir = new XYZ(100, 100, 100);
                if (livePipe.IsPointOnPipingCurve(newDir))
                {
                    newDir = new XYZ(177, 258, 0);
                }

                var liveXyz3 = livePipe.GetProject(newDir,false);
                // The probe is moved to the height of its projection before subtracting, so the
                // vector has zero Z. For example, probe (100,100,100) projecting to (100,0,5)
                // gives (0,100,0), normalized to (0,1,0).
                newDir = new XYZ(newDir.X, newDir.Y,liveXyz3.Z)-liveXyz3;
                newDir = newDir.Normalize();
                XYZ asPoint = livePipe.StartConnector.Connector.Origin + (newDir * 10);
                bool isSameLine = new HYCreatePipeHelper().judgePointIsAnotherLine(livePipe.GetLocationCurve() as Line, asPoint);
                // The sign is flipped when judgePointIsAnotherLine returns false for the point 10
                // units from the start connector along newDir.
                if (!isSameLine)
                {
                    newDir = -1 * newDir.Normalize();
                }

                var pipeArray1 = new List<Pipe>();
                // Split at liveXyz1. The piece containing liveXyz2 (tolerance 1e-6) becomes
                // forPipe04 to be split again, and the other becomes forPipe01, the untouched run
                // on the xyz1 side. ElementAt needs two pieces.
                pipeArray1 = livePipe.Separate(liveXyz1);
                Pipe forPipe01 = null;
                Pipe forPipe02 = null;
                Pipe forPipe03 = null;
                Pipe forPipe04 = null;
                var liveDuct2 = new HYPiping<Pipe>(pipeArray1.ElementAt(0));

                if (new HYPiping<Pipe>(pipeArray1.ElementAt(1)).IsPointOnPipingCurve(liveXyz2, 0.000001))
                {
                    forPipe01 = pipeArray1.ElementAt(0);
                    forPipe04 = pipeArray1.ElementAt(1);
                }
                else
                {
                    forPipe01 = pipeArray1.ElementAt(1);
                    forPipe04 = pipeArray1.ElementAt(0);
                }

                var pipeArray2 = new List<Pipe>();
                pipeArray2 = new HYPiping<Pipe>(forPipe04).Separate(liveXyz2);

                // Regenerate so PipeMidPoint reads the geometry of the pieces just created by the
                // second split.
                doc.Regenerate();
                // Of the two new pieces, the one whose midpoint has the larger summed distance to
                // both cut points lies outside the span and becomes forPipe03. For cuts at x=0 and
                // x=10, pieces 0–10 and 10–30 give sums 10 and 30, so 10–30 is forPipe03 and 0–10
                // is forPipe02, the piece to move.
                if (PipeMidPoint(pipeArray2.ElementAt(0)).DistanceTo(liveXyz2) + PipeMidPoint(pipeArray2.ElementAt(0)).DistanceTo(liveXyz1)
                    > PipeMidPoint(pipeArray2.ElementAt(1)).DistanceTo(liveXyz2) +
                    PipeMidPoint(pipeArray2.ElementAt(1)).DistanceTo(liveXyz1))
                {
                    forPipe03 = pipeArray2.ElementAt(0);
                    forPipe02 = pipeArray2.ElementAt(1);
                }
                else
                {
                    forPipe03 = pipeArray2.ElementAt(1);
                    forPipe02 = pipeArray2.ElementAt(0);
                }
                // Only the two model values below set a direction; any other value leaves it null.
                XYZ forPipe02Dir = null;
                if (model == "平行平移")
                {
                    if (bIsSJPY)
                    {
                        // vecMove is the jig's vector, or vecPyMove when the jig was skipped
                        // through bIsNotXHPYJig.
                        forPipe02Dir = vecMove;
                    }
                    else
                    {
                        // Without the jig, the sign of distance picks the side of newDir, and only
                        // its magnitude is used for the move.
                        if (distance > 0)
                        {
                            forPipe02Dir = newDir;
                        }
                        else
                        {
                            forPipe02Dir = -1 * newDir;
                        }
                    }
                }
                if (model == "立管")
                {
                    if (distance > 0)
                    {
                        // 立管 uses a normal of the original curve, with the flag chosen by the sign
                        // of distance.
                        forPipe02Dir = GetCurveNormal(pipeCurve, true);
                    }
                    else
                    {
                        forPipe02Dir = GetCurveNormal(pipeCurve, false);
                    }
                }
                Pipe forPipe05 = null;
                Pipe forPipe06 = null;
                XYZ newXYZ03 = null;
                XYZ newXYZ04 = null;
                // Only the middle piece moves, by the direction scaled by |distance|, so the
                // offset equals |distance| only for a unit direction.
                ElementTransformUtils.MoveElement(doc, forPipe02.Id, forPipe02Dir * Math.Abs(distance));
                // Regenerate so forPipe02's connectors below report the moved position.
                doc.Regenerate();
                // This is an exact comparison; the retry passes exactly Math.PI / 2, so it always
                // lands here with branches perpendicular to the pipe.
                if (angle == Math.PI / 2)
                {
                    newXYZ03 = liveXyz1 + (forPipe02Dir * Math.Abs(distance));
                    newXYZ04 = liveXyz2 + (forPipe02Dir * Math.Abs(distance));
                    // Both connecting pipes are made through BradaDor.NewPipe with forPipe01 as
                    // the first argument, each running from a cut point on the original line to
                    // its offset point.
                    forPipe05 = BradaDor.NewPipe(forPipe01, liveXyz1, newXYZ03);
                    forPipe06 = BradaDor.NewPipe(forPipe01, liveXyz2, newXYZ04);
                }
                else
                {
                    // Each offset end is pulled toward the other cut point by
                    // |distance|/tan(angle). With |distance| 1 and angle π/4 the pull is 1, giving
                    // 45° branches; π/3 gives about 0.577.
                    newXYZ03 = liveXyz1 + (forPipe02Dir * Math.Abs(distance)) + ((Math.Abs(distance) / Math.Tan(angle)) * (liveXyz2 - liveXyz1).Normalize());
                    newXYZ04 = liveXyz2 + (forPipe02Dir * Math.Abs(distance)) + ((Math.Abs(distance) / Math.Tan(angle)) * (liveXyz1 - liveXyz2).Normalize());
                    forPipe05 = BradaDor.NewPipe(forPipe01, liveXyz1, newXYZ03);
                    forPipe06 = BradaDor.NewPipe(forPipe01, liveXyz2, newXYZ04);
                }
                var hyToNow = new HYPiping<Pipe>(forPipe02);
                // newXYZ03, dct2Fir (liveXyz1 offset straight out) and mediuXYZ (midpoint of the
                // moved piece) lie on one line. The summed distance exceeds the direct one only
                // when newXYZ03 falls outside that segment. With the midpoint 5 away and a pull of
                // 6, the sum is 6 + 1 = 7 > 5, which triggers this branch.
                var mediuXYZ = (hyToNow.EndConnector.Origin + hyToNow.StartConnector.Origin) / 2;
                var dct2Fir = (liveXyz1 + (forPipe02Dir * Math.Abs(distance)));
                if (newXYZ03.DistanceTo(mediuXYZ) + dct2Fir.DistanceTo(newXYZ03) > dct2Fir.DistanceTo(mediuXYZ) + 1e-06 || bIsGroupReCmdValue)
                {
                    {
                        // The first time, a FormPYSJWrong dialog is shown. Cancel rolls back and
                        // returns false. OK sets the ref flag, rolls back and retries at a right
                        // angle with bIsNotXHPYJig false.
                        if (!bIsGroupReCmdValue)
                        {
                            var dt = new FormPYSJWrong(StringTable.Decryptor.m9JtkDngqg(8840)) { Text = "提示" };
                            if (dt.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                bIsGroupReCmdValue = true;
                                subTransaction.RollBack();
                                // The pipe is fetched again by id because the rollback undid the
                                // splits and restored the original element.
                                var isRes = NewPipePIANYI(doc.GetElementById(elementId) as Pipe, xyz1, xyz2, distance, Math.PI / 2, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirectSJ, bIsSJPY, false);
                                doc.Regenerate();
                                return isRes;
                            }
                            else
                            {
                                subTransaction.RollBack();
                                return false;
                            }
                        }
                        else
                        {
                            // Once the flag is set it stays set for the caller through the ref.
                            // Later calls skip the check and connect whatever geometry results.
                            ConnectWithElbow(forPipe01, forPipe05, liveXyz1, liveXyz1);
                            ConnectWithElbow(forPipe05, forPipe02, newXYZ03, liveXyz1);

                            ConnectWithElbow(forPipe02, forPipe06, liveXyz2, newXYZ04);
                            ConnectWithElbow(forPipe06, forPipe03, liveXyz2, liveXyz2);
                            result = true;
                            subTransaction.Commit();
                            return result;
                        }
                    }
                }
                // Four elbows join the run: forPipe01 to forPipe05 at liveXyz1, forPipe05 to the
                // moved forPipe02, forPipe02 to forPipe06, and forPipe06 to forPipe03 at liveXyz2.
                ConnectWithElbow(forPipe01, forPipe05, liveXyz1, liveXyz1);
                ConnectWithElbow(forPipe05, forPipe02, newXYZ03, liveXyz1);

                ConnectWithElbow(forPipe02, forPipe06, liveXyz2, newXYZ04);
                ConnectWithElbow(forPipe06, forPipe03, liveXyz2, liveXyz2);
                result = true;
                subTransaction.Commit();
            }
            catch (Exception ex)
            {
                // Any exception, for example ElementAt when a split yields fewer than two pieces,
                // ends with false and the sub-transaction ended with false passed.
                result = false;
                EndSubTransaction(subTransaction, false);
            }
            finally
            {
                EndSubTransaction(subTransaction, true);
            }
            return result;
        }

        /// <summary>
        /// 在矢量平移时候调用的
        /// </summary>
        public bool NewPipePIANYI(Pipe pipe, XYZ xyz1, XYZ xyz2, double distance, double angle, XYZ vecDir, string model, ref double dPyDis, ref XYZ vecPyMove, ref bool bIsGroupReCmdValue, bool isDirectSJ = false, bool bIsSJPY = true, bool bIsNotXHPYJig = true)
        {
            // Works like the parallel overload, except that the caller's vecDir sets the direction
            // for every model and no jig runs. dPyDis and vecPyMove are only handed on to the
            // retry.
            var elementId = pipe.Id;
            bool result = false;
            Document doc = pipe.Document;
            XYZ vecMove = XYZ.Zero;
            Curve pipeCurve = (pipe.Location as LocationCurve).Curve.Clone();

            // Both branches test the same CalculateBendOffset threshold and differ only in the
            // prompt text; declining returns false before any change.
            if (!isDirectSJ)
            {
                if (model == "立管")
                {
                    if (Math.Abs(distance) < CalculateBendOffset(pipe, angle))
                    {
                        var dr = ShowYesNoQuestion("平移距离可能太小，可能无效，继续创建平行平移风锥？");
                        if (System.Windows.Forms.DialogResult.Yes != dr)
                        {
                            return false;
                        }
                    }
                }

                else if (Math.Abs(distance) < CalculateBendOffset(pipe, angle))
                {
                    var dr = ShowYesNoQuestion("桥架实际向下平移距离过小，无法实现创建，是否继续创建无恒温平移！");
                    if (System.Windows.Forms.DialogResult.Yes != dr)
                    {
                        return false;
                    }
                }

            }

            SubTransaction subTransaction = new SubTransaction(doc);// 开启子事务，用于回滚
            try
            {
                subTransaction.Start();
                HYPiping<Pipe> livePipe = new HYPiping<Pipe>(pipe);
                var liveXyz1 = livePipe.GetProject(xyz1);
                var liveXyz2 = livePipe.GetProject(xyz2);
                XYZ newDir = new XYZ(100, 100, 100);
                if (livePipe.IsPointOnPipingCurve(newDir))
                {
                    newDir = new XYZ(177, 258, 0);
                }

                var liveXyz3 = livePipe.GetProject(newDir,false);
                newDir = new XYZ(newDir.X, newDir.Y, liveXyz3.Z) - liveXyz3;
                newDir = newDir.Normalize();
                XYZ asPoint = livePipe.StartConnector.Connector.Origin + (newDir * 10);
                bool isSameLine = new HYCreatePipeHelper().judgePointIsAnotherLine(livePipe.GetLocationCurve() as Line, asPoint);
                if (!isSameLine)
                {
                    newDir = -1 * newDir.Normalize();
                }
                var pipeArray1 = new List<Pipe>();
                // The pipe is split and the pieces are classified exactly as in the parallel
                // overload: forPipe01 and forPipe03 stay, and forPipe02 is the piece between the
                // cut points.
                pipeArray1 = livePipe.Separate(liveXyz1);
                Pipe forPipe01 = null;
                Pipe forPipe02 = null;
                Pipe forPipe03 = null;
                Pipe forPipe04 = null;
                var liveDuct2 = new HYPiping<Pipe>(pipeArray1.ElementAt(0));

                if (new HYPiping<Pipe>(pipeArray1.ElementAt(1)).IsPointOnPipingCurve(liveXyz2, 0.000001))
                {
                    forPipe01 = pipeArray1.ElementAt(0);
                    forPipe04 = pipeArray1.ElementAt(1);
                }
                else
                {
                    forPipe01 = pipeArray1.ElementAt(1);
                    forPipe04 = pipeArray1.ElementAt(0);
                }

                var pipeArray2 = new List<Pipe>();
                pipeArray2 = new HYPiping<Pipe>(forPipe04).Separate(liveXyz2);

                doc.Regenerate();
                // Regenerated midpoints decide which piece of the second split lies between
                // liveXyz1 and liveXyz2.
                if (PipeMidPoint(pipeArray2.ElementAt(0)).DistanceTo(liveXyz2) + PipeMidPoint(pipeArray2.ElementAt(0)).DistanceTo(liveXyz1)
                    > PipeMidPoint(pipeArray2.ElementAt(1)).DistanceTo(liveXyz2) +
                    PipeMidPoint(pipeArray2.ElementAt(1)).DistanceTo(liveXyz1))
                {
                    forPipe03 = pipeArray2.ElementAt(0);
                    forPipe02 = pipeArray2.ElementAt(1);
                }
                else
                {
                    forPipe03 = pipeArray2.ElementAt(1);
                    forPipe02 = pipeArray2.ElementAt(0);
                }

                // vecDir is used unnormalized, so its length scales the offset; a vector of length
                // 2 with distance 3 moves the piece 6.
                XYZ forPipe02Dir = vecDir;

                Pipe forPipe05 = null;
                Pipe forPipe06 = null;
                XYZ newXYZ03 = null;
                XYZ newXYZ04 = null;

                ElementTransformUtils.MoveElement(doc, forPipe02.Id, forPipe02Dir * Math.Abs(distance));
                doc.Regenerate();

                // Same right-angle and sloped end-point rule as the parallel overload.
                if (angle == Math.PI / 2)
                {
                    newXYZ03 = liveXyz1 + forPipe02Dir * Math.Abs(distance);
                    newXYZ04 = liveXyz2 + forPipe02Dir * Math.Abs(distance);
                    forPipe05 = BradaDor.NewPipe(forPipe01, liveXyz1, newXYZ03);
                    forPipe06 = BradaDor.NewPipe(forPipe01, liveXyz2, newXYZ04);
                }
                else
                {
                    newXYZ03 = liveXyz1 + (forPipe02Dir * Math.Abs(distance)) + ((Math.Abs(distance) / Math.Tan(angle)) * (liveXyz2 - liveXyz1).Normalize());
                    newXYZ04 = liveXyz2 + (forPipe02Dir * Math.Abs(distance)) + ((Math.Abs(distance) / Math.Tan(angle)) * (liveXyz1 - liveXyz2).Normalize());
                    forPipe05 = BradaDor.NewPipe(forPipe01, liveXyz1, newXYZ03);
                    forPipe06 = BradaDor.NewPipe(forPipe01, liveXyz2, newXYZ04);
                }
                var hyToNow = new HYPiping<Pipe>(forPipe02);
                var mediuXYZ = (hyToNow.EndConnector.Origin + hyToNow.StartConnector.Origin) / 2;
                var dct2Fir = (liveXyz1 + (forPipe02Dir * Math.Abs(distance)));
                // Same overshoot test: true when newXYZ03 falls outside the segment from the
                // straight offset of liveXyz1 to the moved piece's midpoint.
                if ((newXYZ03.DistanceTo(mediuXYZ) + dct2Fir.DistanceTo(newXYZ03) > dct2Fir.DistanceTo(mediuXYZ) + 1e-06) || bIsGroupReCmdValue)
                {
                    {
                        if (!bIsGroupReCmdValue)
                        {
                            var dt = new FormPYSJWrong(StringTable.Decryptor.m9JtkDngqg(8840)) { Text = "提示" };
                            if (dt.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                bIsGroupReCmdValue = true;
                                subTransaction.RollBack();
                                // The retry keeps vecDir and forces a right angle, and the set
                                // flag makes it connect without asking again.
                                var isRes = NewPipePIANYI(doc.GetElementById(elementId) as Pipe, xyz1, xyz2, distance, Math.PI / 2, vecDir, model, ref dPyDis, ref vecPyMove, ref bIsGroupReCmdValue, isDirectSJ, bIsSJPY, false);
                                doc.Regenerate();
                                return isRes;
                            }
                            else
                            {
                                subTransaction.RollBack();
                                return false;
                            }
                        }
                        else
                        {
                            ConnectWithElbow(forPipe01, forPipe05, liveXyz1, liveXyz1);
                            ConnectWithElbow(forPipe05, forPipe02, newXYZ03, liveXyz1);

                            ConnectWithElbow(forPipe02, forPipe06, liveXyz2, newXYZ04);
                            ConnectWithElbow(forPipe06, forPipe03, liveXyz2, liveXyz2);
                            result = true;
                            subTransaction.Commit();
                            return result;
                        }
                    }
                }
                // Same four-elbow chain from forPipe01 through the moved forPipe02 to forPipe03.
                ConnectWithElbow(forPipe01, forPipe05, liveXyz1, liveXyz1);
                ConnectWithElbow(forPipe05, forPipe02, newXYZ03, liveXyz1);

                ConnectWithElbow(forPipe02, forPipe06, liveXyz2, newXYZ04);
                ConnectWithElbow(forPipe06, forPipe03, liveXyz2, liveXyz2);
                result = true;
                subTransaction.Commit();
            }
            catch (Exception ex)
            {
                // Exceptions produce false, with the sub-transaction ended with false passed.
                result = false;
                EndSubTransaction(subTransaction, false);
            }
            finally
            {
                EndSubTransaction(subTransaction, true);
            }
            return result;
        }

        /// <summary>
        /// 判定分数个管道的方向
        /// </summary>
        private void OrderByDirection(out MEPCurve forPipe05, out MEPCurve forPipe06, List<MEPCurve> forArr, XYZ liveXyz1, XYZ liveXyz2)
        {
            // Both outputs are cleared first, and forArr needs at least two entries. Only the
            // first entry's position is tested; the second takes the other role.
            forPipe05 = null;
            forPipe06 = null;
            XYZ dir34 = (liveXyz2 - liveXyz1).Normalize();
            XYZ otherForArr0 = new HYPiping<MEPCurve>(forArr[0]).GetDistancePoint(liveXyz1);
            XYZ dir21 = (otherForArr0 - liveXyz1).Normalize();
            // Within 90° of liveXyz1→liveXyz2 means forArr[0] extends toward liveXyz2. For
            // liveXyz1 (0,0,0), liveXyz2 (10,0,0) and a point at (4,1,0), the angle is about 14°,
            // so forArr[0] becomes forPipe06.
            if (dir21.AngleTo(dir34) < Math.PI / 2)
            {
                forPipe05 = forArr[1];
                forPipe06 = forArr[0];
            }
            else
            {
                forPipe05 = forArr[0];
                forPipe06 = forArr[1];
            }
        }
    }
}
