/*
 * Builds four-way cross fittings between Revit pipes, with helpers that write angle parameters on
 * fittings, pick a collinear pair out of three pipes and test whether two connectors mate. Each
 * NewCrossFitting overload wraps four pipes in HYPiping objects and finds where the first and
 * third meet. It makes sure each run has a second pipe on the far side of that point, splitting a
 * pipe that runs straight through, then passes the free connectors at the point to the document's
 * cross creation. The work runs inside a SubTransaction that is rolled back unless committed, so
 * callers need an open Revit transaction; the first overload opens one only when beReginerate is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
namespace WelviVio.HVAC
{
    /// <summary>
    /// 管路连接器
    /// </summary>
    public partial class SoldeDex
    {
        /// <summary>
        /// Writes the angle between the two directions into the fitting's "与水平面夹角" parameter, in
        /// the radians XYZ.AngleTo returns. Almost equal directions write 0, so near-parallel
        /// vectors leave no tiny residual angle. It throws if the parameter is missing or
        /// read-only, and any normal return is true. Example: the X axis and the Y axis give π/2,
        /// about 1.5708.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetFittingAngleParameter(FamilyInstance fitting, XYZ startDirection, XYZ endDirection)
        {
            Parameter parameter = fitting.GetParameter("与水平面夹角");
            if (parameter == null)
            {
                throw new Exception("实例参数-管道坡度不存在");
            }
            if (parameter.IsReadOnly)
            {
                throw new Exception("实例参数-管道坡度只读");
            }
            double value = 0.0;
            if (!startDirection.IsAlmostEqualTo(endDirection))
            {
                value = startDirection.AngleTo(endDirection);
            }
            parameter.Set(value);
            return true;
        }

        /// <summary>
        /// Status-code form of the same write: -1 when "与水平面夹角" is missing, -2 when it is
        /// read-only, 1 when Parameter.Set reports success and 0 otherwise. A value of exactly 0.0
        /// is never written and yields 0, so SetParameterValue(f, 0.0) leaves the parameter as it
        /// was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int SetParameterValue(FamilyInstance fitting, double value)
        {
            bool isSet = false;
            Parameter parameter = fitting.GetParameter("与水平面夹角");
            if (parameter == null)
            {
                return -1;
            }
            if (parameter.IsReadOnly)
            {
                return -2;
            }
            if (value != 0.0)
            {
                isSet = parameter.Set(value);
            }
            if (isSet)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Expects exactly three pipes and returns them with a pair that lies on one line, or is
        /// parallel in the XY plane, first and the remaining pipe last. Pairs are tested in the
        /// order (0,1), (0,2), (1,2) and the first match wins. Example: if pipes 1 and 2 are
        /// collinear but pipe 0 matches neither, the result is [1, 2, 0]. On failure it returns
        /// null and puts the reason in message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Pipe> OrderCollinearPipes(IList<Pipe> pipes, out string message)
        {
            IList<Pipe> orderedPipes = new List<Pipe>();
            message = "";
            // Any count other than three, including more, is rejected before any pipe is wrapped.
            if (pipes.Count != 3)
            {
                message = "风管数量需等于3";
                return null;
            }
            HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(pipes[0]);
            HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipes[1]);
            HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(pipes[2]);
            if (hYPiping.IsPipingOnLine(hYPiping2.Piping) || hYPiping.IsXYParallel(hYPiping2.Piping))
            {
                orderedPipes.Add(hYPiping.Piping);
                orderedPipes.Add(hYPiping2.Piping);
                orderedPipes.Add(hYPiping3.Piping);
            }
            else if (hYPiping.IsPipingOnLine(hYPiping3.Piping) || hYPiping.IsXYParallel(hYPiping3.Piping))
            {
                orderedPipes.Add(hYPiping.Piping);
                orderedPipes.Add(hYPiping3.Piping);
                orderedPipes.Add(hYPiping2.Piping);
            }
            else if (hYPiping2.IsPipingOnLine(hYPiping3.Piping) || hYPiping2.IsXYParallel(hYPiping3.Piping))
            {
                orderedPipes.Add(hYPiping2.Piping);
                orderedPipes.Add(hYPiping3.Piping);
                orderedPipes.Add(hYPiping.Piping);
            }
            else
            {
                // No pair qualified, so there is no run to treat as the main line.
                message = "主管不存在";
                return null;
            }
            return orderedPipes;
        }

        /// <summary>
        /// Mating connectors point in opposite ways, so the first connector's BasisZ is compared
        /// with the negated BasisZ of the second. The IsAlmostEqualTo check must pass and the angle
        /// must be at most 0.005 radians. The radii may then differ by at most 0.001 internal
        /// units: opposite axes with radii 0.25 and 0.2505 pass, while 0.25 and 0.252 fail. A null
        /// connector gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreConnectorsAligned(Connector first, Connector second)
        {
            bool result = true;
            if (first == null || second == null)
            {
                return false;
            }
            double angle = first.CoordinateSystem.BasisZ.AngleTo(-second.CoordinateSystem.BasisZ);
            if (!first.CoordinateSystem.BasisZ.IsAlmostEqualTo(-second.CoordinateSystem.BasisZ) || angle > 0.005)
            {
                result = false;
            }
            else if (Math.Abs(first.Radius - second.Radius) > 0.001)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Same opposite-direction test as AreConnectorsAligned, but with a caller-chosen angle
        /// limit and no radius comparison. IsAlmostEqualTo must still pass as well, so a tolerance
        /// looser than that check does not widen the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreConnectorsAlignedWithin(Connector first, Connector second, double tolerance)
        {
            bool result = true;
            if (first == null || second == null)
            {
                return false;
            }
            double angle = first.CoordinateSystem.BasisZ.AngleTo(-second.CoordinateSystem.BasisZ);
            if (!first.CoordinateSystem.BasisZ.IsAlmostEqualTo(-second.CoordinateSystem.BasisZ) || angle > tolerance)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Copies the branch pipe's slope and the branch angle onto a fitting, choosing parameter
        /// names by side. Side 1 uses "与水平面夹角" and "三通角度(右)", side 2 uses "与XY水平面夹角(二通)" and
        /// "三通角度(左)", and any other side value writes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyFittingAngles(FamilyInstance fitting, HYPiping<Pipe> mainPiping, HYPiping<Pipe> branchPiping, int side)
        {
            // The angle measures how far the two connectors returned for the branch are from
            // facing exactly opposite. With fewer than two connectors it stays 0, and no angle
            // parameter is touched.
            IList<Connector> appropriateConnector = mainPiping.GetAppropriateConnector(branchPiping.Piping);
            double angle = 0.0;
            if (appropriateConnector != null && appropriateConnector.Count > 1)
            {
                if (appropriateConnector[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-appropriateConnector[1].CoordinateSystem.BasisZ))
                {
                    angle = 0.0;
                }
                else
                {
                    angle = appropriateConnector[0].CoordinateSystem.BasisZ.AngleTo(-appropriateConnector[1].CoordinateSystem.BasisZ);
                }
            }
            // The slope is copied only when the branch exposes RBS_PIPE_SLOPE; a missing or
            // read-only target parameter is skipped without error.
            Parameter parameter = branchPiping.Piping.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE);
            if (1 == side)
            {
                if (parameter != null)
                {
                    Parameter parameter2 = fitting.GetParameter("与水平面夹角");
                    if (parameter2 != null && !parameter2.IsReadOnly)
                    {
                        parameter2.Set(parameter.AsDouble());
                    }
                }
                // Angles up to 0.0001 radians count as straight and are not written.
                if (angle > 0.0001)
                {
                    Parameter parameter3 = fitting.GetParameter("三通角度(右)");
                    if (parameter3 != null && !parameter3.IsReadOnly)
                    {
                        parameter3.Set(angle);
                    }
                    else if (Math.Abs(angle - 90.0.ToRad()) > 0.0001)
                    {
                        // Reached when the angle parameter is missing or read-only. An angle
                        // within 0.0001 of 90.0.ToRad() is accepted without any parameter, while
                        // any other angle aborts with this exception.
                        throw new Exception("非常规夹角，需参数支持");
                    }
                }
            }
            else
            if (2 == side)
            {
                if (parameter != null)
                {
                    Parameter parameter4 = fitting.GetParameter("与XY水平面夹角(二通)");
                    if (parameter4 != null && !parameter4.IsReadOnly)
                    {
                        parameter4.Set(parameter.AsDouble());
                    }
                }
                if (angle > 0.0001)
                {
                    Parameter parameter5 = fitting.GetParameter("三通角度(左)");
                    // When the left angle parameter is absent, the angle goes to "与水平面夹角", the
                    // same name side 1 uses for the slope.
                    if (parameter5 == null || parameter5.AsDouble().ToString() == null)
                    {
                        parameter5 = fitting.GetParameter("与水平面夹角");
                    }
                    if (parameter5 != null && !parameter5.IsReadOnly)
                    {
                        parameter5.Set(angle);
                    }
                    else if (Math.Abs(angle - 90.0.ToRad()) > 0.0001)
                    {
                        // Same rule as side 1: without a writable parameter, only an angle
                        // matching 90.0.ToRad() passes.
                        throw new Exception("非常规夹角，需参数支持");
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the pipes with SortPipesForTee so that entries 0 and 1 form one run and entries 2
        /// and 3 the other, then builds a cross where the runs meet. It returns true only when a
        /// fitting was created, and every exception is caught and turned into false. When
        /// beReginerate is false no SubTransaction is opened, so the changes, including any split,
        /// stay in the caller's transaction and are not rolled back here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewCrossFitting(ref IList<Pipe> pipes, bool beReginerate=true)
        {
            bool result = false;
            SubTransaction subTransaction = null;
            try
            {
                // Only fewer than four entries are rejected; extra entries are handed to
                // SortPipesForTee.
                if (pipes.Count < 4)
                {
                    throw new ArgumentNullException("pipes","pipes 长度必须等于4");
                }
                Document document = pipes[0].Document;
                IList<Pipe> sortedPipes = SortPipesForTee(pipes);
                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(sortedPipes[0]);
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(sortedPipes[1]);
                HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(sortedPipes[2]);
                HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(sortedPipes[3]);
                HYPiping<Pipe> hYPiping5 = null;
                HYPiping<Pipe> hYPiping6 = null;
                if (beReginerate)
                {
                    subTransaction = new SubTransaction(document);
                    subTransaction.Start();
                }
                // The crossing is sought between pipe 0 and pipe 2 with tolerance 0.03. If there
                // is none, nothing is changed, the list is left alone and false is returned after
                // the commit.
                XYZ crossPoint = hYPiping.IntersectionPoint(hYPiping3.Piping, 0.03);
                if (crossPoint != null)
                {
                    // The same element at index 0 and index 1 means one pipe runs through the
                    // crossing, so it is split at crossPoint and element [1] of the Separate
                    // result becomes the far-side pipe. A distinct pipe is used only if it lies on
                    // the same line; otherwise the far side stays null.
                    if (hYPiping.Piping.UniqueId == hYPiping2.Piping.UniqueId)
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping.Separate(crossPoint)[1]);
                    }
                    else if (hYPiping.IsPipingOnLine(hYPiping2.Piping))
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping2.Piping);
                    }
                    if (hYPiping3.Piping.UniqueId == hYPiping4.Piping.UniqueId)
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping3.Separate(crossPoint)[1]);
                    }
                    else if (hYPiping3.IsPipingOnLine(hYPiping4.Piping))
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping4.Piping);
                    }
                    if (hYPiping5 != null && hYPiping6 != null)
                    {
                        Connector mainConnector = null;
                        Connector mainConnector2 = null;
                        Connector branchConnector = null;
                        Connector branchConnector2 = null;
                        GetConnectorsByDiameter(hYPiping, hYPiping5, crossPoint, ref mainConnector, ref mainConnector2);
                        GetConnectorsByDiameter(hYPiping3, hYPiping6, crossPoint, ref branchConnector, ref branchConnector2);
                        // The run whose larger diameter is bigger becomes the main line, and on a
                        // tie the first run stays main because the comparison is strict. Example:
                        // run one with 100 and 80 against run two with 150 and 150 gives 100 <
                        // 150, so run two is main.
                        if (GetLargerDiameter(hYPiping, hYPiping5) < GetLargerDiameter(hYPiping3, hYPiping6))
                        {
                            GetConnectorsByDiameter(hYPiping3, hYPiping6, crossPoint, ref mainConnector, ref mainConnector2);
                            GetConnectorsByDiameter(hYPiping, hYPiping5, crossPoint, ref branchConnector, ref branchConnector2);
                        }
                        // All four connectors must exist and be free. Otherwise no fitting is
                        // made, but the split and the list update below still happen and the
                        // method returns false.
                        if (mainConnector != null && !mainConnector.IsConnected && mainConnector2 != null && !mainConnector2.IsConnected && branchConnector != null && !branchConnector.IsConnected && branchConnector2 != null && !branchConnector2.IsConnected)
                        {
                            // Connectors are passed as main larger, main smaller, branch smaller,
                            // branch larger, in the order GetConnectorsByDiameter set them.
                            document.Create.NewCrossFitting(mainConnector, mainConnector2, branchConnector2, branchConnector);
                            result = true;
                        }
                    }
                    // Throwing here lands in the catch, so a failed split returns false and the
                    // finally rolls the SubTransaction back.
                    if (hYPiping5 == null || hYPiping6 == null)
                    {
                        throw new Exception("分离失败");
                    }
                    // The caller's list is emptied and refilled in place as run one, its far side,
                    // run two, its far side, so a split-off pipe becomes visible to the caller.
                    pipes.Clear();
                    pipes.Add(hYPiping.Piping);
                    pipes.Add(hYPiping5.Piping);
                    pipes.Add(hYPiping3.Piping);
                    pipes.Add(hYPiping6.Piping);
                }
                if (beReginerate)
                {
                    // Regenerate runs before Commit so the model reflects the new fitting and
                    // split before the sub-transaction is closed.
                    document.Regenerate();
                    subTransaction.Commit();
                }
                return result;
            }
            catch (Exception)
            {
                result = false;
                return result;
            }
            finally
            {
                // Any exit that did not reach Commit, including the exception path, is rolled
                // back, so a partial split does not survive a failure.
                if (subTransaction != null)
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
        /// Returns the larger of the two diameters, taking the second when they are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetLargerDiameter(HYPiping<Pipe> first, HYPiping<Pipe> second)
        {
            if (!(first.GetDiameter() > second.GetDiameter()))
            {
                return second.GetDiameter();
            }
            return first.GetDiameter();
        }
        /// <summary>
        /// Strictly greater, so equal diameters give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDiameterGreater(HYPiping<Pipe> first, HYPiping<Pipe> second)
        {
            return first.GetDiameter() > second.GetDiameter();
        }
        /// <summary>
        /// Sets largerConnector to the connector at point on the wider pipe and smallerConnector to
        /// the one on the other pipe. With equal diameters the second pipe counts as the wider.
        /// Either may come back null if GetAppropriateConnector finds none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetConnectorsByDiameter(HYPiping<Pipe> first, HYPiping<Pipe> second, XYZ point, ref Connector largerConnector, ref Connector smallerConnector)
        {
            if (IsDiameterGreater(first, second))
            {
                largerConnector = first.GetAppropriateConnector(point);
                smallerConnector = second.GetAppropriateConnector(point);
            }
            else
            {
                largerConnector = second.GetAppropriateConnector(point);
                smallerConnector = first.GetAppropriateConnector(point);
            }
        }

        /// <summary>
        /// Takes the pipes in the given order without sorting and pairs each with the point at the
        /// same index of xyzs. It uses a tighter 0.001 tolerance for the crossing and always opens
        /// its own SubTransaction. Failures are rolled back and rethrown instead of becoming false.
        /// It returns the created fitting, or null when the first and third pipes do not meet. The
        /// caller's list is not updated, so a piece split off here is not handed back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewCrossFitting(IList<Pipe> pipes, IList<XYZ> xyzs)
        {
            FamilyInstance result = null;
            SubTransaction subTransaction = null;
            try
            {
                // xyzs also needs at least four points, because indices 0 to 3 are read without a
                // check.
                if (pipes.Count < 4)
                {
                    throw new ArgumentNullException("pipes", "pipes 长度必须等于4");
                }
                Document document = pipes[0].Document;
                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipes[1], xyzs[1]);
                HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(pipes[2], xyzs[2]);
                HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(pipes[3], xyzs[3]);
                HYPiping<Pipe> hYPiping5 = null;
                HYPiping<Pipe> hYPiping6 = null;
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
                XYZ crossPoint = hYPiping.IntersectionPoint(hYPiping3.Piping, 0.001);
                if (crossPoint != null)
                {
                    // The points at index 1 and 3 are reused for the split-off or collinear
                    // far-side pipes.
                    if (hYPiping.Piping.UniqueId == hYPiping2.Piping.UniqueId)
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping.Separate(crossPoint)[1], xyzs[1]);
                    }
                    else if (hYPiping.IsPipingOnLine(hYPiping2.Piping))
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping2.Piping, xyzs[1]);
                    }
                    if (hYPiping3.Piping.UniqueId == hYPiping4.Piping.UniqueId)
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping3.Separate(crossPoint)[1], xyzs[3]);
                    }
                    else if (hYPiping3.IsPipingOnLine(hYPiping4.Piping))
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping4.Piping, xyzs[3]);
                    }
                    if (hYPiping5 != null && hYPiping6 != null)
                    {
                        Connector appropriateConnector = hYPiping.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector2 = hYPiping5.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector3 = hYPiping3.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector4 = hYPiping6.GetAppropriateConnector(crossPoint);
                        // A missing or occupied connector aborts the whole operation, and the
                        // exception triggers the rollback in finally, undoing any split.
                        if (appropriateConnector != null && !appropriateConnector.IsConnected && appropriateConnector2 != null && !appropriateConnector2.IsConnected && appropriateConnector3 != null && !appropriateConnector3.IsConnected && appropriateConnector4 != null && !appropriateConnector4.IsConnected)
                        {
                            // Connectors go in as run one near and far, then run two near and far,
                            // with no ordering by diameter.
                            result = document.Create.NewCrossFitting(appropriateConnector, appropriateConnector2, appropriateConnector3, appropriateConnector4);
                        }
                        else
                        {
                            throw new Exception("修复连通失败");
                        }
                    }
                    else
                    {
                        throw new Exception("分离失败");
                    }
                }
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            finally
            {
                // The rollback covers both a thrown exception and any other exit before Commit.
                if (subTransaction != null)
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
        /// Same steps and failure handling as the overload above, but on success it replaces the
        /// caller's reference with a new list of run one, its far side, run two, its far side. When
        /// there is no crossing, the reference is left unchanged and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewCrossFitting(ref IList<Pipe> pipes, IList<XYZ> xyzs)
        {
            FamilyInstance result = null;
            SubTransaction subTransaction = null;
            try
            {
                if (pipes.Count < 4)
                {
                    throw new ArgumentNullException("pipes", "pipes 长度必须等于4");
                }
                Document document = pipes[0].Document;
                List<Pipe> crossPipes = new List<Pipe>();
                HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(pipes[0], xyzs[0]);
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipes[1], xyzs[1]);
                HYPiping<Pipe> hYPiping3 = new HYPiping<Pipe>(pipes[2], xyzs[2]);
                HYPiping<Pipe> hYPiping4 = new HYPiping<Pipe>(pipes[3], xyzs[3]);
                HYPiping<Pipe> hYPiping5 = null;
                HYPiping<Pipe> hYPiping6 = null;
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
                XYZ crossPoint = hYPiping.IntersectionPoint(hYPiping3.Piping, 0.001);
                if (crossPoint != null)
                {
                    if (hYPiping.Piping.UniqueId == hYPiping2.Piping.UniqueId)
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping.Separate(crossPoint)[1], xyzs[1]);
                    }
                    else if (hYPiping.IsPipingOnLine(hYPiping2.Piping))
                    {
                        hYPiping5 = new HYPiping<Pipe>(hYPiping2.Piping, xyzs[1]);
                    }
                    if (hYPiping3.Piping.UniqueId == hYPiping4.Piping.UniqueId)
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping3.Separate(crossPoint)[1], xyzs[3]);
                    }
                    else if (hYPiping3.IsPipingOnLine(hYPiping4.Piping))
                    {
                        hYPiping6 = new HYPiping<Pipe>(hYPiping4.Piping, xyzs[3]);
                    }
                    if (hYPiping5 != null && hYPiping6 != null)
                    {
                        Connector appropriateConnector = hYPiping.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector2 = hYPiping5.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector3 = hYPiping3.GetAppropriateConnector(crossPoint);
                        Connector appropriateConnector4 = hYPiping6.GetAppropriateConnector(crossPoint);
                        if (appropriateConnector != null && !appropriateConnector.IsConnected && appropriateConnector2 != null && !appropriateConnector2.IsConnected && appropriateConnector3 != null && !appropriateConnector3.IsConnected && appropriateConnector4 != null && !appropriateConnector4.IsConnected)
                        {
                            result = document.Create.NewCrossFitting(appropriateConnector, appropriateConnector2, appropriateConnector3, appropriateConnector4);
                            crossPipes.Add(hYPiping.Piping);
                            crossPipes.Add(hYPiping5.Piping);
                            crossPipes.Add(hYPiping3.Piping);
                            crossPipes.Add(hYPiping6.Piping);
                            // Assigning a new list rather than clearing the old one leaves the
                            // original list object unchanged for any other holder of it.
                            pipes = crossPipes;
                        }
                        else
                        {
                            throw new Exception("修复连通失败");
                        }
                    }
                    else
                    {
                        throw new Exception("分离失败");
                    }
                }
                // Commit is reached with nothing changed when crossPoint is null.
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            finally
            {
                if (subTransaction != null)
                {
                    TransactionStatus status = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
    }
}
