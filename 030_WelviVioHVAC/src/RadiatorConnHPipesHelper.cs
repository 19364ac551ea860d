/*
 * Connects a radiator's horizontal supply or return branch pipe to a main pipe in a Revit model in
 * one of three styles: through bridge fittings around a crossed pipe, with a double elbow, or with
 * a single elbow. Each public method takes the branch end nearest the main and projects it onto
 * the main's infinite line. It then measures the vertical gap between the two. A near-zero gap
 * joins the branch straight to the main, and a gap above a style-specific minimum adds a
 * horizontal leg plus a vertical or sloped drop first; any other gap only sets connMSG. The join
 * is a tee when the projection lies well inside the main, otherwise an elbow, and the main-side
 * pipes are returned, while the bridge and double-elbow routines also append new riser pipes to
 * the list shared through the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器水平管接管业务类
    /// </summary>
    public class RadiatorConnHPipesHelper
    {
        /// <summary>
        /// 立管集合
        /// </summary>
        List<Pipe> _riserPipe;

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so pipes appended by the bridge and
        /// double-elbow routines are visible to the caller; it must be non-null once either routine
        /// reaches its offset case.
        /// </summary>
        public RadiatorConnHPipesHelper(List<Pipe> riserPipe)
        {
            this._riserPipe = riserPipe;
        }

        #region 跨桥连接散热器圆管

        /// <summary>
        /// 跨桥连接散热器圆管
        /// </summary>
        /// <param name="side">供回水支管</param>
        /// <param name="main">要连接管线的干管</param>
        /// <param name="beOverPipe">跨越立管</param>
        /// <param name="overVector">跨桥连接方向</param>
        /// <returns>与支管连接后的干管</returns>
        public List<Pipe> ConnPipesByOverBridge(Pipe side, Pipe main, Pipe beOverPipe, XYZ overVector, ref string connMSG)
        {
            // With no direction given, the bridge defaults to straight down (negative Z), which is
            // passed on to NewUnionFittings.
            if (overVector == null)
            {
                overVector = new XYZ(0, 0, -1);
            }

            // Wrappers give connector and diameter access; the crossed pipe's wrapper is used only
            // for its start height in this routine.
            HYPiping<Pipe> sidePipe = new HYPiping<Pipe>(side);
            HYPiping<Pipe> mainPipe = new HYPiping<Pipe>(main);
            HYPiping<Pipe> overPipe = new HYPiping<Pipe>(beOverPipe);

            List<Pipe> lstTemp = new List<Pipe>();
            Document doc = side.Document;
            double doubleTempDiameter = sidePipe.GetDiameter();
            double mainDiameter = mainPipe.GetDiameter();

            // The main is made an infinite line so the branch end can be projected onto it even
            // beyond the pipe's ends; the branch line stays bounded.
            ObmeMex maineline = new ObmeMex(mainPipe.StartConnector.Origin, mainPipe.EndConnector.Origin);
            maineline.MakeUnBound();
            ObmeMex sideLine = new ObmeMex(sidePipe.StartConnector.Origin, sidePipe.EndConnector.Origin);

            // findXYZOrig is the branch end nearer the main; originOftheLine is its foot on the
            // main line; endPointUpOrDown sits at the foot's X and Y but the branch end's height,
            // so distance is the vertical gap. Example: branch end (12,1,3), main along X through
            // (0,0,2.5) gives foot (12,0,2.5), turning point (12,0,3) and distance 0.5.
            XYZ findXYZOrig = this.GetcloseOrig(sidePipe, mainPipe);
            sidePipe.GetCloseConnector(findXYZOrig, false);
            XYZ originOftheLine = maineline.GetProject(findXYZOrig);
            XYZ endPointUpOrDown = new XYZ(originOftheLine.X, originOftheLine.Y, findXYZOrig.Z);
            double distance = originOftheLine.DistanceTo(endPointUpOrDown);
            List<Pipe> pipeOfMain = null;
            IList<Pipe> splitHYPipeError = new List<Pipe>();
            HYRotateFamilyInstance rotateFam = new HYRotateFamilyInstance();

            double sidePipeOriginElevation = sidePipe.StartConnector.Origin.Z;
            double beOverPipeOriginElevation = overPipe.StartConnector.Origin.Z;
            // True when the branch and the crossed pipe start at the same height within 0.0001;
            // only the offset case uses it, to choose where the bridge starts and what is recorded
            // as a riser.
            bool needDeleteFirstPipe = Math.Abs(sidePipeOriginElevation - beOverPipeOriginElevation) <= 0.0001;
            SoldeDex hyc = new SoldeDex();
            List<Pipe> addPipes = new List<Pipe>();
            Pipe beforeUnionRotatePipe = null;
            // Branch and main at practically the same height: the branch is joined directly to the
            // main with no vertical drop.
            if (distance <= 0.016404199475065617)
            {
                Pipe mainSidePipe = sidePipe.Piping;
                // If the branch line doesn't already reach the foot, a leg from the branch end to
                // the foot is added and elbowed to the branch, and that leg becomes the piece
                // joined to the main.
                if (!sideLine.IsPointOnCurveLine(originOftheLine))
                {
                    Pipe conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, originOftheLine);
                    // Reapplies the branch diameter read at the start, through the 304.8 scaling
                    // in SetPipeDiameter.
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    //连接两根管线
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }
                // A tee is used only when the foot lies on the main and is at least 1.5 main
                // diameters from both endpoints, leaving room for the fitting; e.g. with a main
                // diameter of 0.1 the foot must be 0.15 or more from each end.
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    // Separate splits the main at the foot; both halves replace the original main
                    // in the returned list.
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(mainSidePipe);
                    // Regenerate updates the document so the split and the moves take effect
                    // before the tee is built from the two halves and the branch piece.
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(mainSidePipe);
                    //更换成三通接头
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                    beforeUnionRotatePipe = mainSidePipe;
                    // The bridge around the crossed pipe starts from the piece that reaches the
                    // main; pipes it creates come back in addPipes, which this direct case doesn't
                    // record as risers.
                    hyc.NewUnionFittings(beforeUnionRotatePipe, beOverPipe, doc, overVector, ref connMSG, ref addPipes);
                }
                else
                {
                    // Foot too close to an end or off the main: the whole main is elbowed to the
                    // branch piece and returned as a single pipe.
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(mainSidePipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                    beforeUnionRotatePipe = mainSidePipe;
                    //绘制一个跨桥管
                    hyc.NewUnionFittings(beforeUnionRotatePipe, beOverPipe, doc, overVector, ref connMSG, ref addPipes);
                }
            }
            else if (distance > (doubleTempDiameter + mainDiameter) * 1.5)
            {
                // Reached when the vertical gap exceeds 1.5 times the sum of the branch and main
                // diameters; e.g. 0.0656 and 0.1312 give a minimum gap of 0.2952. The branch turns
                // at endPointUpOrDown and drops vertically to the main.
                Pipe mainSidePipe = sidePipe.Piping;
                // Here the horizontal leg ends at the turning point above or below the foot, not
                // at the foot itself.
                if (!sideLine.IsPointOnCurveLine(endPointUpOrDown))
                {
                    Pipe conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, endPointUpOrDown);
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }
                // Vertical drop from the turning point down or up to the foot, given the branch
                // diameter and elbowed to the horizontal piece.
                Pipe conPipes = BradaDor.NewPipe(sidePipe.Piping, endPointUpOrDown, originOftheLine);
                this.SetPipeDiameter(conPipes, doubleTempDiameter);
                rotateFam.MovePiping(conPipes);
                splitHYPipeError = new List<Pipe>();
                splitHYPipeError.Add(mainSidePipe);
                splitHYPipeError.Add(conPipes);
                hyc.NewElbowFitting(splitHYPipeError, true);
                // Same tee-or-elbow test as the direct case, now joining the vertical drop to the
                // main.
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(conPipes);
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                }
                else
                {
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                }

                // Same-height case: the bridge starts from the horizontal piece and the vertical
                // drop is recorded as a riser; otherwise the bridge starts from the vertical drop
                // and the pipes it created are recorded instead.
                if (needDeleteFirstPipe)
                {
                    beforeUnionRotatePipe = mainSidePipe;
                }
                else
                {
                    beforeUnionRotatePipe = conPipes;
                }
                hyc.NewUnionFittings(beforeUnionRotatePipe, beOverPipe, doc, overVector, ref connMSG, ref addPipes);
                if (needDeleteFirstPipe)
                {
                    this._riserPipe.Add(conPipes);
                }
                else
                {
                    this._riserPipe.AddRange(addPipes);
                }
            }
            else
            {
                // A gap between the tolerance and the minimum can't be routed: only the message is
                // set, no pipes are made, and the returned list is empty.
                connMSG = MessageCatalog.StringTable.GetMessageByCode(8062);
            }

            // Holds the main-side pipes now joined: the two halves after a tee, or the original
            // main after an elbow.
            return lstTemp;
        }
        #endregion


        #region 双弯连接回水管

        /// <summary>
        /// 双弯连接回水管
        /// </summary>
        /// <param name="side">要连接的供回水支管</param>
        /// <param name="main">要连接的散热器下方的干管</param>
        /// <param name="beOverPipe">所穿越的管线</param>
        /// <returns></returns>
        public List<Pipe> ConnPipesByDoubleElbow(Pipe side, Pipe main, Pipe beOverPipe, ref string connMSG)
        {
            // Same layout as the bridge routine but with no bridge fittings; the crossed pipe's
            // wrapper is used only for its diameter.
            HYPiping<Pipe> sidePipe = new HYPiping<Pipe>(side);
            HYPiping<Pipe> mainPipe = new HYPiping<Pipe>(main);
            HYPiping<Pipe> overPipe = new HYPiping<Pipe>(beOverPipe);
            List<Pipe> lstTemp = new List<Pipe>();
            Document doc = side.Document;
            double doubleTempDiameter = sidePipe.GetDiameter();
            double mainDiameter = mainPipe.GetDiameter();
            double overDiameter = overPipe.GetDiameter();
            ObmeMex maineline = new ObmeMex(mainPipe.StartConnector.Origin, mainPipe.EndConnector.Origin);
            maineline.MakeUnBound();
            ObmeMex sideLine = new ObmeMex(sidePipe.StartConnector.Origin, sidePipe.EndConnector.Origin);

            XYZ findXYZOrig = this.GetcloseOrig(sidePipe, mainPipe);
            XYZ originOftheLine = maineline.GetProject(findXYZOrig);
            XYZ endPointUpOrDown = new XYZ(originOftheLine.X, originOftheLine.Y, findXYZOrig.Z);
            double distance = originOftheLine.DistanceTo(endPointUpOrDown);
            List<Pipe> pipeOfMain = null;
            IList<Pipe> splitHYPipeError = new List<Pipe>();
            HYRotateFamilyInstance rotateFam = new HYRotateFamilyInstance();
            //根据给定的管道管径判断 两弯头绕越管的最小距离
            double minLength = RadiatorConnHelper.GetMinDoubleElbowLength(overDiameter / 2, mainDiameter / 2, doubleTempDiameter / 2);

            SoldeDex hyc = new SoldeDex();
            // Near-zero gap: the same direct join as in the bridge routine, and nothing is added
            // to the riser list.
            if (distance <= 0.016404199475065617)
            {
                Pipe mainSidePipe = sidePipe.Piping;
                if (!sideLine.IsPointOnCurveLine(originOftheLine))
                {
                    Pipe conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, originOftheLine);
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(mainSidePipe);
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(mainSidePipe);
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                }
                else
                {
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(mainSidePipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                }

            }
            //垂直距离大于最小距离
            else if (distance > minLength)
            {
                // The offset case is allowed only when the gap exceeds the double-elbow minimum,
                // which GetMinDoubleElbowLength derives from the radii of the crossed pipe, the
                // main and the branch.
                Pipe mainSidePipe = sidePipe.Piping;
                if (!sideLine.IsPointOnCurveLine(endPointUpOrDown))
                {
                    Pipe conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, endPointUpOrDown);
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }
                Pipe conPipes = BradaDor.NewPipe(sidePipe.Piping, endPointUpOrDown, originOftheLine);
                this.SetPipeDiameter(conPipes, doubleTempDiameter);
                rotateFam.MovePiping(conPipes);
                splitHYPipeError = new List<Pipe>();
                splitHYPipeError.Add(mainSidePipe);
                splitHYPipeError.Add(conPipes);
                // The turn between the horizontal piece and the vertical drop is made by
                // NewElbowConnect, which also receives the crossed pipe and may set connMSG.
                hyc.NewElbowConnect(mainSidePipe, conPipes, beOverPipe, doc, ref connMSG);
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(conPipes);
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                }
                else
                {
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                }
                // In this routine the vertical drop is recorded as a riser with no height
                // comparison.
                this._riserPipe.Add(conPipes);
            }
            else
            {
                // Gap too small for a double elbow: only the message is set and an empty list is
                // returned.
                connMSG = MessageCatalog.StringTable.GetMessageByCode(8062);
            }
            return lstTemp;
        }
        #endregion


        #region  单弯连接回水管
        /// <summary>
        /// Joins a branch to a main like the double-elbow routine, but in the offset case the drop
        /// to the main is a sloped pipe rather than a vertical one, the minimum gap depends only on
        /// the crossed pipe's and branch's radii, and nothing is added to the riser list.
        /// </summary>
        public List<Pipe> ConnPipesBySingleElbow(Pipe side, Pipe toConnPipe, Pipe toOverPipe, ref string connMSG)
        {
            HYPiping<Pipe> sidePipe = new HYPiping<Pipe>(side);
            HYPiping<Pipe> mainPipe = new HYPiping<Pipe>(toConnPipe);
            HYPiping<Pipe> overPipe = new HYPiping<Pipe>(toOverPipe);
            List<Pipe> lstTemp = new List<Pipe>();
            Document doc = side.Document;
            double doubleTempDiameter = sidePipe.GetDiameter();
            double mainDiameter = mainPipe.GetDiameter();
            double overDiameter = overPipe.GetDiameter();
            ObmeMex maineline = new ObmeMex(mainPipe.StartConnector.Origin, mainPipe.EndConnector.Origin);
            maineline.MakeUnBound();
            ObmeMex sideLine = new ObmeMex(sidePipe.StartConnector.Origin, sidePipe.EndConnector.Origin);

            XYZ findXYZOrig = this.GetcloseOrig(sidePipe, mainPipe);
            XYZ originOftheLine = maineline.GetProject(findXYZOrig);
            XYZ endPointUpOrDown = new XYZ(originOftheLine.X, originOftheLine.Y, findXYZOrig.Z);
            double distance = originOftheLine.DistanceTo(endPointUpOrDown);
            List<Pipe> pipeOfMain = null;
            IList<Pipe> splitHYPipeError = new List<Pipe>();
            HYRotateFamilyInstance rotateFam = new HYRotateFamilyInstance();
            //根据给定的管道管径判断单弯头绕越管的最小距离
            double minLength = RadiatorConnHelper.GetMinSingleElbowLength(overDiameter / 2, doubleTempDiameter / 2);

            SoldeDex hyc = new SoldeDex();

            // Near-zero gap: the same direct branch-to-main join as the other two routines.
            if (distance <= 0.016404199475065617)
            {
                Pipe mainSidePipe = sidePipe.Piping;
                if (!sideLine.IsPointOnCurveLine(originOftheLine))
                {
                    Pipe conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, originOftheLine);
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(mainSidePipe);
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(mainSidePipe);
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                }
                else
                {
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(mainSidePipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                }

            }
            //垂直距离大于最小距离
            else if (distance > minLength)
            {
                // Offset case, allowed when the gap exceeds GetMinSingleElbowLength for the
                // crossed pipe's and branch's radii.
                Pipe mainSidePipe = sidePipe.Piping;
                Pipe conPipe;
                if (!sideLine.IsPointOnCurveLine(endPointUpOrDown))
                {
                    conPipe = BradaDor.NewPipe(sidePipe.Piping, findXYZOrig, endPointUpOrDown);
                    this.SetPipeDiameter(mainSidePipe, doubleTempDiameter);
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainSidePipe);
                    splitHYPipeError.Add(conPipe);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    mainSidePipe = conPipe;
                }

                // Unit horizontal direction from the turning point back toward the branch end.
                // Stepping along it by the vertical gap gives newEndPoint, so the drop runs as far
                // sideways as it falls. Example: branch end (12,1,3), turning point (12,0,3), foot
                // (12,0,2.5), gap 0.5 give direction (0,1,0) and newEndPoint (12,0.5,3), and the
                // pipe falls 0.5 over a 0.5 run, i.e. at 45°.
                XYZ subCenAndEndPoint = findXYZOrig.Subtract(endPointUpOrDown).Normalize();
                XYZ newEndPoint = endPointUpOrDown.Add(subCenAndEndPoint * distance);
                // The sloped pipe from newEndPoint to the foot takes the branch diameter and is
                // elbowed to the horizontal piece.
                Pipe conPipes = BradaDor.NewPipe(sidePipe.Piping, newEndPoint, originOftheLine);
                this.SetPipeDiameter(conPipes, doubleTempDiameter);
                rotateFam.MovePiping(conPipes);
                splitHYPipeError = new List<Pipe>();
                splitHYPipeError.Add(mainSidePipe);
                splitHYPipeError.Add(conPipes);
                hyc.NewElbowFitting(splitHYPipeError, true);
                // Same tee-or-elbow test as before, now joining the sloped pipe to the main.
                if (maineline.IsPointOnLine(originOftheLine) && maineline.StartPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5 && maineline.EndPoint.DistanceTo(originOftheLine) >= mainDiameter * 1.5)
                {
                    pipeOfMain = mainPipe.Separate(originOftheLine);
                    rotateFam.MovePiping(pipeOfMain[0]);
                    rotateFam.MovePiping(pipeOfMain[1]);
                    rotateFam.MovePiping(conPipes);
                    doc.Regenerate();
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(pipeOfMain[0]);
                    splitHYPipeError.Add(pipeOfMain[1]);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewTeeFitting(ref splitHYPipeError, true);
                    lstTemp.Add(pipeOfMain[0]);
                    lstTemp.Add(pipeOfMain[1]);
                }
                else
                {
                    splitHYPipeError = new List<Pipe>();
                    splitHYPipeError.Add(mainPipe.Piping);
                    splitHYPipeError.Add(conPipes);
                    hyc.NewElbowFitting(splitHYPipeError, true);
                    lstTemp.Add(mainPipe.Piping);
                }
            }
            else
            {
                // Gap too small for a single elbow: only the message is set and an empty list is
                // returned.
                connMSG = MessageCatalog.StringTable.GetMessageByCode(8062);
            }
            return lstTemp;
        }
        #endregion

        /// <summary>
        /// 设置pipe直径
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="diameter"></param>
        private void SetPipeDiameter(Pipe pipe, double diameter)
        {
            // The diameter is multiplied by 304.8 (feet to millimetres) before it goes to
            // SetDiameter; e.g. 0.0656 becomes about 20.
            new HYPiping<Pipe>(pipe).SetDiameter(diameter * 304.8);
        }

        /// <summary>
        /// Returns the branch endpoint nearer the main's infinite line; the start point wins only
        /// when strictly nearer, so a tie returns the end point. Example: start 0.2 away and end
        /// 1.0 away returns the start.
        /// </summary>
        private XYZ GetcloseOrig(HYPiping<Pipe> sidePipe, HYPiping<Pipe> mainPipe)
        {
            ObmeMex sideLine = new ObmeMex(sidePipe.StartConnector.Origin, sidePipe.EndConnector.Origin);
            ObmeMex mainLine = new ObmeMex(mainPipe.StartConnector.Origin, mainPipe.EndConnector.Origin);
            mainLine.MakeUnBound();
            if (mainLine.GetDistance(sideLine.EndPoint) > mainLine.GetDistance(sideLine.StartPoint))
            {
                return sideLine.StartPoint;
            }
            else
            {
                return sideLine.EndPoint;
            }
        }
    }
}
