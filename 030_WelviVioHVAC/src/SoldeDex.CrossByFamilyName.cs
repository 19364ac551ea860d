/*
 * Builds pipe junctions in a Revit model: a four-way cross from two crossing pipe runs, a tee from
 * three pipe ends, and the small rotation, connector-lookup and size-setting helpers that support
 * them. NewCrossFitting checks the geometry of two runs, splits a run at the crossing point when a
 * single pipe passes through it, places the cross at that point, sizes its connectors from the
 * pipes, and rotates it until its connectors face the pipe ends. Ends of unequal size are joined
 * through a transition fitting, which is placed with the help of a short temporary stub pipe. All
 * document changes in NewCrossFitting happen inside one SubTransaction, so any early return leaves
 * the model unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接功能类
    /// </summary>
    public partial class SoldeDex
    {       
        #region 接头
        #region 水管生成四通
        /// <summary>
        /// 水管生成四通
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="xyzs"></param>
        /// <param name="crossName"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewCrossFitting(IList<Pipe> pipes, IList<XYZ> xyzs, string crossName, ref string connMSG)
        {
            FamilyInstance cross = null;
            // Declared outside the try so the finally block can roll back whenever the method
            // leaves without committing, including every early return below.
            SubTransaction st = null;
            try
            {
                // The four pipes form two runs: pipes[0] and pipes[1] are one run and pipes[2] and
                // pipes[3] the other. xyzs[i] is the point picked on pipes[i], so xyzs must hold
                // at least four items as well.
                if (pipes.Count != 4)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6568);
                    return null;
                }
                Document doc = pipes[0].Document;
                HYPiping<Pipe> p1 = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> p2 = new HYPiping<Pipe>(pipes[1], xyzs[1]);
                HYPiping<Pipe> p3 = new HYPiping<Pipe>(pipes[2], xyzs[2]);
                HYPiping<Pipe> p4 = new HYPiping<Pipe>(pipes[3], xyzs[3]);
                HYPiping<Pipe> sgl1 = null;
                HYPiping<Pipe> sgl2 = null;
                // Every validation return below happens after Start, so the finally block rolls
                // back the still-empty sub-transaction on each of them.
                st = new SubTransaction(doc);
                st.Start();
                // The same pipe cannot belong to both runs, so pipes[0] is compared with each pipe
                // of the second run.
                if (p1.Piping.UniqueId == p3.Piping.UniqueId)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6392);
                    return cross;
                }
                if (p1.Piping.UniqueId == p4.Piping.UniqueId)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6598);
                    return cross;
                }
                // Each ObmeMex is built from the origins of a pipe's two end connectors, so it
                // spans the whole pipe.
                ObmeMex line1 = new ObmeMex(p1.StartConnector.Origin, p1.EndConnector.Origin);
                ObmeMex line2 = new ObmeMex(p2.StartConnector.Origin, p2.EndConnector.Origin);
                ObmeMex line3 = new ObmeMex(p3.StartConnector.Origin, p3.EndConnector.Origin);
                ObmeMex line4 = new ObmeMex(p4.StartConnector.Origin, p4.EndConnector.Origin);
                // Both ends of pipes[1] must lie on the line of pipes[0] for the two to count as
                // one straight run. When pipes[0] and pipes[1] are the same pipe, this holds
                // trivially.
                if (!line1.IsPointOnCurveLine(p2.StartConnector.Origin) || !line1.IsPointOnCurveLine(p2.EndConnector.Origin))
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6642);
                    return cross;
                }
                if (!line3.IsPointOnCurveLine(p4.StartConnector.Origin) || !line3.IsPointOnCurveLine(p4.EndConnector.Origin))
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6692);
                    return cross;
                }
                // line1 must pass IsVertical against both pipes of the second run; line2 is not
                // checked here because pipes[1] was already found to lie on line1.
                if (!line1.IsVertical(line3.Line))
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6742);
                    return cross;
                }
                if (!line1.IsVertical(line4.Line))
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6784);
                    return cross;
                }
                // Every pipe of the first run must meet every pipe of the second. Checks against
                // pipes[2] use the larger tolerance and checks against pipes[3] the smaller one.
                if (p1.IntersectionPoint(p3.Piping, 0.016404199475065617) == null ||
                    p1.IntersectionPoint(p4.Piping, 0.00984251968503937) == null ||
                    p2.IntersectionPoint(p3.Piping, 0.016404199475065617) == null ||
                    p2.IntersectionPoint(p4.Piping, 0.00984251968503937) == null)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6826);
                    return cross;
                }
                // With no family name, no cross is placed: NewSomeConnect receives the distinct
                // pipes, the sub-transaction is committed and null is returned. For example, when
                // pipes[0] and pipes[1] are the same pipe, it is added only once, so three pipes
                // are passed on.
                if (string.IsNullOrEmpty(crossName))
                {
                    IList<Pipe> somePipes = new List<Pipe>();
                    somePipes.Add(pipes[0]);
                    // Two entries of one run are compared by Id so that a pipe picked twice is
                    // added only once.
                    if (pipes[0].Id != pipes[1].Id)
                    {
                        somePipes.Add(pipes[1]);
                    }
                    somePipes.Add(pipes[2]);
                    if (pipes[2].Id != pipes[3].Id)
                    {
                        somePipes.Add(pipes[3]);
                    }
                    NewSomeConnect(somePipes);
                    st.Commit();
                    return null;
                }
                // The crossing point is taken from pipes[0] against pipes[2] with the larger
                // tolerance. It becomes both the insertion point of the cross and the point used
                // to choose connectors.
                XYZ centerXYZ = p1.IntersectionPoint(p3.Piping, 0.016404199475065617);
                if (centerXYZ == null)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6826);
                    return cross;
                }
                HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();
                // Case 1: one pipe passes through the crossing point, so it is split there. Case
                // 2: two separate collinear pipes, and the second is used as is. In any other case
                // sgl1 stays null and the method fails below.
                if (p1.Piping.UniqueId == p2.Piping.UniqueId)
                {
                    if (!p1.IsPointOnPipingCurve(centerXYZ))
                    {
                        connMSG = MessageCatalog.StringTable.m9JtkDngqg(6826);
                        return cross;
                    }
                    IList<Pipe> two1Pipes = new List<Pipe>();
                    // Separate returns two pieces. Only indices 0 and 1 are used, and the pieces
                    // are re-ordered below, so their order here does not matter.
                    two1Pipes = p1.Separate(centerXYZ);
                    sgl1 = new HYPiping<Pipe>(two1Pipes[1], xyzs[1]);
                    hyRotateFamilyInstance.MovePiping(p1.Piping);
                    hyRotateFamilyInstance.MovePiping(sgl1.Piping);
                    // The piece nearest the first picked point becomes p1 and the other becomes
                    // sgl1, so p1 keeps the side the user picked.
                    IList<Pipe> pipe1s = OrderPipesByDistance(two1Pipes, xyzs[0]);
                    p1 = new HYPiping<Pipe>(pipe1s[0]);
                    sgl1 = new HYPiping<Pipe>(pipe1s[1]);
                }
                else if (p1.IsPipingOnLine(p2.Piping))
                {
                    sgl1 = new HYPiping<Pipe>(p2.Piping, xyzs[1]);
                }

                if (p3.Piping.UniqueId == p4.Piping.UniqueId)
                {
                    if (!p3.IsPointOnPipingCurve(centerXYZ))
                    {
                        connMSG = MessageCatalog.StringTable.m9JtkDngqg(6826);
                        return cross;
                    }
                    IList<Pipe> two1Pipes = new List<Pipe>();
                    two1Pipes = p3.Separate(centerXYZ);
                    sgl2 = new HYPiping<Pipe>(two1Pipes[1], xyzs[3]);
                    hyRotateFamilyInstance.MovePiping(p3.Piping);
                    hyRotateFamilyInstance.MovePiping(sgl2.Piping);
                    // As for the first run: the piece nearest xyzs[2] becomes p3 and the far piece
                    // becomes sgl2.
                    IList<Pipe> pipe1s = OrderPipesByDistance(two1Pipes, xyzs[2]);
                    p3 = new HYPiping<Pipe>(pipe1s[0]);
                    sgl2 = new HYPiping<Pipe>(pipe1s[1]);
                }
                else if (p3.IsPipingOnLine(p4.Piping))
                {
                    sgl2 = new HYPiping<Pipe>(p4.Piping, xyzs[3]);
                }

                // sgl1 or sgl2 stays null when a run is neither a single pipe through the crossing
                // point nor two collinear pipes.
                if (sgl1 == null || sgl2 == null)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6876);
                    return cross;
                }

                // For each of the four pipes, the connector chosen is the one facing the crossing
                // point. These are the four ends the cross will join.
                Connector c1 = p1.GetAppropriateConnector(centerXYZ);
                Connector c2 = sgl1.GetAppropriateConnector(centerXYZ);
                Connector c3 = p3.GetAppropriateConnector(centerXYZ);
                Connector c4 = sgl2.GetAppropriateConnector(centerXYZ);


                double p1Dn = p1.GetDiameter();
                double sgl1Dn = sgl1.GetDiameter();
                double p3Dn = p3.GetDiameter();
                double sgl2Dn = sgl2.GetDiameter();
                // The wider pipe of each run sets the size for that run; on equal diameters the
                // strict comparison picks the second pipe. Example: p1 at 0.2 and sgl1 at 0.2
                // gives sgl1.
                Pipe p1Ref = p1Dn > sgl1Dn ? p1.Piping : sgl1.Piping;
                Pipe p3Ref = p3Dn > sgl2Dn ? p3.Piping : sgl2.Piping;

                if (c1 == null || c2 == null || c3 == null || c4 == null)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6894);
                    return cross;
                }

                // A connector that is already joined cannot take the cross, so the whole operation
                // stops and rolls back.
                if (c1.IsConnected || c2.IsConnected || c3.IsConnected || c4.IsConnected)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6312);
                    return cross;
                }

                ConnectPipeManage conMag = new ConnectPipeManage();
                // On failure GetFamilySymbolByName is expected to fill connMSG itself, so the
                // method returns without setting a message.
                FamilySymbol fs = conMag.GetFamilySymbolByName(crossName, doc, ref connMSG);
                if (fs == null)
                {
                    return null;
                }
                // The symbol is activated before NewFamilyInstance uses it.
                UnifiedModified.ActivateFamilySymbol(fs);
                // The cross is placed unrotated at the crossing point. The steps below size it,
                // then rotate it to match the pipes.
                cross = doc.Create.NewFamilyInstance(centerXYZ, fs, StructuralType.NonStructural);
                doc.Regenerate();

                ConnectHelper rvHelper = new ConnectHelper();
                // The main connector is found first. The outlets are then chosen by direction:
                // rcT1 by the main connector's own direction, and rcT2 and rcT3 by the negative
                // and positive global Y axes, as the family is placed before any rotation.
                Connector conMain = rvHelper.GetTeeMainConnector(cross);
                Connector rcT1 = rvHelper.GetTeeOutConnector(cross, conMain.CoordinateSystem.BasisZ);
                Connector rcT2 = rvHelper.GetTeeOutConnector(cross, -1 * new XYZ(0, 1, 0));
                Connector rcT3 = rvHelper.GetTeeOutConnector(cross, new XYZ(0, 1, 0));

                //设置四通各接口尺寸
                TrySetFittingDiameter(cross, p1Ref, 0);
                // Together with the call above, indices 0 and 1 take the first run's reference
                // pipe and indices 3 and 4 the second run's. The return codes are ignored, so a
                // family without these parameters is still placed at its default sizes.
                TrySetFittingDiameter(cross, p1Ref, 1);
                TrySetFittingDiameter(cross, p3Ref, 3);
                TrySetFittingDiameter(cross, p3Ref, 4);

                // Rotation about the pipe axis: after this move, the first rotation turns the main
                // connector to face c1, and the loop below spins the cross about that axis until
                // an outlet faces c3.
                hyRotateFamilyInstance.MoveFamilyInstance(cross, conMain.CoordinateSystem.BasisZ);
                //旋转对齐第一个主接口
                XYZ ptAlign = null;
                Line ptAlignBound = null;
                double ptAngleBetween = 0;
                // The cross is rotated so that its main connector faces c1. When the two already
                // face each other, this step is skipped.
                if (!AreConnectorsAligned(c1, conMain))
                {
                    double up123 = c1.CoordinateSystem.BasisZ.AngleTo(conMain.CoordinateSystem.BasisZ);
                    // For parallel or antiparallel directions the cross product is near zero, so the Z
                    // axis is used as the rotation axis instead.
                    if (up123 < 0.0001 || Math.PI - up123 < 0.0001)
                    {
                        ptAlign = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        ptAlign = c1.CoordinateSystem.BasisZ.CrossProduct(-1 * conMain.CoordinateSystem.BasisZ).Normalize();
                    }
                    ptAlignBound = ObmeMexEx.HYGetBound(centerXYZ, centerXYZ + ptAlign * 3);
                    // The signed angle is measured about ptAlign. If the first turn goes the wrong
                    // way, the second turn of 2π − 2·angle gives a net turn of −angle. Example:
                    // angle 0.5 rad, second turn 2π − 1.0, net 2π − 0.5, which is −0.5.
                    ptAngleBetween = BradaDor.GetTwoVectorAngle(c1.CoordinateSystem.BasisZ, -1 * conMain.CoordinateSystem.BasisZ, ptAlign);

                    if (ptAngleBetween > 0.0001)
                    {
                        ElementTransformUtils.RotateElement(doc, cross.Id, ptAlignBound, ptAngleBetween);
                        doc.Regenerate();
                        if (!(c1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conMain.CoordinateSystem.BasisZ)))
                        {
                            ElementTransformUtils.RotateElement(doc, cross.Id, ptAlignBound, 2 * Math.PI - 2 * ptAngleBetween);
                            doc.Regenerate();
                        }
                    }
                }
                // The second alignment spins the cross about c1's own direction, so the main
                // connector stays facing c1 while the outlets move.
                ptAlign = c1.CoordinateSystem.BasisZ;
                ptAlignBound = ObmeMexEx.HYGetBound(centerXYZ, centerXYZ + ptAlign * 3);
                int count = 0;
                // Each pass rotates by the XY-plane angle between c3 and the reversed rcT2, in
                // degrees, until the two face each other within 0.03. The counter allows at most
                // 11 rotations.
                while (!AreConnectorsAlignedWithin(c3, rcT2, 0.03))
                {
                    ptAngleBetween = BradaDor.GetTwoXYVectorAngle(c3.CoordinateSystem.BasisZ, -1 * rcT2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                    if (ptAlign.IsAlmostEqualTo(new XYZ(0, 0, 0)))
                    {
                        ptAngleBetween = 180;
                    }
                    hyRotateFamilyInstance.RotateElem(cross, centerXYZ, ptAlign, ptAngleBetween);
                    doc.Regenerate();
                    count++;
                    if (count > 10)
                    {
                        break;
                    }
                }
                // The four pipes that meet the cross are passed to SetPipeReduceFitting before any
                // connection is made.
                IList<Pipe> p1s = new List<Pipe>();
                p1s.Add(p1.Piping);
                p1s.Add(p3.Piping);
                p1s.Add(sgl1.Piping);
                p1s.Add(sgl2.Piping);
                conMag.SetPipeReduceFitting(p1s);

                //连接 
                c1.ConnectTo(conMain);                
                Connector ref1 = null;
                FamilyInstance fittingRef1 = null;
                Connector cRef,cc;
                // The radii are compared exactly. Only identical radii connect directly; any
                // difference goes through a transition fitting.
                if (c2.Radius == rcT1.Radius)
                {
                    c2.ConnectTo(rcT1);
                }
                else
                {
                    Pipe psRef = null;
                    // Insert transition fitting between unequal connectors
                    ref1 = CreateStubPipe(p1.Piping, rcT1, ref psRef);
                    // The transition is created between the stub's free end and c2. The stub is
                    // then deleted, which leaves both the cross outlet and the fitting's far end
                    // unconnected.
                    fittingRef1 = doc.Create.NewTransitionFitting(ref1, c2);
                    doc.DeleteElement(psRef);
                    doc.Regenerate();
                    //新的连接
                    cRef = FindOppositeConnector(cross, c2);
                    // Those two free connectors are found again by direction: on the cross, the
                    // one facing opposite c2; on the fitting, the one facing opposite rcT1. They
                    // are joined only when both are found.
                    cc = FindOppositeConnector(fittingRef1, rcT1);
                    if (cRef != null && cc != null)
                    {
                        cRef.ConnectTo(cc);
                    }
                }
                c3.ConnectTo(rcT2);
                Connector ref2 = null;
                FamilyInstance fittingRef2 = null;
                // The second branch mirrors the first: the stub is made from p3 at rcT3, and the
                // transition joins c4.
                if (c4.Radius == rcT3.Radius)
                {
                    c4.ConnectTo(rcT3);
                }
                else
                {
                    Pipe psRef = null;
                    // Insert transition fitting between unequal connectors
                    ref2 = CreateStubPipe(p3.Piping, rcT3, ref psRef);
                    fittingRef2 = doc.Create.NewTransitionFitting(ref2, c4);
                    doc.DeleteElement(psRef);
                    doc.Regenerate();
                    cRef = FindOppositeConnector(cross, c4);
                    cc = FindOppositeConnector(fittingRef2, rcT3);
                    if (cRef != null && cc != null)
                    {
                        cRef.ConnectTo(cc);
                    }
                }

                // All four pipes are passed to MovePiping once more after the connections, just
                // before the commit.
                hyRotateFamilyInstance.MovePiping(p1.Piping);
                hyRotateFamilyInstance.MovePiping(sgl1.Piping);
                hyRotateFamilyInstance.MovePiping(p3.Piping);
                hyRotateFamilyInstance.MovePiping(sgl2.Piping);
                // Only this commit, or the one in the empty-name path, keeps the changes; every
                // other exit is rolled back in the finally block.
                st.Commit();
                return cross;
            }
            catch (Exception ex)
            {
                cross = null;
                throw ex;
            }
            finally
            {
                // Any status other than Committed, whether from an early return or an exception,
                // discards everything done since Start.
                if (st != null && TransactionStatus.Committed != st.GetStatus())
                {
                    st.RollBack();
                }
            }
        }

        /// <summary>
        /// 由三根管道生成三通
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="fs"></param>
        /// <param name="xyz"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilyInstance CreateTeeFromPipes(List<HYPiping<Pipe>> pipes, FamilySymbol fs, XYZ xyz, ref string connMSG)
        {
            // Starts no transaction, so the caller must already have one open for NewTeeFitting to
            // succeed. Exceptions propagate after tee is cleared.
            FamilyInstance tee = null;
            try
            {
                Document doc = pipes[0].Piping.Document;
                HYPiping<Pipe> p1 = pipes[0];
                HYPiping<Pipe> p2 = pipes[1];
                HYPiping<Pipe> p3 = pipes[2];
                //计算各个管道的端口
                Connector c1 = p1.GetCloseConnector(xyz, false);
                // For each pipe, the connector nearest xyz is taken; these three ends form the
                // tee.
                Connector c2 = p2.GetCloseConnector(xyz, false);
                Connector c3 = p3.GetCloseConnector(xyz, false);
                // If any chosen end is already joined, the method stops with a message before
                // changing anything.
                if (c1.IsConnected || c2.IsConnected || c3.IsConnected)
                {
                    connMSG = MessageCatalog.StringTable.m9JtkDngqg(6312);
                    return null;
                }
                //根据管道的大小设置对应的PartType
                p1.ChangeFirstTee(fs);
                // ChangeFirstTee is called on each of the three pipes with the chosen symbol
                // before the tee is created.
                p2.ChangeFirstTee(fs);
                p3.ChangeFirstTee(fs);
                // The connector order decides the layout of the tee, so pipes[0] and pipes[1] are
                // passed first and pipes[2] last.
                tee = doc.Create.NewTeeFitting(c1, c2, c3);
                doc.Regenerate();
            }
            catch (Exception ex)
            {
                tee = null;
                throw ex;
            }
            return tee;
        }

        /// <summary>
        /// 绕Z轴旋转族实例，使两个连接件方向相对
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <param name="rotateFamily"></param>
        /// <param name="attach"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AlignConnectorRotation(Connector c1, Connector c2,FamilyInstance rotateFamily,XYZ attach, out string connMSG)
        {
            // The out parameter is cleared first so that every successful path returns an empty
            // message.
            connMSG = "";
            if (c1 == null || c2 == null)
            {
                connMSG = MessageCatalog.StringTable.m9JtkDngqg(7096);
                return false;
            }
            if (AreConnectorsAligned(c1, c2))
            {
                return true;
            }

            XYZ normal = new XYZ(0, 0, 1);
            // The signed angle between c1's direction and c2's reversed direction, measured about
            // global Z, is converted to degrees and taken from 360. Example: an angle of π/2 gives
            // 90°, so the rotation is 270°.
            double angle = 360 - (BradaDor.GetTwoVectorAngle(c1.CoordinateSystem.BasisZ, -c2.CoordinateSystem.BasisZ, normal)) * 180 / Math.PI;
            HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();
            // The rotation is about a vertical axis through attach, so it corrects only the
            // horizontal part of a mismatch. The method returns true after one rotation without
            // checking again.
            hyRotateFamilyInstance.RotateElem(rotateFamily, attach, normal, angle);
            rotateFamily.Document.Regenerate();
            return true;
        }

        /// <summary>
        /// 以c1的坐标Z为轴每次旋转180度，直到c2与c3对齐
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <param name="c3"></param>
        /// <param name="rotateFamily"></param>
        /// <param name="attach"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FlipUntilAligned(Connector c1, Connector c2,Connector c3, FamilyInstance rotateFamily, XYZ attach,out string connMSG)
        {
            // Only c2 and c3 are checked for null; c1 supplies the rotation axis and centre.
            connMSG = "";
            if (c2 == null || c3 == null)
            {
                connMSG = MessageCatalog.StringTable.m9JtkDngqg(7096);
                return false;
            }

            // The axis is c1's direction through c1's origin, so a half turn leaves c1 in place
            // and swaps the outlets around it.
            XYZ normal = c1.CoordinateSystem.BasisZ.Normalize();
            HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();
            int count = 0;
            while (!AreConnectorsAligned(c2, c3))
            {
                // Two half turns bring the instance back to its start, so only two orientations
                // are ever tried. The counter stops the loop after 22 rotations, and true is
                // returned either way.
                hyRotateFamilyInstance.RotateElem(rotateFamily, c1.Origin, normal, 180);
                rotateFamily.Document.Regenerate();
                if (count > 20)
                {
                    break;
                }
                count++;
            }
            return true;
        }

        /// <summary>
        /// 找出族实例上与被连接件方向相反的接口并连接
        /// </summary>
        /// <param name="rotateFamily"></param>
        /// <param name="connector2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ConnectToMatchingConnector(FamilyInstance rotateFamily, Connector connector2)
        {
            // BelbeTec.Show receives the target connector's origin as text before the search
            // begins.
            BelbeTec.Show(connector2.Origin.ToString());
            //找出与被连接件方向相反的接口
            ConnectorSetIterator iteratore = null;
            Connector cRef = null;
            if (rotateFamily != null)
            {
                iteratore = rotateFamily.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (iteratore.MoveNext())
                {
                    Connector c = iteratore.Current as Connector;
                    // Each connector whose direction is the exact reverse of connector2's is a
                    // match. When several match, the last one in iteration order is used.
                    if (c != null  && c.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connector2.CoordinateSystem.BasisZ))
                    {
                        cRef = c;
                    }
                }
            }
            cRef.ConnectTo(connector2);
            return true;
        }
        #endregion

        #endregion

        #region 内部函数
        /// <summary>
        /// 按坐标距离排序(距离最近的放在第一位)
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="orgin"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Pipe> OrderPipesByDistance(IList<Pipe> ps, XYZ orgin)
        {
            // Only the first two pipes are used. Each pipe is scored by the distance from orgin to
            // its projection onto that pipe; the nearer pipe comes first, and on a tie the input
            // order is kept.
            IList<Pipe> state = new List<Pipe>();
            var p1 = new HYPiping<Pipe>(ps[0]);
            var p2 = new HYPiping<Pipe>(ps[1]);
            var distanceP1 = p1.GetProject(orgin).DistanceTo(orgin);
            var distanceP2 = p2.GetProject(orgin).DistanceTo(orgin);
            if (distanceP1 > distanceP2)
            {
                state.Add(ps[1]);
                state.Add(ps[0]);
            }
            else
            { 
                state.Add(ps[0]);
                state.Add(ps[1]);
            }
            return state;
        }

        /// <summary>
        /// 创建一段坐标与输入连接件重合的管段,返回创建连接件
        /// </summary>
        /// <param name="pipeOne"></param>
        /// <param name="c"></param>
        /// <param name="pipeRef">创建的管段</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector CreateStubPipe(Pipe pipeOne, Connector c, ref Pipe pipeRef)
        {
            // The stub runs from c's origin along c's outward direction, for the same length as
            // the larger tolerance used in NewCrossFitting.
            Connector refCon = null;
            XYZ xyz = c.Origin;
            //计算管段的方向和长度
            XYZ direction = c.CoordinateSystem.BasisZ;
            //创建管段
            Pipe pp = BradaDor.NewPipe(pipeOne, xyz, xyz + 0.016404199475065617 * direction);
            // Regenerate is called so the new pipe's connectors have positions and directions
            // before they are read.
            pipeOne.Document.Regenerate();
            HYPiping<Pipe> one = new HYPiping<Pipe>(pp);
            HYRotateFamilyInstance rotateFamilyOne = new HYRotateFamilyInstance();
            
            Connector conOne = null;
            // The stub end whose direction matches c's direction is kept free and returned. The
            // other end is connected to c. The caller uses the returned end as the anchor for a
            // transition fitting and then deletes the stub.
            if (c.CoordinateSystem.BasisZ.IsAlmostEqualTo(one.StartConnector.Connector.CoordinateSystem.BasisZ, 0.0001) )
            {
                conOne = one.EndConnector.Connector;
                refCon = one.StartConnector.Connector;
            }
            else
            {
                refCon = one.EndConnector.Connector;
                conOne = one.StartConnector.Connector;
            }
            conOne.ConnectTo(c);
            //返回连接件和管段
            pipeRef = pp;
            return refCon;
        }

        /// <summary>
        /// 获取方向相反且未连接的连接件
        /// </summary>
        /// <param name="pipingOne"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector FindOppositeConnector(FamilyInstance pipingOne, Connector c)
        {
            // Returns null when the instance is null or no connector matches.
            ConnectorSetIterator iterator = null;
            Connector refCon = null;
            if (pipingOne != null)
            {
                iterator = pipingOne.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (iterator.MoveNext())
                {
                    Connector c1 = iterator.Current as Connector;
                    // A candidate must be unconnected and face opposite c within 0.0005. When
                    // several qualify, the last one found wins.
                    if (c1 != null  && !c1.IsConnected && c1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1*c.CoordinateSystem.BasisZ, 0.0005))
                    {
                        refCon = c1;
                    }
                }
            }
            return refCon;
        }
        #endregion

        #region 设置三通尺寸
        /// <summary>
        /// 设置三通尺寸
        /// </summary>
        /// <param name="teeF"></param>
        /// <param name="p"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetFittingDiameter(FamilyInstance teeF,Pipe p,int index)
        {
            // The throwing variant: it fails on null input, a missing parameter or a read-only
            // parameter. Indices 0 to 2 choose the parameter name.
            if (teeF == null || p == null)
            {
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(6914));
            }
            // The pipe diameter is copied unchanged, in Revit's internal units, to the chosen
            // fitting parameter.
            double size = p.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            string pName = "";
            switch (index)
            {
                case 0:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(3964);
                    break;
                case 1:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(4124);
                    break;
                case 2:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(6946);
                    break;
            }
            Parameter para = teeF.GetParameter(pName);
            if (para == null)
            {
                // The message embeds the parameter name between two catalog strings.
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(6958) + pName + MessageCatalog.StringTable.m9JtkDngqg(6978));
            }
            if (para.IsReadOnly)
            {
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(6990) + pName + MessageCatalog.StringTable.m9JtkDngqg(7004));
            }
            para.Set(size);
            return true;
        }

        /// <summary>
        /// 设置三通尺寸2
        /// </summary>
        /// <param name="teeF"></param>
        /// <param name="p"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int TrySetFittingDiameter(FamilyInstance teeF, Pipe p, int index)
        {
            // The non-throwing variant returns a status code: −1 for null input, −2 when the
            // parameter is missing, −3 when it is read-only, 1 when Set succeeds and 0 when Set
            // returns false.
            if (teeF == null || p == null)
            {
                return -1;
            }
            // The cross uses indices 0, 1, 3 and 4. Indices 0 to 2 choose the same parameter names
            // as SetFittingDiameter.
            double size = p.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            string pName = "";
            switch (index)
            {
                case 0:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(3964);
                    break;
                case 1:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(4124);
                    break;
                case 2:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(6946);
                    break;
                case 3:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(6112);
                    break;
                case 4:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(6140);
                    break;
            }
            Parameter para = teeF.GetParameter(pName);
            if (para == null)
            {
                return -2;
            }
            if (para.IsReadOnly)
            {
                return -3;
            }
            // The return value of Parameter.Set is reported, so a value the family rejects gives 0
            // instead of an exception.
            if (para.Set(size))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 设置弯头尺寸
        /// </summary>
        /// <param name="teeF"></param>
        /// <param name="p"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetFittingRadius(FamilyInstance teeF, Pipe p, int index)
        {
            // Works like SetFittingDiameter, but it sets radius parameters: index 0 or 1 chooses
            // the name, and errors are thrown.
            if (teeF == null || p == null)
            {
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(6914));
            }
            // The radius is half the pipe diameter. Example: a diameter of 0.5 sets 0.25.
            double size = (p.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble())/2;
            string pName = "";
            switch (index)
            {
                case 0:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(7038);
                    break;
                case 1:
                    pName = MessageCatalog.StringTable.m9JtkDngqg(7050);
                    break;
            }
            Parameter para = teeF.GetParameter(pName);
            if (para == null)
            {
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(7062) + pName + MessageCatalog.StringTable.m9JtkDngqg(6978));
            }
            if (para.IsReadOnly)
            {
                throw new Exception(MessageCatalog.StringTable.m9JtkDngqg(7082) + pName + MessageCatalog.StringTable.m9JtkDngqg(7004));
            }
            para.Set(size);
            return true;
        }
        #endregion
    }
}
