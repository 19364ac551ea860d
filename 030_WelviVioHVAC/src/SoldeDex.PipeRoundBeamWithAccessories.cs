/*
 * Reroutes one pipe over an obstruction between two picked points. It cuts the pipe, removes the
 * span being bypassed, and inserts sloped and raised pipe segments joined by elbows. PipeRoundBeam
 * first checks the inputs and derives the horizontal run of each sloped segment from offSet and
 * angle, then opens a SubTransaction. It then takes one of three layouts: only the second point on
 * the pipe, only the first point on it, or both on it. The first two build a riser plus a raised
 * run that leaves toward one pipe end; the third builds a rise, a raised run and a descent back
 * onto the pipe. Each layout can then open a gap in the raised run for the elements in copyElem,
 * and then commits; the finally block rolls back anything left uncommitted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// 风管遇横梁(圆形)类型
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool PipeRoundBeam(IList<Pipe> pipes, IList<XYZ> xyzs, double offSet, double angle, ICollection<ElementId> copyElem)
        {
            // Declared outside the try so the finally block can reach it. It stays null for the
            // early returns, which all happen before any model change.
            SubTransaction myTransaction = null;
            try
            {
                // Both lists are read at index 0 and 1 below, so fewer than two entries is
                // rejected before anything is opened.
                if (pipes.Count < 2 || xyzs.Count < 2)
                {
                    throw new System.ArgumentNullException("缺少选择的管道或点");
                }
                // Both pipe entries must be the same element. Only pipes[0] is used after this
                // check.
                if (pipes[0].Id != pipes[1].Id)
                {
                    throw new System.ArgumentNullException("缺少选择的管道或点");
                }

                // A zero offset means there is nothing to reroute, so the method reports success
                // without starting a sub-transaction.
                if (0 == offSet)
                {
                    return true;
                }
                // angle is in radians, as Math.Tan expects. Any tangent below 0.0001, negative
                // ones included, is forced to zero, which leaves length at zero and makes the
                // sloped segments vertical.
                double tan = System.Math.Tan(angle);
                if (tan < 0.0001)
                {
                    tan = 0;
                }
                double length = 0;
                if (0 != tan)
                {
                    // length is the horizontal run of each sloped segment, the rise offSet divided
                    // by the slope. Example: offSet 2 and angle π/4 (tan 1) give length 2; angle
                    // π/3 (tan ≈ 1.732) gives about 1.155.
                    length = System.Math.Abs(offSet / tan);
                }
                if (System.Math.Abs(length) < 0.0001)
                {
                    length = 0;
                }
                // Two sloped runs must fit between the picked points. With length 2 the points
                // must be more than 4 apart; otherwise false is returned and the model is
                // untouched.
                if (length * 2 >= xyzs[0].DistanceTo(xyzs[1]))
                {
                    return false;
                }
                Document doc = pipes[0].Document;
                // hyPip wraps the original pipe. Its Separate calls split the real element, and
                // the third case queries the wrapper again after splitting.
                Revit.HYPiping<Pipe> hyPip = new Revit.HYPiping<Pipe>(pipes[0]);
                // Every model edit from here on sits inside this sub-transaction, so an exception
                // leaves nothing behind once the finally block rolls it back.
                myTransaction = new SubTransaction(doc);
                myTransaction.Start();
                // Each point is projected onto the pipe with GetProject before the on-curve test.
                // If neither projection lands on the curve, there is no place to cut.
                if (!(hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[0], true))) &&
                    !(hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[1], true))))
                {
                    throw new Exception("选择管道与选择点都不在管道上,无法断开");
                }

                //第一种情况:第一点不在管道上,第二点在管道上
                if (!hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[0], true))
                    && hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[1], true)))
                {
                    // Only xyzs[1] lies on the pipe. The cut goes at its projection, and the
                    // reroute heads toward the pipe end nearer to xyzs[0], which marks the side to
                    // bypass.
                    XYZ startPoi = hyPip.StartConnector.Origin;
                    XYZ endPoi = hyPip.EndConnector.Origin;
                    var piptype = hyPip.Piping.PipeType;
                    XYZ centerProjectPoi = hyPip.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ pipingCenter = null;
                    // The connector closer to xyzs[0] becomes pipingCenter; on a tie the end
                    // connector is chosen.
                    if (xyzs[0].DistanceTo(endPoi) > xyzs[0].DistanceTo(startPoi))
                    {
                        pipingCenter = startPoi;
                    }
                    else
                    {
                        pipingCenter = endPoi;
                    }
                    // v points from the cut toward that end. Example: for a pipe from (0,0,0) to
                    // (10,0,0), cut at (4,0,0), with xyzs[0] near (10,0,0), v is (1,0,0).
                    XYZ v = (pipingCenter - centerProjectPoi).Normalize();
                    XYZ copy1EndPoi = new XYZ();
                    XYZ copy2StartPoi = new XYZ();
                    // Continuing the example with offSet 2 and length 1: copy1EndPoi is (5,0,2),
                    // the top of the riser, and copy2StartPoi is (11,0,2), which lies one run
                    // length beyond the old pipe end.
                    copy1EndPoi = centerProjectPoi + v * length + offSet * XYZ.BasisZ;
                    copy2StartPoi = pipingCenter + v * length + offSet * XYZ.BasisZ;
                    // Regenerate after the split so the pieces' geometry and connectors are
                    // current before new pipes are drawn from them.
                    IList<Pipe> splitPips = hyPip.Separate(centerProjectPoi);
                    doc.Regenerate();
                    // NewPipe takes an existing piece as source plus two end points. The riser is
                    // based on the first piece and the raised run on the second;
                    // CopyPipeProperties then carries each source's properties onto its new pipe.
                    Pipe newPipe1 = BradaDor.NewPipe(splitPips[0], centerProjectPoi, copy1EndPoi);
                    Pipe newPipe2 = BradaDor.NewPipe(splitPips[1], copy1EndPoi, copy2StartPoi);
                    CopyPipeProperties(splitPips[0], newPipe1, doc);
                    CopyPipeProperties(splitPips[1], newPipe2, doc);
                    //创建 弯头
                    SoldeDex soldeDex = new SoldeDex();
                    Pipe splitpipe1 = null;
                    Pipe splitpipe2 = null;
                    //分割返回后 方向问题 生成弯头 支管方向错误
                    double originDir = ((splitPips[0].Location as LocationCurve).Curve.GetHYEndPoint(0) / 2
                        + (splitPips[0].Location as LocationCurve).Curve.GetHYEndPoint(1) / 2
                        - (newPipe1.Location as LocationCurve).Curve.GetHYEndPoint(0)).DotProduct(v);
                    double newDir = ((newPipe2.Location as LocationCurve).Curve.GetHYEndPoint(0) / 2
                        + (newPipe2.Location as LocationCurve).Curve.GetHYEndPoint(1) / 2
                        - (newPipe1.Location as LocationCurve).Curve.GetHYEndPoint(0)).DotProduct(v);
                    // The raised run lies on the +v side. Opposite signs therefore mean
                    // splitPips[0] is on the far side from the bypass and is kept; otherwise the
                    // two pieces swap roles, and splitpipe2 is the piece under the raised run.
                    if (originDir * newDir < 0)
                    {
                        splitpipe1 = splitPips[0];
                        splitpipe2 = splitPips[1];
                    }
                    else
                    {
                        splitpipe1 = splitPips[1];
                        splitpipe2 = splitPips[0];
                    }
                    // Both elbows are created while splitpipe2 still exists. The first joins the
                    // kept piece to the riser, the second joins the riser to the raised run.
                    soldeDex.NewElbowFitting(new List<Pipe>() { splitpipe1, newPipe1 }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { newPipe1, newPipe2 }, true);

                    // Removing the bypassed piece leaves the raised run as the only path past the
                    // obstruction.
                    doc.Delete(splitpipe2.Id);
                    //生成附件

                    //创建风管附件
                    Revit.HYPiping<Pipe> hyPip2 = new Revit.HYPiping<Pipe>(newPipe2);
                    if (copyElem.Count > 0)
                    {
                        // ori and end are the run's end points and mid its centre. xyz and xyz2
                        // are the quarter points toward ori and toward end.
                        XYZ ori = hyPip2.GetLocationCurve().GetHYEndPoint(0);
                        XYZ end = hyPip2.GetLocationCurve().GetHYEndPoint(1);
                        XYZ mid = MidPoint(ori, end);
                        XYZ xyz = MidPoint(ori, mid);
                        XYZ xyz2 = MidPoint(end, mid);
                        // Splitting at xyz gives a quarter-length piece and a three-quarter piece.
                        // For run length L, the short piece's midpoint is 3L/8 from mid and the
                        // long piece's is L/8, so comparing against L/4 tells which returned piece
                        // is the short outer one.
                        IList<Pipe> separateFirst = hyPip2.Separate(xyz);
                        doc.Regenerate();

                        Revit.HYPiping<Pipe> pipe1 = null;
                        Revit.HYPiping<Pipe> pipe2 = null;
                        Pipe PipeTpye = null;

                        // If the first returned piece is the short outer one, it becomes pipe1 and
                        // the other piece is split again at xyz2.
                        if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0));
                            // The second split yields the middle half, whose midpoint is mid
                            // itself (distance 0), and the outer quarter near end (distance 3L/8).
                            // The outer quarter becomes pipe2, and the middle half goes into
                            // PipeTpye.
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                        }
                        else if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1));
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                        }
                        // pipe1 and pipe2 are the two outer quarter pieces passed to
                        // NewDuctAccessory. Deleting PipeTpye leaves a gap of half the run length
                        // centred on mid.
                        List<Revit.HYPiping<Pipe>> accessory = new List<Revit.HYPiping<Pipe>>();
                        accessory.Add(pipe1);
                        accessory.Add(pipe2);
                        doc.Delete(PipeTpye.Id);
                        doc.Regenerate();
                        //移开		
                        XYZ xyz1 = new XYZ(-100, -100, -100);
                        ElementTransformUtils.MoveElements(doc, copyElem, xyz1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        // The final offset is measured from the first element's LocationPoint
                        // after the earlier moves. That element therefore lands exactly on mid
                        // whatever those moves did, and the rest follow it; it must have a point
                        // location.
                        XYZ moveXYZ = null;
                        if (copyElem.Count == 1)
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        else
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        // Regenerate so the moved elements' locations are current before
                        // NewDuctAccessory receives them together with mid and the two pipe
                        // pieces.
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, moveXYZ);
                        soldeDex.NewDuctAccessory(accessory, mid, copyElem, doc);
                    }
                    // Once committed, the status check in the finally block leaves the
                    // sub-transaction alone.
                    myTransaction.Commit();
                    doc.Regenerate();
                    return true;
                }
                else if (hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[0], true))
                && !hyPip.IsPointOnPipingCurve(hyPip.GetProject(xyzs[1], true)))
                {
                    // Mirror of the first case with the points' roles swapped: xyzs[0] gives the
                    // cut, and xyzs[1] picks the pipe end the reroute heads toward.
                    XYZ startPoi = hyPip.StartConnector.Origin;
                    XYZ endPoi = hyPip.EndConnector.Origin;
                    var piptype = hyPip.Piping.PipeType;
                    XYZ centerProjectPoi = hyPip.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ pipingCenter = null;
                    // The connector nearer to xyzs[1] becomes pipingCenter, so v points from the
                    // cut toward the side being bypassed.
                    if (xyzs[1].DistanceTo(endPoi) > xyzs[1].DistanceTo(startPoi))
                    {
                        pipingCenter = startPoi;
                    }
                    else
                    {
                        pipingCenter = endPoi;
                    }
                    XYZ v = (pipingCenter - centerProjectPoi).Normalize();
                    XYZ copy1EndPoi = new XYZ();
                    XYZ copy2StartPoi = new XYZ();
                    copy1EndPoi = centerProjectPoi + v * length + offSet * XYZ.BasisZ;
                    copy2StartPoi = pipingCenter + v * length + offSet * XYZ.BasisZ;
                    // The split, the new riser and raised run, the property copies and the elbow
                    // ordering follow the same steps and the same dot-product test as the first
                    // case.
                    IList<Pipe> splitPips = hyPip.Separate(centerProjectPoi);
                    doc.Regenerate();
                    Pipe newPipe1 = BradaDor.NewPipe(splitPips[0], centerProjectPoi, copy1EndPoi);
                    Pipe newPipe2 = BradaDor.NewPipe(splitPips[1], copy1EndPoi, copy2StartPoi);
                    CopyPipeProperties(splitPips[0], newPipe1, doc);
                    CopyPipeProperties(splitPips[1], newPipe2, doc);
                    //创建弯头
                    SoldeDex soldeDex = new SoldeDex();
                    Pipe splitpipe1 = null;
                    Pipe splitpipe2 = null;
                    //分割返回后 方向问题 生成弯头 支管方向错误
                    double originDir = ((splitPips[0].Location as LocationCurve).Curve.GetHYEndPoint(0) / 2
                        + (splitPips[0].Location as LocationCurve).Curve.GetHYEndPoint(1) / 2
                        - (newPipe1.Location as LocationCurve).Curve.GetHYEndPoint(0)).DotProduct(v);
                    double newDir = ((newPipe2.Location as LocationCurve).Curve.GetHYEndPoint(0) / 2
                        + (newPipe2.Location as LocationCurve).Curve.GetHYEndPoint(1) / 2
                        - (newPipe1.Location as LocationCurve).Curve.GetHYEndPoint(0)).DotProduct(v);
                    // Opposite signs keep splitPips[0] as the remainder away from the bypass;
                    // otherwise the pieces swap, and splitpipe2 is deleted below.
                    if (originDir * newDir < 0)
                    {
                        splitpipe1 = splitPips[0];
                        splitpipe2 = splitPips[1];
                    }
                    else
                    {
                        splitpipe1 = splitPips[1];
                        splitpipe2 = splitPips[0];
                    }
                    soldeDex.NewElbowFitting(new List<Pipe>() { splitpipe1, newPipe1 }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { newPipe1, newPipe2 }, true);

                    doc.Delete(splitpipe2.Id);
                    //生成附件

                    //创建风管附件
                    Revit.HYPiping<Pipe> hyPip2 = new Revit.HYPiping<Pipe>(newPipe2);
                    // Same accessory step as the first case, on the raised run newPipe2: a gap of
                    // half its length is opened at mid and copyElem is moved there.
                    if (copyElem.Count > 0)
                    {
                        XYZ ori = hyPip2.GetLocationCurve().GetHYEndPoint(0);
                        XYZ end = hyPip2.GetLocationCurve().GetHYEndPoint(1);
                        XYZ mid = MidPoint(ori, end);
                        XYZ xyz = MidPoint(ori, mid);
                        XYZ xyz2 = MidPoint(end, mid);
                        IList<Pipe> separateFirst = hyPip2.Separate(xyz);
                        doc.Regenerate();

                        Revit.HYPiping<Pipe> pipe1 = null;
                        Revit.HYPiping<Pipe> pipe2 = null;
                        Pipe PipeTpye = null;

                        if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0));
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                        }
                        else if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1));
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                        }
                        List<Revit.HYPiping<Pipe>> accessory = new List<Revit.HYPiping<Pipe>>();
                        accessory.Add(pipe1);
                        accessory.Add(pipe2);
                        doc.Delete(PipeTpye.Id);
                        doc.Regenerate();
                        //移开		
                        XYZ xyz1 = new XYZ(-100, -100, -100);
                        // Same sequence of moves as the first case, so the first element in
                        // copyElem ends at mid.
                        ElementTransformUtils.MoveElements(doc, copyElem, xyz1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        XYZ moveXYZ = null;
                        if (copyElem.Count == 1)
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        else
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, moveXYZ);
                        soldeDex.NewDuctAccessory(accessory, mid, copyElem, doc);
                    }
                    // Success is reported only after the commit; any exception before this point
                    // is rolled back in the finally block.
                    myTransaction.Commit();
                    doc.Regenerate();
                    return true;
                }
                else
                {
                    //第三种情况:两个都在管道上
                    XYZ startPoi = hyPip.StartConnector.Origin;
                    // The original end points are captured before any split, because cutting
                    // changes the connectors. They are compared below to tell the pieces apart.
                    XYZ endPoi = hyPip.EndConnector.Origin;
                    var piptype = hyPip.Piping.PipeType;
                    // Both points are projected onto the centreline, and v runs from the first
                    // projection to the second.
                    XYZ centerProjectPoi1 = hyPip.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ centerProjectPoi2 = hyPip.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ v = (centerProjectPoi2 - centerProjectPoi1).Normalize();
                    XYZ copy1EndPoi = new XYZ();
                    XYZ copy2StartPoi = new XYZ();
                    // Example: for a pipe from (0,0,0) to (10,0,0), with projections at x = 2 and
                    // 8, offSet 1 and length 1, copy1EndPoi is (3,0,1) and copy2StartPoi is
                    // (7,0,1). The rise, raised run and descent then cover x from 2 to 3, 3 to 7
                    // and 7 to 8.
                    copy1EndPoi = centerProjectPoi1 + v * length + offSet * XYZ.BasisZ;
                    copy2StartPoi = centerProjectPoi2 - v * length + offSet * XYZ.BasisZ;
                    // After this first cut, the second projection lies on one of the two pieces;
                    // whether the wrapper still covers it decides the branch below.
                    IList<Pipe> splitPips = hyPip.Separate(centerProjectPoi1);
                    doc.Regenerate();
                    Revit.HYPiping<Pipe> newPipe1 = null;
                    Revit.HYPiping<Pipe> newPipe2 = null;
                    Revit.HYPiping<Pipe> splitPips2 = null;
                    //分割返回后 方向问题 生成弯头 支管方向错误
                    if (hyPip.IsPointOnPipingCurve(centerProjectPoi2))
                    {
                        // In this branch the wrapper still covers the second point. splitPips[1]
                        // becomes the remainder on the first side, and the wrapper itself is cut
                        // again.
                        newPipe1 = new Revit.HYPiping<Pipe>(splitPips[1]);
                       IList<Pipe> splitPips1 = hyPip.Separate(centerProjectPoi2);
                        doc.Regenerate();
                        // If the wrapper still ends at an original pipe end after the second cut,
                        // the first returned piece is the remainder on the second side and the
                        // second is the span between the points; otherwise the roles swap.
                        if (hyPip.StartConnector.Origin.IsAlmostEqualTo(startPoi)
                            || hyPip.StartConnector.Origin.IsAlmostEqualTo(endPoi)
                            || hyPip.EndConnector.Origin.IsAlmostEqualTo(startPoi)
                            || hyPip.EndConnector.Origin.IsAlmostEqualTo(endPoi))
                        {
                            newPipe2 = new Revit.HYPiping<Pipe>(splitPips1[0]);
                            splitPips2 = new Revit.HYPiping<Pipe>(splitPips1[1]);
                        }
                        else
                        {
                            newPipe2 = new Revit.HYPiping<Pipe>(splitPips1[1]);
                            splitPips2 = new Revit.HYPiping<Pipe>(splitPips1[0]);
                        }
                    }
                    else
                    {
                        // Here the second point lies on splitPips[1], so that piece is cut and
                        // splitPips[0] is the remainder on the first side. The same end-point test
                        // then sorts the two new pieces.
                        var tempHy = new Revit.HYPiping<Pipe>(splitPips[1]);
                        newPipe1 = new Revit.HYPiping<Pipe>(splitPips[0]);
                        var splitPips1 = tempHy.Separate(centerProjectPoi2);
                        doc.Regenerate();
                        if (tempHy.StartConnector.Origin.IsAlmostEqualTo(startPoi)
                            || tempHy.StartConnector.Origin.IsAlmostEqualTo(endPoi)
                            || tempHy.EndConnector.Origin.IsAlmostEqualTo(startPoi)
                            || tempHy.EndConnector.Origin.IsAlmostEqualTo(endPoi))
                        {
                            newPipe2 = new Revit.HYPiping<Pipe>(splitPips1[0]);
                            splitPips2 = new Revit.HYPiping<Pipe>(splitPips1[1]);
                        }
                        else
                        {
                            newPipe2 = new Revit.HYPiping<Pipe>(splitPips1[1]);
                            splitPips2 = new Revit.HYPiping<Pipe>(splitPips1[0]);
                        }
                    }




                    // The span between the two points is deleted, leaving two remainders that the
                    // new segments will connect.
                    doc.Delete(splitPips2.Piping.Id);
                    doc.Regenerate();
                    // All three new segments are based on newPipe1 and copy its properties, so the
                    // rise, run and descent share one source.
                    Pipe copy1StartPipe = BradaDor.NewPipe(newPipe1.Piping, centerProjectPoi1, copy1EndPoi);
                    Pipe copy1EndPipe = BradaDor.NewPipe(newPipe1.Piping, copy1EndPoi, copy2StartPoi);
                    Pipe copy2StartPipe = BradaDor.NewPipe(newPipe1.Piping, copy2StartPoi, centerProjectPoi2);
                    CopyPipeProperties(newPipe1.Piping, copy1StartPipe, doc);
                    CopyPipeProperties(newPipe1.Piping, copy1EndPipe, doc);
                    CopyPipeProperties(newPipe1.Piping, copy2StartPipe, doc);
                    //创建弯头
                    SoldeDex soldeDex = new SoldeDex();
                    // Four elbows chain first remainder, rise, run, descent and second remainder
                    // in order. Each pair meets at a shared point: centerProjectPoi1, copy1EndPoi,
                    // copy2StartPoi or centerProjectPoi2.
                    soldeDex.NewElbowFitting(new List<Pipe>() { newPipe1.Piping, copy1StartPipe }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { copy1StartPipe, copy1EndPipe }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { copy1EndPipe, copy2StartPipe }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { copy2StartPipe, newPipe2.Piping }, true);

                    //生成附件
                    //创建风管附件
                    Revit.HYPiping<Pipe> hyPip2 = new Revit.HYPiping<Pipe>(copy1EndPipe);
                    if (copyElem.Count > 0)
                    {
                        XYZ ori = hyPip2.GetLocationCurve().GetHYEndPoint(0);
                        XYZ end = hyPip2.GetLocationCurve().GetHYEndPoint(1);
                        XYZ mid = MidPoint(ori, end);
                        XYZ xyz = MidPoint(ori, mid);
                        XYZ xyz2 = MidPoint(end, mid);
                        IList<Pipe> separateFirst = hyPip2.Separate(xyz);
                        doc.Regenerate();

                        Revit.HYPiping<Pipe> pipe1 = null;
                        Revit.HYPiping<Pipe> pipe2 = null;
                        Pipe PipeTpye = null;

                        if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0));
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) > ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                        }
                        else if (PipeMidPoint(separateFirst.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                        {
                            pipe1 = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(1));
                            var separatePipe = new Revit.HYPiping<Pipe>(separateFirst.ElementAt(0)).Separate(xyz2);
                            doc.Regenerate();
                            if (PipeMidPoint(separatePipe.ElementAt(0)).DistanceTo(mid) < ori.DistanceTo(end) / 4)
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(1));
                                PipeTpye = separatePipe.ElementAt(0);
                            }
                            else
                            {
                                pipe2 = new Revit.HYPiping<Pipe>(separatePipe.ElementAt(0));
                                PipeTpye = separatePipe.ElementAt(1);
                            }
                        }
                        List<Revit.HYPiping<Pipe>> accessory = new List<Revit.HYPiping<Pipe>>();
                        accessory.Add(pipe1);
                        accessory.Add(pipe2);
                        doc.Delete(PipeTpye.Id);
                        doc.Regenerate();
                        //移开		
                        XYZ xyz1 = new XYZ(-100, -100, -100);
                        ElementTransformUtils.MoveElements(doc, copyElem, xyz1);
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, new XYZ(0, 0, offSet));
                        doc.Regenerate();
                        XYZ moveXYZ = null;
                        if (copyElem.Count == 1)
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        else
                        {
                            moveXYZ = new XYZ(mid.X - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.X,
                                mid.Y - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Y,
                                mid.Z - (doc.GetElementById(copyElem.ElementAt(0)).Location as LocationPoint).Point.Z);
                        }
                        doc.Regenerate();
                        ElementTransformUtils.MoveElements(doc, copyElem, moveXYZ);
                        soldeDex.NewDuctAccessory(accessory, mid, copyElem, doc);
                    }

                    // The sub-transaction is committed only after the reroute and any accessories
                    // are complete.
                    myTransaction.Commit();
                    doc.Regenerate();
                    return true;
                }

            }
            catch (Exception ex)
            {
                // The exception goes back to the caller; the finally block still runs as it
                // propagates, so the sub-transaction is rolled back.
                throw ex;
            }
            finally
            {
                // myTransaction is null when the method returned before the sub-transaction was
                // created. Otherwise any uncommitted state, such as after an exception, is rolled
                // back so no partial reroute stays in the model.
                if (myTransaction != null)
                {
                    if (myTransaction.GetStatus() != TransactionStatus.Committed)
                    {
                        myTransaction.RollBack();
                    }
                }
            }
        }
    }
}
