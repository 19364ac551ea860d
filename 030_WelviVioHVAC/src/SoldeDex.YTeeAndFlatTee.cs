/*
 * Places a tee family instance where three Revit pipes meet, sizes it from the pipes, turns it
 * until its connectors face the pipe ends, and then extends or connects the pipes to it.
 * NewTeeFittingY works from picked points: it intersects the first and third pipes and extends all
 * three onto the tee. It falls back to NewTeeFitting when the family has no Main_Pipe_Diameter
 * parameter. NewTeeFittingConn orders three pipes and finds their crossing, splitting the main
 * pipe there when the first two are one element. It then hands main, run and branch to a sloped
 * builder or to CreateFlatTeeFitting, which checks the pipe ends, sets angle and diameters, aligns
 * the tee and connects the ends. Each public method opens a SubTransaction before changing the
 * document, and its finally block rolls that back unless the commit was reached.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// Copies the pipe's diameter, and for modes 2 and 3 also an angle, into named fitting
        /// parameters. Mode 0 writes Main_Pipe_Diameter, mode 1 writes Diameter, mode 2 writes the
        /// _2 diameter and offset pair, and mode 3 writes the _1 pair; any other mode changes
        /// nothing. A parameter the family lacks or marks read-only is skipped without error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFittingParameters(FamilyInstance fitting, Pipe pipe, double angle, int mode)
        {
            // The caller passes degrees, and Revit stores angle values in radians, so 90 becomes
            // π/2 ≈ 1.5708 before it is written to the offset parameter.
            angle = angle / 180 * Math.PI;
            Autodesk.Revit.DB.Parameter parameter = pipe.GetParameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            Autodesk.Revit.DB.Parameter parameter2 = null;
            Autodesk.Revit.DB.Parameter parameter3 = null;
            switch (mode)
            {
                case 0:
                    parameter2 = fitting.GetParameter("Main_Pipe_Diameter");
                    if (null != parameter2 && !parameter2.IsReadOnly)
                    {
                        parameter2.Set(parameter.AsDouble());
                    }
                    break;
                case 1:
                    parameter2 = fitting.GetParameter("Diameter");
                    if (null != parameter2 && !parameter2.IsReadOnly)
                    {
                        parameter2.Set(parameter.AsDouble());
                    }
                    break;
                case 2:
                    parameter2 = fitting.GetParameter("Main_Pipe_Diameter_2");
                    if (null != parameter2 && !parameter2.IsReadOnly)
                    {
                        parameter2.Set(parameter.AsDouble());
                    }
                    parameter3 = fitting.GetParameter("Main_Pipe_Offset_2");
                    if (null != parameter3 && !parameter3.IsReadOnly)
                    {
                        parameter3.Set(angle);
                    }
                    break;
                case 3:
                    parameter2 = fitting.GetParameter("Main_Pipe_Diameter_1");
                    if (null != parameter2 && !parameter2.IsReadOnly)
                    {
                        parameter2.Set(parameter.AsDouble());
                    }
                    parameter3 = fitting.GetParameter("Main_Pipe_Offset_1");
                    if (null != parameter3 && !parameter3.IsReadOnly)
                    {
                        parameter3.Set(angle);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the end of the pipe's location curve that is not at point. If point matches the
        /// start within IsAlmostEqualTo tolerance, the end point comes back; otherwise the start
        /// comes back, including when point matches neither end. The pipe's Location must be a
        /// LocationCurve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetFarEndPoint(Pipe pipe, XYZ point)
        {
            XYZ result = new XYZ(0, 0, 0);
            LocationCurve locationCurve = pipe.Location as LocationCurve;
            XYZ startPoint = locationCurve.Curve.GetHYEndPoint(0);
            XYZ endPoint = locationCurve.Curve.GetHYEndPoint(1);
            if (startPoint.IsAlmostEqualTo(point))
            {
                result = endPoint;
            }
            else
            {
                result = startPoint;
            }
            return result;
        }
        /// <summary>
        /// Builds a tee where pipe 0 and pipe 2 cross, with pipe 0 as main, pipe 2 as branch and
        /// pipe 1 as the continuing run; each xyzs entry is the picked point for the pipe at the
        /// same index. Fewer than three pipes or points throws before anything changes. All three
        /// alignments are verified before any pipe is extended, so a misaligned tee throws and
        /// leaves the pipes unstretched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingY(IList<Pipe> pipes, IList<XYZ> xyzs, FamilySymbol fs)
        {
            FamilyInstance Result = null;
            SubTransaction subTransaction = null;
            FamilyInstance familyInstance = null;
            Document doc = null;
            try
            {
                if (pipes.Count < 3 || xyzs.Count < 3)
                {
                    throw new ArgumentNullException(nameof(pipes), "至少三根管线");
                }
                doc = pipes[0].Document;
                HYPiping<Pipe> hypiping = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> hypiping2 = new HYPiping<Pipe>(pipes[1], xyzs[1]);
                HYPiping<Pipe> hypiping3 = new HYPiping<Pipe>(pipes[2], xyzs[2]);
                HYPiping<Pipe> hypiping4 = null;
                ConnectHelper connectHelper = new ConnectHelper();
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                // Intersects the main and branch pipes. The crossing becomes the tee's insertion
                // point and the centre of every later rotation; null means no crossing and ends in
                // the exception at the bottom.
                XYZ crossPoint = hypiping.IntersectionPoint(hypiping3.Piping, 1);
                if (null != crossPoint)
                {
                    // When the same pipe was picked as main and run, it is split at the crossing,
                    // and the piece at index 1 becomes the run with the second picked point. The
                    // regenerate makes the split geometry readable before the tee is placed.
                    if (hypiping.Piping.UniqueId == hypiping2.Piping.UniqueId)
                    {
                        hypiping4 = new HYPiping<Pipe>(hypiping.Separate(crossPoint)[1], hypiping2.GlobalPoint);
                        doc.Regenerate();
                    }
                    else
                    {
                        hypiping4 = new HYPiping<Pipe>(hypiping2.Piping, hypiping2.GlobalPoint);
                    }
                    UnifiedModified.ActivateFamilySymbol(fs);
                    // The tee is placed at the crossing before sizing, so its parameters and
                    // connectors can be read after the regenerate.
                    FamilyInstance familyInstance2 = doc.Create.NewFamilyInstance(crossPoint, fs, StructuralType.NonStructural);
                    doc.Regenerate();
                    // Without Main_Pipe_Diameter this method cannot size the family, so the
                    // placement is rolled back and NewTeeFitting handles the pipes instead.
                    // subTransaction is nulled so the finally block does not try to roll it back a
                    // second time.
                    if (null == familyInstance2.GetParameter("Main_Pipe_Diameter"))
                    {
                        subTransaction.RollBack();
                        subTransaction = null;
                        return NewTeeFitting(pipes, xyzs, fs);
                    }
                    // The main pipe's diameter drives the tee. A read-only diameter leaves the
                    // family value unchanged, while a missing diameter parameter aborts the whole
                    // placement.
                    Autodesk.Revit.DB.Parameter parameter = hypiping.Piping.GetParameter(Autodesk.Revit.DB.BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                    if (null != parameter)
                    {
                        if (!parameter.IsReadOnly)
                        {
                            familyInstance2.GetParameter("Main_Pipe_Diameter").Set(parameter.AsDouble());
                        }
                    }
                    else
                    {
                        throw new Exception("主管线没有直径参数");
                    }
                    // Angles are applied from the main pipe against the branch (mode 2) and
                    // against the run (mode 1). The regenerate afterwards updates the connector
                    // directions that the rotation steps below read.
                    ApplyFittingAngles(familyInstance2, hypiping, hypiping3, 2);
                    ApplyFittingAngles(familyInstance2, hypiping, hypiping4, 1);
                    doc.Regenerate();
                    XYZ globalPoint = ((familyInstance2.Location as LocationPoint).Point);
                    Connector closeConnector = hypiping.GetCloseConnector(globalPoint, false);
                    Connector teeSideConnector1 = connectHelper.GetTeeMainConnector(familyInstance2);
                    double angle = 0.0;
                    // The axis is vertical through the tee's location point, so turning about it
                    // swings the main connector in plan without moving the tee off the crossing.
                    Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(globalPoint, globalPoint + new XYZ(0, 0, 1));
                    line.MakeUnbound();
                    // Connectors face each other when their BasisZ vectors are opposite, so the
                    // angle is measured against the tee connector's reversed direction. If they
                    // are already opposite, angle stays 0 and no rotation happens.
                    if (null != teeSideConnector1 && null != closeConnector && !teeSideConnector1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-closeConnector.CoordinateSystem.BasisZ))
                    {
                        angle = closeConnector.CoordinateSystem.BasisZ.AngleTo(-teeSideConnector1.CoordinateSystem.BasisZ);
                    }
                    // AngleTo gives an unsigned angle in 0..π, so rotating by +angle may turn the
                    // wrong way. If it does, a further 2π − 2·angle makes the total 2π − angle, which
                    // is the same as −angle. For angle = 0.5 that is 5.783 more radians.
                    if (angle > 1e-4)
                    {
                        ElementTransformUtils.RotateElement(doc, familyInstance2.Id, line, angle);
                        doc.Regenerate();
                        if (!closeConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-teeSideConnector1.CoordinateSystem.BasisZ))
                        {
                            ElementTransformUtils.RotateElement(doc, familyInstance2.Id, line, Math.PI * 2 - 2 * angle);
                            doc.Regenerate();
                        }
                    }
                    // With the main connector facing the main pipe, the branch side may still
                    // point the wrong way. A half turn about the axis from the tee's centre
                    // through the main connector mirrors the branch side, and it leaves the main
                    // connector in place because that connector lies on the axis.
                    Connector closeConnector2 = hypiping3.GetCloseConnector(globalPoint, false);
                    Connector distanceConnector = hypiping3.GetDistanceConnector(globalPoint);
                    Connector nearConnector = connectHelper.GetNearConnector(familyInstance2, distanceConnector);
                    if (!AreConnectorsAligned(closeConnector2, nearConnector))
                    {
                        Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(globalPoint, teeSideConnector1.Origin);
                        line2.MakeUnbound();
                        ElementTransformUtils.RotateElement(doc, familyInstance2.Id, line2, Math.PI);
                    }
                    doc.Regenerate();
                    // The main connector is looked up again after the turns, and each of the three
                    // pairs is rechecked. Any mismatch throws, and the finally block then discards
                    // the split, the tee and the rotations.
                    Connector distanceConnector3 = hypiping.GetDistanceConnector(globalPoint);
                    teeSideConnector1 = connectHelper.GetNearConnector(familyInstance2, distanceConnector3);
                    if (!AreConnectorsAligned(closeConnector, teeSideConnector1))
                    {
                        throw new Exception("旋转有误，重启软件再连接试试");
                    }
                    Connector closeConnector4 = hypiping4.GetCloseConnector(globalPoint, false);
                    Connector distanceConnector2 = hypiping4.GetDistanceConnector(globalPoint);
                    Connector nearConnector2 = connectHelper.GetNearConnector(familyInstance2, distanceConnector2);
                    if (!AreConnectorsAligned(closeConnector4, nearConnector2))
                    {
                        throw new Exception("旋转有误，重启软件再连接试试");
                    }
                    // The branch pair is read again because the half turn may have changed which
                    // tee connector lies nearest the branch's far end.
                    distanceConnector = hypiping3.GetDistanceConnector(globalPoint);
                    nearConnector = connectHelper.GetNearConnector(familyInstance2, distanceConnector);
                    if (!AreConnectorsAligned(closeConnector2, nearConnector))
                    {
                        throw new Exception("旋转有误，重启软件再连接试试");
                    }
                    // Each pipe is stretched onto its matched tee connector. This runs only after
                    // all three checks pass, so a failed check never leaves some pipes extended
                    // and others not.
                    hypiping.Extend(teeSideConnector1);
                    hypiping3.Extend(nearConnector);
                    hypiping4.Extend(nearConnector2);
                    doc.Regenerate();
                    Result = familyInstance2;
                }
                else
                {
                    throw new Exception("与直线管道3没有交点");
                }
                subTransaction.Commit();
                return Result;
            }
            catch (Exception ex)
            {
                Result = null;
                throw ex;
            }
            finally
            {
                if (null != familyInstance)
                {
                    doc.Delete(familyInstance.Id);
                }
                // Rolls back on every path that did not commit, including rethrown exceptions. On
                // the fallback path subTransaction is already null, so nothing happens here.
                if (null != subTransaction)
                {
                    TransactionStatus status = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Joins exactly three pipes with a tee and reports failures through connMSG. A wrong count
        /// or lines that do not cross are reported before the document is touched, while a failure
        /// to order the pipes throws with its reason. A builder returning null makes this method
        /// return null, and the uncommitted SubTransaction is then rolled back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingConn(IList<Pipe> pipes, FamilySymbol fs, ref string connMSG)
        {
            SubTransaction subTransaction = null;
            FamilyInstance Result = null;
            Document doc = null;
            // Collects the failure reason from helpers through out parameters before it is copied
            // into connMSG or thrown.
            string empty = "";
            try
            {
                if (pipes.Count != 3)
                {
                    empty = "需要3跟管线";
                    connMSG = empty;
                    return null;
                }
                doc = pipes[0].Document;
                // Returns null with the reason in the out string. Afterwards orderedPipes[0] and
                // orderedPipes[2] are intersected as lines, and orderedPipes[1] is checked against
                // orderedPipes[0] for being the same run.
                IList<Pipe> orderedPipes = OrderCollinearPipes(pipes, out empty);
                if (null == orderedPipes)
                {
                    throw new Exception(empty);
                }
                HYPiping<Pipe> hypiping = new HYPiping<Pipe>(orderedPipes[0]);
                HYPiping<Pipe> hypiping2 = new HYPiping<Pipe>(orderedPipes[1]);
                HYPiping<Pipe> hypiping3 = new HYPiping<Pipe>(orderedPipes[2]);
                HYPiping<Pipe> hypiping4 = null;
                // The crossing is computed from the location lines of the ordered main and branch
                // pipes, using the tolerance passed here. A null result stops the method before
                // the SubTransaction starts, so nothing needs undoing.
                ObmeMex obmemex = new ObmeMex(((orderedPipes[0].Location as LocationCurve).Curve as Autodesk.Revit.DB.Line));
                ObmeMex obmemex2 = new ObmeMex(((orderedPipes[2].Location as LocationCurve).Curve as Autodesk.Revit.DB.Line));
                ConnectHelper connectHelper = new ConnectHelper();
                XYZ crossPoint = obmemex.IntersectionPoint(obmemex2.Line, 0.016404199475065617);
                if (null == crossPoint)
                {
                    empty = "需要交叉点在线段上";
                    connMSG = empty;
                    return null;
                }
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                // If main and run are the same element, it is split at the crossing, and the
                // pieces become main (index 0) and run (index 1). Otherwise the second pipe serves
                // as the run unchanged.
                if (hypiping.Piping.UniqueId == hypiping2.Piping.UniqueId)
                {
                    List<Pipe> splitPipes = hypiping2.Separate(crossPoint);
                    hypiping = new HYPiping<Pipe>(splitPipes[0]);
                    hypiping4 = new HYPiping<Pipe>(splitPipes[1]);
                }
                else
                {
                    hypiping4 = new HYPiping<Pipe>(hypiping2.Piping);
                }
                // The order main, run, branch is what the builders read; CreateFlatTeeFitting
                // takes index 0 as main, 1 as out and 2 as side.
                List<HYPiping<Pipe>> teePipings = new List<HYPiping<Pipe>>();
                teePipings.Add(hypiping);
                teePipings.Add(hypiping4);
                teePipings.Add(hypiping3);
                // One sloped pipe among the three sends the whole set to CreateTeeFromPipes; only
                // a set with no sloped pipe uses the flat builder.
                if (BradaDor.BeSlopePipe(hypiping.Piping) || BradaDor.BeSlopePipe(hypiping3.Piping) || BradaDor.BeSlopePipe(hypiping4.Piping))
                {
                    Result = CreateTeeFromPipes(teePipings, fs, crossPoint, ref connMSG);
                    if (null == Result)
                    {
                        return null;
                    }
                }
                else
                {
                    Result = CreateFlatTeeFitting(teePipings, fs, crossPoint, ref connMSG);
                    // CreateFlatTeeFitting sets connMSG on each of its null returns. Returning
                    // here leaves the SubTransaction uncommitted, so the finally block undoes the
                    // split and the tee it placed.
                    if (null == Result)
                    {
                        return null;
                    }
                }
                subTransaction.Commit();
                return Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != subTransaction)
                {
                    TransactionStatus status = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Places and connects a tee for unsloped pipes, with hys ordered main, run, branch and
        /// every connector chosen relative to xyzPoint. It relies on a surrounding transaction: on
        /// a null return the placed tee stays in the document until the caller rolls back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilyInstance CreateFlatTeeFitting(List<HYPiping<Pipe>> hys, FamilySymbol fs, XYZ xyzPoint, ref string connMSG)
        {
            FamilyInstance Result = null;
            try
            {
                Document doc = hys[0].Piping.Document;
                HYPiping<Pipe> hypiping = hys[0];
                HYPiping<Pipe> hypiping2 = hys[1];
                HYPiping<Pipe> hypiping3 = hys[2];
                // Close connectors are the pipe ends at the crossing and distance connectors are
                // the far ends. If any close end is already connected, the method stops before
                // creating the tee.
                Connector closeConnector = hypiping.GetCloseConnector(xyzPoint, false);
                hypiping.GetDistanceConnector(xyzPoint);
                Connector closeConnector2 = hypiping2.GetCloseConnector(xyzPoint, false);
                Connector distanceConnector2 = hypiping2.GetDistanceConnector(xyzPoint);
                Connector closeConnector3 = hypiping3.GetCloseConnector(xyzPoint, false);
                Connector distanceConnector3 = hypiping3.GetDistanceConnector(xyzPoint);
                if (closeConnector.IsConnected || closeConnector2.IsConnected || closeConnector3.IsConnected)
                {
                    connMSG = "要连接的管线已有连接";
                    return null;
                }
                UnifiedModified.ActivateFamilySymbol(fs);
                Result = doc.Create.NewFamilyInstance(xyzPoint, fs, StructuralType.NonStructural);
                doc.Regenerate();
                // These are unit directions from the crossing end toward the far end of the run
                // and the branch. For a run along +X and a branch along +Y,
                // SetFittingAngleParameter receives (1,0,0) and (0,1,0).
                XYZ direction = distanceConnector2.Origin.Subtract(closeConnector2.Origin).Normalize();
                XYZ direction2 = distanceConnector3.Origin.Subtract(closeConnector3.Origin).Normalize();
                SetFittingAngleParameter(Result, direction, direction2);
                ConnectHelper connectHelper = new ConnectHelper();
                // The out and side connectors are picked relative to the main connector's BasisZ,
                // so the main connector must be found first.
                Connector teeMainConnector = connectHelper.GetTeeMainConnector(Result);
                Connector teeOutConnector = connectHelper.GetTeeOutConnector(Result, teeMainConnector.CoordinateSystem.BasisZ);
                Connector teeSideConnector = connectHelper.GetTeeSideConnector(Result, teeMainConnector.CoordinateSystem.BasisZ);
                // Each pipe is passed with its position in hys as the mode: main 0, run 1, branch
                // 2.
                SetFittingDiameter(Result, hypiping.Piping, 0);
                SetFittingDiameter(Result, hypiping2.Piping, 1);
                SetFittingDiameter(Result, hypiping3.Piping, 2);
                string empty = "";
                // Turning the tee to face the main pipe comes first, and the branch step then
                // works from that orientation. If either helper fails, its message goes to connMSG
                // and the tee is left unconnected.
                if (!AlignConnectorRotation(closeConnector, teeMainConnector, Result, xyzPoint, out empty))
                {
                    connMSG = empty;
                    return null;
                }
                if (!FlipUntilAligned(closeConnector, closeConnector3, teeSideConnector, Result, xyzPoint, out empty))
                {
                    connMSG = empty;
                    return null;
                }
                // Connections are made only after both alignments succeed, pairing main with main,
                // run with out, and branch with side.
                closeConnector.ConnectTo(teeMainConnector);
                closeConnector2.ConnectTo(teeOutConnector);
                closeConnector3.ConnectTo(teeSideConnector);
                // After connecting, MovePiping runs on the main, branch and run pipes in that
                // order. The regenerate that follows makes the connected geometry current before
                // the tee is returned.
                HYRotateFamilyInstance rotateFamilyInstance = new HYRotateFamilyInstance();
                rotateFamilyInstance.MovePiping(hypiping.Piping);
                rotateFamilyInstance.MovePiping(hypiping3.Piping);
                rotateFamilyInstance.MovePiping(hypiping2.Piping);
                doc.Regenerate();
            }
            catch (Exception ex)
            {
                Result = null;
                throw ex;
            }
            return Result;
        }
    }
}
