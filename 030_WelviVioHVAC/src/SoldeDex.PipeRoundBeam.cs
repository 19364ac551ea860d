/*
 * Adds a raised detour to a Revit pipe. The caller passes one pipe, given twice, and two picked
 * points. The code splits the pipe and rebuilds part of it as sloped legs and a run lifted by the
 * offset along Z, joined by elbow fittings. The lift and the slope angle set how far along the
 * pipe each sloped leg runs, and the request is refused when two such lengths don't fit between
 * the points. The branch that runs depends on which picked points project onto the pipe's curve.
 * All edits happen in one sub-transaction that is committed on success and rolled back on any
 * exception; PipeMidPoint helps pick which split piece to keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

using WelviVio.Revit;


namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// Returns the coordinate-wise average of two points, e.g. (0,0,0) and (4,2,6) give
        /// (2,1,3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ MidPoint(XYZ xS, XYZ xE) { return new XYZ((xS.X + xE.X) / 2.0, (xS.Y + xE.Y) / 2.0, (xS.Z + xE.Z) / 2.0); }

        /// <summary>
        /// Averages the endpoints at index 0 and 1 of the pipe's location curve, read through
        /// GetHYEndPoint; the cast assumes the pipe's Location is a LocationCurve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ PipeMidPoint(Pipe o) { var po0 = RevitDocumentExtension.GetHYEndPoint((o.Location as LocationCurve).Curve, 0); var po1 = RevitDocumentExtension.GetHYEndPoint((o.Location as LocationCurve).Curve, 1); return new XYZ((po0.X + po1.X) / 2, (po0.Y + po1.Y) / 2, (po0.Z + po1.Z) / 2); }

        /// <summary>
        /// 从管内连接管并追加与之平行的管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PipeRoundBeam(IList<Pipe> pipes, IList<XYZ> xyzs, double offSet, double angle)
        {
            // Declared outside the try so the finally block can roll it back. The method returns
            // false only when the points are too close; it returns true on a zero offset or after
            // a commit.
            SubTransaction st = null;
            try
            {
                // Both lists need at least two entries. A short list raises ArgumentNullException
                // even though nothing is null.
                if (pipes.Count < 2 || xyzs.Count < 2) throw new ArgumentNullException("参数不足");
                // Only pipes[0] is edited; pipes[1] is only checked to be the same element.
                if (pipes[0].Id != pipes[1].Id) throw new ArgumentNullException("参数不足");//进来的管道ID必须是同一个

                #region "参数计算"
                // A zero offset returns before any sub-transaction exists, so the document is left
                // untouched.
                if (offSet == 0.0) return true;//为0则暂停计算
                // The angle is in radians, and its tangent is the rise over run of each sloped
                // leg. Any tangent below 0.0001, negative ones included, is treated as zero.
                double h = Math.Tan(angle);
                if (h < 0.0001)
                    h = 0.0;
                // l is the distance along the pipe each leg needs to climb offSet: offSet 0.5 at
                // π/4 gives tan 1 and l 0.5; at π/6 tan ≈ 0.577 gives l ≈ 0.866. With h zero, l
                // stays 0 and the legs are vertical.
                double l = 0.0;
                if (h != 0.0)
                    l = Math.Abs(offSet / h);
                // Near-vertical angles give a tiny l, which is snapped to 0.
                if (Math.Abs(l) < 0.0001)
                    l = 0.0;
                // Each end consumes l, so the points must be more than 2l apart: with l 0.5,
                // points exactly 1.0 apart return false and nothing is changed.
                if (l * 2.0 >= xyzs[0].DistanceTo(xyzs[1]))
                {
                    //如果长度小于2倍偏移的长度，暂停
                    return false;
                }
                #endregion

                Document document = pipes[0].Document;
                WelviVio.Revit.HYPiping<Pipe> pipeA = new WelviVio.Revit.HYPiping<Pipe>(pipes[0]);
                // Started before any edit; only the commits below keep the changes.
                st = new SubTransaction(document);
                st.Start();

                // Each point is projected onto the pipe and the projection tested for lying on its
                // curve; at least one must.
                if (!pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[0], true)) && !pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[1], true)))
                    throw new Exception("请优化点位。两点必须有一个存在于管道上。");

                #region "A21、01未打断，可直接连接"
                // Only the second point is on the pipe, so it becomes the split point pJ, and the
                // lifted run heads toward the pipe end nearer the first point.
                if ((!pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[0], true))) && pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[1], true)))
                {
                    // P1 and P2 are read before Separate changes pipeA, so they keep the original
                    // end positions.
                    XYZ P1 = pipeA.StartConnector.Origin;//参数中不采用转换原因是会导致经过工程移动遗失原有管道属性
                    XYZ P2 = pipeA.EndConnector.Origin;
                    var pipeType = pipeA.Piping.PipeType;

                    XYZ pJ = pipeA.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ Pe = null;
                    // Pe is the end connector nearer xyzs[0]; on a tie P2 is chosen.
                    if (xyzs[0].DistanceTo(P2) > xyzs[0].DistanceTo(P1))
                    {
                        Pe = P1;
                    }
                    else
                    {
                        Pe = P2;
                    }
                    XYZ d = (Pe - pJ).Normalize();

                    XYZ p1 = new XYZ();
                    XYZ p2 = new XYZ();

                    // Example: pJ (0,0,0), Pe (10,0,0), l 0.5, offSet 0.5 give d (1,0,0), p1
                    // (0.5,0,0.5) and p2 (10.5,0,0.5).
                    p1 = pJ + d * l + offSet * XYZ.BasisZ;
                    p2 = Pe + d * l + offSet * XYZ.BasisZ;

                    // Regenerate makes the new pieces' geometry current before pipes are drawn
                    // from them.
                    IList<Pipe> pipingS = pipeA.Separate(pJ);
                    document.Regenerate();

                    //以O为起点的正方向
                    Pipe pipe1 = pipingS[0].NewPipe(pJ, p1);
                    // pipe1 is the sloped leg from pJ up to p1, and pipe2 is the raised run. Each
                    // is created from a split piece and takes that piece's schedule type.
                    Pipe pipe2 = pipingS[1].NewPipe(p1, p2);
                    SetScheduleTypeID(pipingS[0], pipe1, document);
                    SetScheduleTypeID(pipingS[1], pipe2, document);

                    SoldeDex soldeDex = new SoldeDex();
                    Pipe fPipe = null;
                    Pipe bPipe = null;

                    // fDistance and bDistance are offsets along d from the raised leg's start to the
                    // midpoint of the first piece and to the midpoint of the raised run. Opposite
                    // signs mean that piece lies on the other side from the raised run, so it is
                    // kept as the front pipe. Otherwise the second piece is kept. This comparison
                    // is measured along the pipe direction, so it holds for any plan orientation.
                    double fDistance = (PipeMidPoint(pipingS[0]) - RevitDocumentExtension.GetHYEndPoint((pipe1.Location as LocationCurve).Curve, 0)).DotProduct(d);
                    double bDistance = (PipeMidPoint(pipe2) - RevitDocumentExtension.GetHYEndPoint((pipe1.Location as LocationCurve).Curve, 0)).DotProduct(d);

                    if (fDistance * bDistance < 0.0)
                    {
                        fPipe = pipingS[0];
                        bPipe = pipingS[1];
                    }
                    else
                    {
                        fPipe = pipingS[1];
                        bPipe = pipingS[0];
                    }

                    // The first elbow joins the kept piece to the sloped leg and the second joins
                    // the leg to the raised run. bPipe is deleted afterward because the raised run
                    // takes its place.
                    soldeDex.NewElbowFitting(new List<Pipe>() { fPipe, pipe1 }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipe1, pipe2 }, true);

                    document.Delete(bPipe.Id);

                    // The commit status is what the finally block checks; Regenerate follows the
                    // commit.
                    st.Commit();
                    document.Regenerate();
                    return true;
                }
                #endregion

                #region "B12、oo未打断，可直接连接"
                // Mirror of the branch above: the first point is on the pipe and becomes pJ, and
                // Pe is the end nearer the second point.
                if (pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[0], true)) && !pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[1], true)))
                {
                    XYZ P1 = pipeA.StartConnector.Origin;
                    XYZ P2 = pipeA.EndConnector.Origin;
                    var pipeType = pipeA.Piping.PipeType;

                    XYZ pJ = pipeA.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ Pe = null;
                    if (xyzs[1].DistanceTo(P2) > xyzs[1].DistanceTo(P1))
                    {
                        Pe = P1;
                    }
                    else
                    {
                        Pe = P2;
                    }
                    XYZ d = (Pe - pJ).Normalize();

                    XYZ p1 = new XYZ();
                    XYZ p2 = new XYZ();

                    p1 = pJ + d * l + offSet * XYZ.BasisZ;
                    p2 = Pe + d * l + offSet * XYZ.BasisZ;

                    IList<Pipe> pipingS = pipeA.Separate(pJ);
                    document.Regenerate();

                    //以O为起点的正方向
                    Pipe pipe1 = pipingS[0].NewPipe(pJ, p1);
                    Pipe pipe2 = pipingS[1].NewPipe(p1, p2);
                    SetScheduleTypeID(pipingS[0], pipe1, document);
                    SetScheduleTypeID(pipingS[1], pipe2, document);

                    SoldeDex soldeDex = new SoldeDex();
                    Pipe fPipe = null;
                    Pipe bPipe = null;

                    // The same sign test as in the first branch picks the kept piece.
                    double fDistance = (PipeMidPoint(pipingS[0]) - RevitDocumentExtension.GetHYEndPoint((pipe1.Location as LocationCurve).Curve, 0)).DotProduct(d);
                    double bDistance = (PipeMidPoint(pipe2) - RevitDocumentExtension.GetHYEndPoint((pipe1.Location as LocationCurve).Curve, 0)).DotProduct(d);

                    if (fDistance * bDistance < 0.0)
                    {
                        fPipe = pipingS[0];
                        bPipe = pipingS[1];
                    }
                    else
                    {
                        fPipe = pipingS[1];
                        bPipe = pipingS[0];
                    }

                    soldeDex.NewElbowFitting(new List<Pipe>() { fPipe, pipe1 }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipe1, pipe2 }, true);

                    document.Delete(bPipe.Id);

                    st.Commit();
                    document.Regenerate();
                    return true;
                }
                #endregion

                #region "C11、oo未打断，两点均在管道上"
                // Both points are on the pipe, so the stretch between their projections is
                // replaced by a bypass raised by offSet: pRoj0 → pJ → pK → pRoj1, with each sloped
                // leg running l inward.
                if (pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[0], true)) && pipeA.IsPointOnPipingCurve(pipeA.GetProject(xyzs[1], true)))
                {
                    XYZ P1 = pipeA.StartConnector.Origin;
                    XYZ P2 = pipeA.EndConnector.Origin;
                    var pipeType = pipeA.Piping.PipeType;

                    XYZ pRoj0 = pipeA.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ pRoj1 = pipeA.GetGlobalOnCenterLinePoint(xyzs[1]);

                    XYZ d = (pRoj1 - pRoj0).Normalize();

                    XYZ pJ = new XYZ();
                    XYZ pK = new XYZ();

                    pJ = pRoj0 + d * l + offSet * XYZ.BasisZ;
                    // Example: pRoj0 (0,0,0), pRoj1 (10,0,0), l 0.5, offSet 0.5 give pJ
                    // (0.5,0,0.5) and pK (9.5,0,0.5).
                    pK = pRoj1 - d * l + offSet * XYZ.BasisZ;

                    // After the first split, whichever piece still contains pRoj1 is split again.
                    IList<Pipe> pipingS = pipeA.Separate(pRoj0);
                    document.Regenerate();

                    //以O为起点的正方向
                    Pipe pipeJK = null;
                    Pipe pipeKJa = null;
                    Pipe pipeKJb = null;
                    WelviVio.Revit.HYPiping<Pipe> pipeJ = null;
                    WelviVio.Revit.HYPiping<Pipe> pipeK = null;
                    WelviVio.Revit.HYPiping<Pipe> pipeB = null;

                    // If pRoj1 still lies on pipeA, pipeA is split again and pipingS[1] becomes
                    // pipeJ. Otherwise pipingS[1] is split and pipingS[0] becomes pipeJ.
                    if (pipeA.IsPointOnPipingCurve(pRoj1))
                    {
                        //横切对面
                        pipeJ = new WelviVio.Revit.HYPiping<Pipe>(pipingS[1]);
                        IList<Pipe> pipingSS = pipeA.Separate(pRoj1);
                        document.Regenerate();

                        // Whether the re-split pipe still touches an original end decides which
                        // new piece is kept as pipeK and which becomes pipeB for deletion.
                        if (pipeA.StartConnector.Origin.IsAlmostEqualTo(P1) || pipeA.StartConnector.Origin.IsAlmostEqualTo(P2)
                                || pipeA.EndConnector.Origin.IsAlmostEqualTo(P1) || pipeA.EndConnector.Origin.IsAlmostEqualTo(P2))
                        {
                            //这个管段上有原
                            pipeK = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[0]);
                            pipeB = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[1]);
                        }
                        else
                        {
                            pipeK = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[1]);
                            pipeB = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[0]);
                        }

                    }
                    else
                    {
                        //不对面
                        WelviVio.Revit.HYPiping<Pipe> pipeAa = new WelviVio.Revit.HYPiping<Pipe>(pipingS[1]);
                        pipeJ = new WelviVio.Revit.HYPiping<Pipe>(pipingS[0]);
                        IList<Pipe> pipingSS = pipeAa.Separate(pRoj1);
                        document.Regenerate();

                        if (pipeAa.StartConnector.Origin.IsAlmostEqualTo(P1) || pipeAa.StartConnector.Origin.IsAlmostEqualTo(P2)
                              || pipeAa.EndConnector.Origin.IsAlmostEqualTo(P1) || pipeAa.EndConnector.Origin.IsAlmostEqualTo(P2))
                        {
                            //这个管段上有原
                            pipeK = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[0]);
                            pipeB = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[1]);
                        }
                        else
                        {
                            pipeK = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[1]);
                            pipeB = new WelviVio.Revit.HYPiping<Pipe>(pipingSS[0]);
                        }

                    }

                    // pipeB is removed and the document regenerated before the bypass is drawn.
                    document.Delete(pipeB.Piping.Id);
                    document.Regenerate();

                    // All three bypass segments are created from pipeJ's pipe and take its
                    // schedule type.
                    pipeJK = pipeJ.Piping.NewPipe(pRoj0, pJ);
                    pipeKJa = pipeJ.Piping.NewPipe(pJ, pK);
                    pipeKJb = pipeJ.Piping.NewPipe(pK, pRoj1);
                    SetScheduleTypeID(pipeJ.Piping, pipeJK, document);
                    SetScheduleTypeID(pipeJ.Piping, pipeKJa, document);
                    SetScheduleTypeID(pipeJ.Piping, pipeKJb, document);

                    SoldeDex soldeDex = new SoldeDex();
                    // Four elbows in sequence chain pipeJ, the three new segments and pipeK.
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipeJ.Piping, pipeJK }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipeJK, pipeKJa }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipeKJa, pipeKJb }, true);
                    soldeDex.NewElbowFitting(new List<Pipe>() { pipeKJb, pipeK.Piping }, true);

                    st.Commit();
                    document.Regenerate();

                    return true;
                }
                #endregion

                // Reached only when none of the three point cases above matched.
                return true;
            }
            catch (Exception ex)
            {
                // Any error after Start is rethrown here, after the finally block runs.
                throw ex;
            }
            finally
            {
                // Early returns happen before st is assigned, so rollback only applies to a
                // sub-transaction that started but was never committed.
                if (st != null && st.GetStatus() != TransactionStatus.Committed)
                {
                    st.RollBack();
                }
            }
        }


    }
}
