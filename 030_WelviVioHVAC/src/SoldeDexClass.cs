/*
 * Connects sprinkler heads to a main pipe in a Revit document and extends that main so it reaches
 * every terminal. For each sprinkler, a line from its first connector through an offset point is
 * intersected with the unbounded line of the main. If the two lines meet, the main is split there
 * and a tee or cross joins the pieces. If they do not meet, FindIntersectionPoints supplies a
 * point on the main and a corner point, and an extra leg pipe with an elbow is built before the
 * main fitting is placed. Each connect method works inside a SubTransaction, which the finally
 * block rolls back unless it was committed; the ref pipe and endPoint arguments hand the remaining
 * main segment back to the caller. PipeConnectHSprinklersByRectangle drives the process: it
 * extends the main, orders and groups the terminals through ConnectHelper, aligns them, and
 * dispatches each group by its PositionFlag.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;
namespace WelviVio.HVAC {
    public partial class SoldeDex {

        /// <summary>
        /// 水喷淋三通连接主管
        /// </summary>
        /// <param name="pipe">主管</param>
        /// <param name="sprinklers">水喷淋</param>
        /// <param name="endPoint">连接管所在主管的端点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe PipeConnectHSprinklersTee(ref Pipe pipe, FamilyInstance sprinklers, ref XYZ endPoint)
        {
            // Holds the branch pipe returned to the caller; it stays null on every path that does
            // not reach a fitting, so null signals that nothing was connected.
            Pipe pipe2 = null;
            // Declared outside the try so the finally block can roll it back; it stays null if the
            // document or connector lookup throws first, and then the rollback is skipped.
            SubTransaction subTransaction = null;
            try
            {
                Document doc = pipe.Document;
                // Only the first connector of the sprinkler is used. Its Origin is read with no
                // null check, so a sprinkler without one throws here and the catch returns null.
                Connector connector = GetFirstConnector(sprinklers);
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                // The connector origin and its offset point form the sprinkler's outlet direction;
                // xYZs[0] is always the origin and xYZs[1] the offset point.
                IList<XYZ> xYZs = new List<XYZ>();
                xYZs.Add(connector.Origin);
                XYZ xYZ = GetConnectorOffsetPoint(connector);
                xYZs.Add(xYZ);

                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(pipe);
                Curve curve = Line.CreateBound(xYZs[0], xYZs[1]);
                Curve curve2 = Line.CreateBound(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
                // Both lines are made unbound so the intersection is found even when it lies
                // beyond the main's ends or past the short outlet segment; a null result means the
                // infinite lines do not meet.
                curve.MakeUnbound();
                curve2.MakeUnbound();
                XYZ iPoint = GetCurveIntersection(curve, curve2);
                if (iPoint != null)
                {
                    // A branch is built from the intersection on the main to the sprinkler
                    // connector, sized from that connector and then joined to it, so the branch
                    // exists before the main is cut.
                    Pipe toOne = BradaDor.NewPipe(pipe, iPoint, connector.Origin);
                    ApplyConnectorSizeToPipe(connector, toOne);
                    BradaDor.ConnectTwoElement(connector, toOne);

                    HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(toOne);
                    // Separate splits the main at the point. hYPiping keeps one part and splitPipes[1]
                    // is the new part, so the tee gets one connector from each part plus the
                    // branch. Regenerate must run before the connectors are read, or the new
                    // geometry is not yet in place.
                    IList<Pipe> splitPipes = hYPiping.Separate(iPoint);
                    doc.Regenerate();
                    if (splitPipes != null)
                    {
                        HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(splitPipes[1]);
                        doc.Create.NewTeeFitting(hYPiping.GetAppropriateConnector(iPoint), hYPiping2.GetAppropriateConnector(iPoint), hYPiping3.GetAppropriateConnector(iPoint));
                        pipe2 = hYPiping3.Piping;
                        // The caller's pipe is replaced by the piece chosen by PickPipeNearPoint,
                        // and endPoint moves to an end of that piece, so the next call works on
                        // the remaining main.
                        pipe = PickPipeNearPoint(hYPiping, hYPiping2, ref endPoint);
                    }
                    else
                    {
                        pipe2 = null;
                    }
                }
                else
                {
                    // Starts at 1 and may be changed by FindIntersectionPoints through ref; 1
                    // leads to a tee on the main, and any other value leads to an elbow on the
                    // main without splitting it.
                    int distinguish = 1;
                    // nPoint[0] is used as the point on the main and nPoint[1] as the corner where
                    // the branch turns. With fewer than two points nothing is built, pipe2 stays
                    // null, and the empty sub-transaction is still committed.
                    IList<XYZ> nPoint = FindIntersectionPoints(xYZs[0], xYZs[1], hYPiping, ref distinguish);
                    if (nPoint != null && nPoint.Count > 1)
                    {
                        Pipe toOne = BradaDor.NewPipe(pipe, nPoint[1], connector.Origin);
                        ApplyConnectorSizeToPipe(connector, toOne);
                        BradaDor.ConnectTwoElement(connector, toOne);
                        // The leg from the main point to the corner uses the main as its template
                        // but takes the sprinkler connector's size, so it matches the branch it
                        // meets at the elbow.
                        Pipe sPipe = BradaDor.NewPipe(hYPiping.Piping, nPoint[0], nPoint[1]);
                        ApplyConnectorSizeToPipe(connector, sPipe);
                        // Regenerate before the connectors are read, so the new branch and leg
                        // have their connectors at nPoint[1].
                        doc.Regenerate();
                        HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(toOne);
                        HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(sPipe);
                        doc.Create.NewElbowFitting(hYPiping3.GetAppropriateConnector(nPoint[1]), hYPiping2.GetAppropriateConnector(nPoint[1]));
                        // Only the default value of distinguish splits the main; otherwise the
                        // main is joined end-on.
                        if (distinguish == 1)
                        {
                            IList<Pipe> splitPipes = hYPiping.Separate(nPoint[0]);
                            doc.Regenerate();
                            if (splitPipes != null)
                            {
                                HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(splitPipes[1]);
                                doc.Create.NewTeeFitting(hYPiping.GetAppropriateConnector(nPoint[0]), hYPiping4.GetAppropriateConnector(nPoint[0]), hYPiping2.GetAppropriateConnector(nPoint[0]));
                                pipe2 = hYPiping2.Piping;
                                pipe = PickPipeNearPoint(hYPiping, hYPiping4, ref endPoint);
                            }
                            else
                            {
                                pipe2 = null;
                            }
                        }
                        else
                        {
                            // The main is not split here. An elbow joins the main's connector at
                            // nPoint[0] to the leg, and PickPipeNearestEnd keeps the whole main as
                            // the caller's pipe.
                            doc.Create.NewElbowFitting(hYPiping.GetAppropriateConnector(nPoint[0]), hYPiping2.GetAppropriateConnector(nPoint[0]));
                            pipe2 = hYPiping2.Piping;
                            pipe = PickPipeNearestEnd(hYPiping, ref endPoint);
                        }
                    }
                }
                // A final regenerate is done before the commit. The commit also runs when nothing
                // was built, and null is then returned with the empty work kept.
                doc.Regenerate();
                subTransaction.Commit();
                return pipe2;
            }
            catch (Exception)
            {
                // Any exception ends with a null result; because Commit was not reached, the
                // finally block undoes everything made in this call.
                pipe2 = null;
                return pipe2;
            }
            finally
            {
                // Rolls back whenever the status is not Committed, which covers both an exception
                // and a commit that did not succeed.
                if (subTransaction != null && TransactionStatus.Committed != subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 同一房间水喷淋处十字管
        /// </summary>
        /// <param name="pipe">主管</param>
        /// <param name="hSprinklers">水喷淋</param>
        /// <param name="hSprinklers2">另一个水喷淋</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectHSprinklersCross(Pipe pipe, FamilyInstance hSprinklers, FamilyInstance hSprinklers2)
        {
            // True only after a cross fitting is placed; false for every other outcome that does
            // not throw.
            bool isConnected = false;
            SubTransaction subTransaction = null;
            try
            {
                Document doc = pipe.Document;
                Connector connector = GetFirstConnector(hSprinklers);
                Connector connector2 = GetFirstConnector(hSprinklers2);
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                // The already-connected check runs only when both connectors exist. If either is
                // null, the reads of Origin below throw instead.
                if (connector != null && connector2 != null)
                {
                    if (connector.IsConnected || connector2.IsConnected)
                    {
                        // A sprinkler that is already connected aborts the whole call; the catch
                        // rethrows this exception after the finally block rolls back.
                        throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(7776));
                    }
                }
                IList<XYZ> xyzs1 = new List<XYZ>();
                IList<XYZ> ylist2 = new List<XYZ>();
                xyzs1.Add(connector.Origin);
                XYZ xYZ = GetConnectorOffsetPoint(connector);
                xyzs1.Add(xYZ);
                ylist2.Add(connector2.Origin);
                XYZ xYZ2 = GetConnectorOffsetPoint(connector2);
                ylist2.Add(xYZ2);
                HYPiping<Pipe> hypipe = new HYPiping<Pipe>(pipe);
                Curve c1 = Line.CreateBound(xyzs1[0], xyzs1[1]);
                Curve c2 = Line.CreateBound(hypipe.StartConnector.Origin, hypipe.EndConnector.Origin);
                Curve c3 = Line.CreateBound(ylist2[0], ylist2[1]);
                c1.MakeUnbound();
                c2.MakeUnbound();
                c3.MakeUnbound();
                XYZ intersectionPoint = GetCurveIntersection(c1, c2);
                XYZ intersectionPoint2 = GetCurveIntersection(c3, c2);
                // A cross at the main needs both sprinkler lines to meet the main's line at the
                // same point, within Revit's IsAlmostEqualTo tolerance, such as two heads facing
                // each other across the main.
                if (intersectionPoint != null && intersectionPoint2 != null && intersectionPoint.IsAlmostEqualTo(intersectionPoint2))
                {
                    Pipe toOne = BradaDor.NewPipe(pipe, intersectionPoint, connector.Origin);
                    ApplyConnectorSizeToPipe(connector, toOne);
                    BradaDor.ConnectTwoElement(connector, toOne);

                    // The second branch runs from the same intersection to the other sprinkler, so
                    // four pipes meet at one point once the main is split.
                    Pipe toOne2 = BradaDor.NewPipe(pipe, intersectionPoint, connector2.Origin);
                    ApplyConnectorSizeToPipe(connector2, toOne2);
                    BradaDor.ConnectTwoElement(connector2, toOne2);

                    HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(toOne);
                    HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(toOne2);
                    IList<Pipe> splitPipes = hypipe.Separate(intersectionPoint);
                    doc.Regenerate();
                    if (splitPipes != null)
                    {
                        HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(splitPipes[1]);
                        // The cross takes both main pieces plus the two branches, all at the
                        // shared intersection point.
                        doc.Create.NewCrossFitting(hypipe.GetAppropriateConnector(intersectionPoint), hYPiping3.GetAppropriateConnector(intersectionPoint), hYPiping.GetAppropriateConnector(intersectionPoint), hYPiping2.GetAppropriateConnector(intersectionPoint));
                        isConnected = true;
                    }
                    else
                    {
                        isConnected = false;
                    }
                }
                else if (intersectionPoint == null && intersectionPoint2 == null)
                {
                    int distinguish = 1;
                    int distinguish2 = 1;
                    IList<XYZ> nPoint = FindIntersectionPoints(xyzs1[0], xyzs1[1], hypipe, ref distinguish);
                    IList<XYZ> nPoint2 = FindIntersectionPoints(ylist2[0], ylist2[1], hypipe, ref distinguish2);
                    // Both offset routes must land on the same main point, nPoint[0], because a
                    // single cross joins them there.
                    if (nPoint != null && nPoint.Count > 1 && nPoint2 != null && nPoint2.Count > 1 && nPoint[0].IsAlmostEqualTo(nPoint2[0]))
                    {
                        Pipe toOne = BradaDor.NewPipe(pipe, nPoint[1], connector.Origin);
                        ApplyConnectorSizeToPipe(connector, toOne);
                        BradaDor.ConnectTwoElement(connector, toOne);

                        // Each leg uses the main as its template but its own sprinkler's connector
                        // size.
                        Pipe sPipe = BradaDor.NewPipe(hypipe.Piping, nPoint[0], nPoint[1]);
                        ApplyConnectorSizeToPipe(connector, sPipe);


                        Pipe toOne2 = BradaDor.NewPipe(pipe, nPoint2[1], connector2.Origin);
                        ApplyConnectorSizeToPipe(connector2, toOne2);
                        BradaDor.ConnectTwoElement(connector2, toOne2);

                        Pipe sPipe2 = BradaDor.NewPipe(hypipe.Piping, nPoint2[0], nPoint2[1]);
                        ApplyConnectorSizeToPipe(connector2, sPipe2);
                        // Regenerate so the four new pipes have connectors at the corner points
                        // before the elbows are placed.
                        doc.Regenerate();

                        HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(toOne);
                        HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(sPipe);
                        HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(toOne2);
                        HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(sPipe2);
                        // Each branch turns into its leg at its own corner point, nPoint[1] and
                        // nPoint2[1].
                        doc.Create.NewElbowFitting(hYPiping.GetAppropriateConnector(nPoint[1]), hYPiping2.GetAppropriateConnector(nPoint[1]));
                        doc.Create.NewElbowFitting(hYPiping3.GetAppropriateConnector(nPoint2[1]), hYPiping4.GetAppropriateConnector(nPoint2[1]));

                        // In this method the main is split at nPoint[0] whatever distinguish and
                        // distinguish2 hold.
                        IList<Pipe> splitPipes = hypipe.Separate(nPoint[0]);
                        doc.Regenerate();
                        if (splitPipes != null)
                        {
                            HYPiping<Pipe> hYPiping5 = new HYPiping<Pipe>(splitPipes[1]);
                            // The cross joins both main pieces with both legs at nPoint[0].
                            doc.Create.NewCrossFitting(hypipe.GetAppropriateConnector(nPoint[0]), hYPiping5.GetAppropriateConnector(nPoint[0]), hYPiping2.GetAppropriateConnector(nPoint[0]), hYPiping4.GetAppropriateConnector(nPoint[0]));
                            isConnected = true;
                        }
                        else
                        {
                            isConnected = false;
                        }
                    }
                }
                // The commit runs even when isConnected is false, keeping any pipes and elbows
                // already made.
                subTransaction.Commit();
                return isConnected;
            }
            catch (Exception ex)
            {
                isConnected = false;
                // The exception goes on to the caller; the finally block still rolls the
                // sub-transaction back first.
                throw ex;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Committed != subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 寻找主管切断后那一段的主管
        /// </summary>
        /// <param name="firstPiping">切割区分第一段主管</param>
        /// <param name="secondPiping">切割区分第二段主管</param>
        /// <param name="point">参考端点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Pipe PickPipeNearPoint(HYPiping<Pipe> firstPiping, HYPiping<Pipe> secondPiping, ref XYZ point)
        {
            // Returns one of the two split pieces and, through ref, moves point to an end of that
            // piece.
            Pipe result = null;
            // The sum of the distances from both ends of a piece to point measures how far that
            // piece lies from point; the larger the sum, the farther away the piece.
            double firstDistanceSum = firstPiping.StartConnector.Origin.DistanceTo(point) + firstPiping.EndConnector.Origin.DistanceTo(point);
            double secondDistanceSum = secondPiping.StartConnector.Origin.DistanceTo(point) + secondPiping.EndConnector.Origin.DistanceTo(point);
            // The second piece is chosen unless the first piece's sum exceeds the second's by at
            // least 0.0001. For example, sums of 10 and 14 give -4, so the second piece is
            // returned; sums of 14 and 10 give 4, so the first piece is returned.
            if (firstDistanceSum - secondDistanceSum < 0.0001)
            {
                result = secondPiping.Piping;
                // point moves to the chosen piece's end that is nearer the old point. For example,
                // start 3 away and end 5 away gives the start; equal distances also give the
                // start.
                if (secondPiping.StartConnector.Origin.DistanceTo(point) > secondPiping.EndConnector.Origin.DistanceTo(point))
                {
                    point = secondPiping.EndConnector.Origin;
                }
                else
                {
                    point = secondPiping.StartConnector.Origin;
                }
            }
            else
            {
                result = firstPiping.Piping;
                // The same rule applies to the first piece: the nearer end becomes the new point,
                // and a tie keeps the start.
                if (firstPiping.StartConnector.Origin.DistanceTo(point) > firstPiping.EndConnector.Origin.DistanceTo(point))
                {
                    point = firstPiping.EndConnector.Origin;
                }
                else
                {
                    point = firstPiping.StartConnector.Origin;
                }
            }
            return result;
        }
        /// <summary>
        /// 寻找按切割点切割主管后的另外一段管
        /// </summary>
        /// <param name="piping">切割区分主管</param>
        /// <param name="point">参考端点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Pipe PickPipeNearestEnd(HYPiping<Pipe> piping, ref XYZ point)
        {
            // The pipe is returned as it is; only point changes.
            Pipe result = piping.Piping;
            // point moves to the nearer end. On a tie the end connector is chosen, because the
            // comparison is strictly less.
            if (piping.StartConnector.Origin.DistanceTo(point) < piping.EndConnector.Origin.DistanceTo(point))
            {
                point = piping.StartConnector.Origin;
            }
            else
            {
                point = piping.EndConnector.Origin;
            }
            return result;
        }
        /// <summary>
        /// 水喷淋与多段主管十字连接
        /// </summary>
        /// <param name="pipe">主管</param>
        /// <param name="hSprinklers">水喷淋</param>
        /// <param name="hSprinklers2">另一个水喷淋</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Pipe> PipeConnectHSprinklersCross(ref Pipe pipe, FamilyInstance hSprinklers, FamilyInstance hSprinklers2, ref XYZ endPoint)
        {
            // Returned empty when no case builds anything; set to null when a split fails or an
            // exception occurs. When a fitting is placed, it holds the two branch pipes in order.
            IList<Pipe> branchPipes = new List<Pipe>();
            SubTransaction subTransaction = null;
            try
            {
                Document doc = pipe.Document;
                Connector connector = GetFirstConnector(hSprinklers);
                Connector connector2 = GetFirstConnector(hSprinklers2);
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                IList<XYZ> xyzs1 = new List<XYZ>();
                IList<XYZ> ylist2 = new List<XYZ>();
                xyzs1.Add(connector.Origin);
                XYZ xYZ = GetConnectorOffsetPoint(connector);
                xyzs1.Add(xYZ);
                ylist2.Add(connector2.Origin);
                XYZ xYZ2 = GetConnectorOffsetPoint(connector2);
                ylist2.Add(xYZ2);

                HYPiping<Pipe> hypipe = new HYPiping<Pipe>(pipe);
                Curve c1 = Line.CreateBound(xyzs1[0], xyzs1[1]);
                Curve c2 = Line.CreateBound(hypipe.StartConnector.Origin, hypipe.EndConnector.Origin);
                Curve c3 = Line.CreateBound(ylist2[0], ylist2[1]);
                c1.MakeUnbound();
                c2.MakeUnbound();
                c3.MakeUnbound();
                XYZ intersectionPoint = GetCurveIntersection(c1, c2);
                XYZ intersectionPoint2 = GetCurveIntersection(c3, c2);
                // Here only intersectionPoint is checked for null before it is compared with
                // intersectionPoint2.
                if (intersectionPoint != null && intersectionPoint.IsAlmostEqualTo(intersectionPoint2))
                {
                    Pipe toOne = BradaDor.NewPipe(pipe, intersectionPoint, connector.Origin);
                    ApplyConnectorSizeToPipe(connector, toOne);
                    BradaDor.ConnectTwoElement(connector, toOne);

                    Pipe toOne2 = BradaDor.NewPipe(pipe, intersectionPoint, connector2.Origin);
                    ApplyConnectorSizeToPipe(connector2, toOne2);
                    BradaDor.ConnectTwoElement(connector2, toOne2);

                    HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(toOne);
                    HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(toOne2);
                    IList<Pipe> splitPipes = hypipe.Separate(intersectionPoint);
                    doc.Regenerate();
                    if (splitPipes != null)
                    {
                        HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(splitPipes[1]);
                        doc.Create.NewCrossFitting(hypipe.GetAppropriateConnector(intersectionPoint), hYPiping3.GetAppropriateConnector(intersectionPoint), hYPiping.GetAppropriateConnector(intersectionPoint), hYPiping2.GetAppropriateConnector(intersectionPoint));
                        // The branches are listed in sprinkler order: the first sprinkler's pipe,
                        // then the second's.
                        branchPipes.Add(hYPiping.Piping);
                        branchPipes.Add(hYPiping2.Piping);
                        // The caller's main becomes the piece chosen by PickPipeNearPoint, and
                        // endPoint moves to an end of it, ready for the next pair.
                        pipe = PickPipeNearPoint(hypipe, hYPiping3, ref endPoint);
                    }
                    else
                    {
                        branchPipes = null;
                    }
                }
                else if (intersectionPoint == null && intersectionPoint2 == null)
                {
                    int distinguish = 1;
                    int distinguish2 = 1;
                    IList<XYZ> nPoint = FindIntersectionPoints(xyzs1[0], xyzs1[1], hypipe, ref distinguish);
                    IList<XYZ> nPoint2 = FindIntersectionPoints(ylist2[0], ylist2[1], hypipe, ref distinguish2);
                    if (nPoint != null && nPoint.Count > 1 && nPoint2 != null && nPoint2.Count > 1 && nPoint[0].IsAlmostEqualTo(nPoint2[0]))
                    {
                        Pipe toOne = BradaDor.NewPipe(pipe, nPoint[1], connector.Origin);
                        ApplyConnectorSizeToPipe(connector, toOne);
                        BradaDor.ConnectTwoElement(connector, toOne);

                        Pipe sPipe = BradaDor.NewPipe(hypipe.Piping, nPoint[0], nPoint[1]);
                        ApplyConnectorSizeToPipe(connector, sPipe);


                        Pipe toOne2 = BradaDor.NewPipe(pipe, nPoint2[1], connector2.Origin);
                        ApplyConnectorSizeToPipe(connector2, toOne2);
                        BradaDor.ConnectTwoElement(connector2, toOne2);

                        Pipe sPipe2 = BradaDor.NewPipe(hypipe.Piping, nPoint2[0], nPoint2[1]);
                        ApplyConnectorSizeToPipe(connector2, sPipe2);
                        doc.Regenerate();

                        HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(toOne);
                        HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(sPipe);
                        HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(toOne2);
                        HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(sPipe2);
                        doc.Create.NewElbowFitting(hYPiping.GetAppropriateConnector(nPoint[1]), hYPiping2.GetAppropriateConnector(nPoint[1]));
                        doc.Create.NewElbowFitting(hYPiping3.GetAppropriateConnector(nPoint2[1]), hYPiping4.GetAppropriateConnector(nPoint2[1]));
                        // A cross on a split main is made only when both routes kept distinguish
                        // at 1; otherwise the main stays whole and a tee is used.
                        if (distinguish == 1 && distinguish2 == 1)
                        {
                            IList<Pipe> splitPipes = hypipe.Separate(nPoint[0]);
                            doc.Regenerate();
                            if (splitPipes != null)
                            {
                                HYPiping<Pipe> hYPiping5 = new HYPiping<Pipe>(splitPipes[1]);
                                doc.Create.NewCrossFitting(hypipe.GetAppropriateConnector(nPoint[0]), hYPiping5.GetAppropriateConnector(nPoint[0]), hYPiping2.GetAppropriateConnector(nPoint[0]), hYPiping4.GetAppropriateConnector(nPoint[0]));
                                // In this case the legs, not the sprinkler-side branches, are
                                // returned, because the legs are the pipes attached to the main
                                // fitting.
                                branchPipes.Add(hYPiping2.Piping);
                                branchPipes.Add(hYPiping4.Piping);
                                pipe = PickPipeNearPoint(hypipe, hYPiping5, ref endPoint);
                            }
                            else
                            {
                                branchPipes = null;
                            }
                        }
                        else
                        {
                            // The tee joins the two legs and the main at nPoint[0] without cutting
                            // the main, and PickPipeNearestEnd moves endPoint to the main's nearer
                            // end.
                            doc.Create.NewTeeFitting(hYPiping2.GetAppropriateConnector(nPoint[0]), hYPiping4.GetAppropriateConnector(nPoint[0]), hypipe.GetAppropriateConnector(nPoint[0]));
                            branchPipes.Add(hYPiping2.Piping);
                            branchPipes.Add(hYPiping4.Piping);
                            pipe = PickPipeNearestEnd(hypipe, ref endPoint);
                        }
                    }
                }
                // The commit runs even when branchPipes is empty or null, keeping whatever was
                // built.
                subTransaction.Commit();
                return branchPipes;
            }
            catch (Exception)
            {
                // Exceptions give null, and the finally block rolls back everything made in this
                // call.
                branchPipes = null;
                return branchPipes;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Committed != subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 检查主管长度，确保主管长度能包括所有
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="listTermianl"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe CheckPipeLength(Pipe pipe, IList<Element> listTermianl)
        {
            // Returns either the original pipe or the extended one from Extend, so callers must
            // use the returned pipe afterwards.
            Pipe result = null;
            HYPiping<Pipe> ypiping = new HYPiping<Pipe>(pipe);
            List<XYZ> projectPoints = new List<XYZ>();
            List<XYZ> linePoints = new List<XYZ>();
            List<XYZ> outsidePoints = new List<XYZ>();
            // The reference point of a pipe terminal is the midpoint of its two connectors; any
            // other element uses the point from GetLoctaionPoint.
            foreach (Element e in listTermianl)
            {
                XYZ center = null;
                if (e is Pipe)
                {
                    HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(e as Pipe);
                    center = (hYPiping.StartConnector.Origin + hYPiping.EndConnector.Origin) / 2.0;
                }
                else
                {
                    center = BradaDor.GetLoctaionPoint(e);
                }
                // The GetProject and GetLineProject results of each terminal are stored at the
                // same index in the two lists.
                projectPoints.Add(ypiping.GetProject(center));
                linePoints.Add(ypiping.GetLineProject(center));
            }
            bool isCovered = false;
            // Each line point is checked against every project point, not only its own, and the
            // inner loop does not stop at the first match. A line point that matches none is
            // collected in outsidePoints.
            foreach (XYZ linePoint in linePoints)
            {
                isCovered = false;
                foreach (XYZ projectPoint in projectPoints)
                {
                    if (projectPoint.IsAlmostEqualTo(linePoint))
                    {
                        isCovered = true;
                    }
                }
                if (!isCovered)
                {
                    outsidePoints.Add(linePoint);
                }
            }
            if (outsidePoints.Count > 0)
            {
                XYZ startPoint = ypiping.StartConnector.Origin;
                XYZ endPoint = ypiping.EndConnector.Origin;
                // The direction from start to end decides on which side of the pipe an outside
                // point lies.
                XYZ direction = (endPoint - startPoint).Normalize();
                foreach (XYZ outsidePoint in outsidePoints)
                {
                    // An outside point is tested against whichever current end is nearer, and that
                    // end moves only if the point lies past it. For example, start (0,0,0), end
                    // (10,0,0) and point (-3,0,0) give a start-minus-point vector of (1,0,0),
                    // which matches the direction, so start becomes (-3,0,0). A point at (2,0,0)
                    // gives (-1,0,0) and is ignored.
                    if (startPoint.DistanceTo(outsidePoint) < endPoint.DistanceTo(outsidePoint))
                    {
                        XYZ offsetDirection = (startPoint - outsidePoint).Normalize();
                        if (offsetDirection.IsAlmostEqualTo(direction))
                        {
                            startPoint = outsidePoint;
                        }
                    }
                    else
                    {
                        // For the far end the vector runs from end to point. For example, (13,0,0)
                        // minus (10,0,0) normalizes to (1,0,0), so end becomes (13,0,0).
                        XYZ offsetDirection = (outsidePoint - endPoint).Normalize();
                        if (offsetDirection.IsAlmostEqualTo(direction))
                        {
                            endPoint = outsidePoint;
                        }
                    }
                }
                // Because the ends are updated inside the loop, a later point replaces an end only
                // if it lies beyond the current one, so the final ends are the outermost points on
                // each side.
                result = ypiping.Extend(startPoint, endPoint);
            }
            else
            {
                result = pipe;
            }
            return result;
        }
        /// <summary>
        /// 自动连接连接主管连接房间内的多个末端
        /// </summary>
        /// <param name="pipe">连接的主管</param>
        /// <param name="listSprinklers">末端集合</param>
        /// <param name="connectType">连接方式</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeConnectHSprinklersByRectangle(Pipe pipe, IList<Element> listSprinklers, int connectType)
        {
            // A null pipe or list returns true without any work.
            if (pipe == null || listSprinklers == null)
            {
                return true;
            }
            // connectType is stored in the shared field connectionMode before any connection is
            // attempted.
            connectionMode = connectType;
            bool result = false;
            IList<AutoConnectParameter> connectParameters = null;
            IList<AutoConnectParameter> orderedParameters = null;
            try
            {
                Document doc = pipe.Document;
                // The main is extended first, so every terminal lies within its span; the returned
                // pipe replaces the argument from here on.
                pipe = CheckPipeLength(pipe, listSprinklers);
                ConnectHelper connectHelper = new ConnectHelper();
                connectParameters = connectHelper.InitHYElement(pipe, listSprinklers);
                IList<Connector> pipeConnectorEnd = connectHelper.GetPipeConnectorEnd(pipe);
                XYZ startPoint = pipeConnectorEnd[0].Origin;
                XYZ endPoint = pipeConnectorEnd[1].Origin;
                // The terminals are ordered by distance from the main's ends, and PositionAssign
                // then gives each one its IndexOfDuct and PositionFlag, which the loop below
                // reads.
                orderedParameters = connectHelper.PositionAssign(connectHelper.OrderByDistanceOfEnd(startPoint, endPoint, connectParameters), startPoint, endPoint);
                IList<AutoConnectParameter> groupParameters = new List<AutoConnectParameter>();
                int groupIndex = 1;
                int i = 0;
                int j = 0;
                // Each pass gathers the contiguous run whose IndexOfDuct equals groupIndex. The outer
                // index is then moved to the last item taken, so the next pass starts at the next
                // group. Example: indexes 1,1,2 give the run {0,1} with groupIndex 1 and then {2} with
                // groupIndex 2.
                for (i = 0; i < orderedParameters.Count; i++)
                {
                    for (j = i; j < orderedParameters.Count; j++)
                    {
                        if (orderedParameters[j].IndexOfDuct == groupIndex)
                        {
                            groupParameters.Add(orderedParameters[j]);
                        }
                        else
                        {
                            // When the item at i does not match groupIndex, i becomes i-1 and the
                            // outer i++ brings it back, so the same item is tried again with the
                            // next groupIndex while the empty group is skipped.
                            i = j - 1;
                            break;
                        }
                    }
                    // When the inner loop runs to the end without a break, j equals Count, so i
                    // becomes Count-1 and the outer loop ends after this pass.
                    if (i != j - 1)
                    {
                        i = j - 1;
                    }
                    if (groupParameters.Count > 0)
                    {
                        if (groupParameters.Count > 1)
                        {
                            // A group of several terminals is aligned as a whole only when
                            // ConnectHelper reports that they are not already aligned.
                            if (!connectHelper.IsElementAlign(groupParameters))
                            {
                                List<Element> groupElements = new List<Element>();
                                foreach (AutoConnectParameter autoConnectParameter in groupParameters)
                                {
                                    groupElements.Add(doc.GetElementById(autoConnectParameter.ElementId));
                                }
                                connectHelper.AlignElement(startPoint, endPoint, groupElements);
                            }
                        }
                        else if (groupParameters[0].PositionFlag == 3 && groupParameters[0].VectorToDuct.GetLength() < 0.33)
                        {
                            connectHelper.AlignElement(startPoint, endPoint, doc.GetElementById(groupParameters[0].ElementId));
                            groupParameters[0].PositionFlag = 1;
                        }
                        else if (groupParameters[0].PositionFlag == 1 && groupParameters[0].VectorToDuct.GetLength() > 0.0001)
                        {
                            connectHelper.AlignElement(startPoint, endPoint, doc.GetElementById(groupParameters[0].ElementId));
                        }
                        else if (groupParameters[0].PositionFlag == 2)
                        {
                            connectHelper.AlignElement(startPoint, endPoint, doc.GetElementById(groupParameters[0].ElementId));
                        }
                        // The connection type of the whole group is decided by its first element's
                        // PositionFlag.
                        if (groupParameters[0].PositionFlag == 2)
                        {
                            // A failure returns false at once and skips the remaining groups; this
                            // method opens no sub-transaction of its own to undo groups that were
                            // already connected.
                            if (!ConnectElbows(doc, ref pipe, groupParameters))
                            {
                                return false;
                            }
                        }
                        else if (groupParameters[0].PositionFlag == 1)
                        {
                            // startPoint moves along as each group is connected, so the next group is
                            // measured from the last connection point rather than from the
                            // original end.
                            startPoint = ConnectTeesAndTakeOffs(doc, ref pipe, groupParameters, startPoint);
                        }
                        else if (groupParameters[0].PositionFlag == 3)
                        {
                            // Cross groups are ordered by ConnectHelper.OrderByOfVector before
                            // being connected, and the returned point becomes the start for the
                            // next group.
                            IList<AutoConnectParameter> orderedGroup = connectHelper.OrderByOfVector(groupParameters);
                            startPoint = ConnectCrossSprinklers(doc, ref pipe, orderedGroup, startPoint);
                        }
                    }
                    // Regenerate after each group, so the next group sees the split and extended
                    // main.
                    doc.Regenerate();
                    groupParameters.Clear();
                    // groupIndex advances even for an empty group, keeping it in step with the group
                    // index assigned above.
                    groupIndex++;
                    // result becomes true after any pass of the loop; an empty ordered list leaves
                    // it false.
                    result = true;
                }
                return result;
            }
            catch (Exception)
            {
                // Any exception gives false, with no rollback in this method.
                result = false;
                return result;
            }
        }
    }
}
