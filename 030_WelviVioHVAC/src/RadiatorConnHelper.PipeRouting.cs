/*
 * Connects radiator inlet and outlet pipes to supply and return mains in a Revit document,
 * returning true or false and leaving failure text in Message or errorMessage. The top-level
 * routines choose which radiator pipe to connect first, by distance from a reference point, by
 * connector height, or by the case DetermineRouteCase picks. They pass each pick to a Route
 * helper, which maps an int selector to InPipe or OutPipe. When ReDirection is 0 the helper calls
 * a builder in this class; otherwise it calls a RadiatorConnHPipesHelper that shares the
 * createdPipes list. CreateStraightConnection and CreateConnectionPipes build the segments from
 * the vertical and horizontal gaps between a free pipe end and the main. The document is
 * regenerated after each creation so that later geometry queries see the new pipes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 散热器基础帮助类
    /// </summary>
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// 横向顺连
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool RebuildConnections(List<WelviVio.Revit.RadiatorConnParam> o, XYZ s)
        {
            // Handles the radiators in list order and chains each one onto the main left by the
            // previous one. The first exception stops the loop, returns false and copies its text
            // into Message; radiators already handled keep their new pipes.
            bool u = true;
            try
            {
                // v starts as SupplyPipe and is replaced by the pipe FindFurthestPipe picks after
                // every routing call. Each branch therefore taps the segment beyond the previous
                // tap instead of the original main.
                Pipe v = SupplyPipe;
                foreach (WelviVio.Revit.RadiatorConnParam x in o)
                {
                    // The inlet connector of every radiator must pass IsPipeVerticalToConnector
                    // against the current main. The first radiator that fails aborts the whole run
                    // through the catch below.
                    if (!IsPipeVerticalToConnector(x.InConnector, v))
                    {
                        throw new System.Exception("不符合邻边连接的情形");
                    }
                    // The radiator pipe whose point lies nearer to s is routed first with mode 2,
                    // and the farther one second with mode 1. Example: ab = 2 and y = 5 gives the
                    // inlet first, and equal distances also take this branch.
                    double ab = s.DistanceTo(x.PntOnPipeIn);
                    double y = s.DistanceTo(x.PntOnPipeOut);
                    System.Collections.Generic.IList<Pipe> z = null;
                    if (ab <= y)
                    {
                        z = RouteLinePipes(x, v, s, 1, 2);
                        // Regenerate before FindFurthestPipe so that the new segments have
                        // up-to-date geometry when distances from s are measured.
                        Doc.Regenerate();
                        v = FindFurthestPipe(z, s);
                        z = RouteLinePipes(x, v, s, 2, 1);
                        Doc.Regenerate();
                        v = FindFurthestPipe(z, s);
                        // The Count > 1 guard matters because RouteLinePipes returns a one-item
                        // list holding the main itself when routing produced nothing. Without the
                        // guard, that main could be deleted.
                        if (z.Count > 1)
                        {
                            Doc.DeleteElement(PickPipeByDistance(z, s, 2));
                        }
                        Doc.Regenerate();
                    }
                    else
                    {
                        // Mirror of the branch above: the outlet is nearer, so it is routed first
                        // with mode 2 and the inlet follows with mode 1.
                        z = RouteLinePipes(x, v, s, 2, 2);
                        Doc.Regenerate();
                        v = FindFurthestPipe(z, s);
                        z = RouteLinePipes(x, v, s, 1, 1);
                        Doc.Regenerate();
                        v = FindFurthestPipe(z, s);
                        if (z.Count > 1)
                        {
                            Doc.DeleteElement(PickPipeByDistance(z, s, 2));
                        }
                        Doc.Regenerate();
                    }
                    // Runs only after both pipes of this radiator are in place and regenerated,
                    // before the next radiator is handled.
                    ConnectToCollidingPipe(x);
                }
            }
            catch (System.Exception aa)
            {
                u = false;
                this.Message = aa.Message;
            }
            return u;
        }
        /// <summary>
        /// 横向平行连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ReconnectPipesWithDelete(WelviVio.Revit.RadiatorConnParam o)
        {
            // Only an exception turns this result false; text that CreateBranchPipes writes into
            // errorMessage is left for the caller.
            bool s = true;
            try
            {
                bool u = true;
                bool v = true;
                // Both flags default to true and ReadConnectionFlags may overwrite them from the
                // element. u goes with whichever branch is built first and v with the second,
                // whether that is the inlet or the outlet.
                ReadConnectionFlags(o.ElementId, ref u, ref v);
                Pipe w = SupplyPipe;
                double aa = o.InConnector.Origin.Z;
                double x = o.OutConnector.Origin.Z;
                System.Collections.Generic.IList<Pipe> y = null;
                // The higher connector is connected first. Example: inlet Z = 0.3 and outlet Z =
                // 1.5 sends the outlet to the main first; equal heights also take this branch.
                if (aa <= x)
                {
                    y = CreateBranchPipes(o.OutPipe, w, 1, ref errorMessage, u);
                    Doc.Regenerate();
                    // PickPipeByHeight with 2 chooses which piece of the split main the second
                    // branch attaches to. If it finds none, the branch falls back to the whole
                    // SupplyPipe.
                    w = PickPipeByHeight(y, 2);
                    if (w == null)
                    {
                        w = SupplyPipe;
                    }
                    y = CreateBranchPipes(o.InPipe, w, 2, ref errorMessage, v);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 1);
                    // If the second call produced more than one pipe, the one PickPipeByHeight
                    // returns for 1 is deleted; a single result is kept.
                    if (y.Count > 1)
                    {
                        Doc.DeleteElement(w);
                    }
                    Doc.Regenerate();
                }
                else
                {
                    y = CreateBranchPipes(o.InPipe, w, 1, ref errorMessage, u);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 2);
                    if (w == null)
                    {
                        w = SupplyPipe;
                    }
                    y = CreateBranchPipes(o.OutPipe, w, 2, ref errorMessage, v);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 1);
                    if (y.Count > 1)
                    {
                        Doc.DeleteElement(w);
                    }
                    Doc.Regenerate();
                }
            }
            catch (System.Exception z)
            {
                s = false;
                this.Message = z.Message;
            }
            return s;
        }
        /// <summary>
        /// 横向交叉连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ReconnectPipes(WelviVio.Revit.RadiatorConnParam o)
        {
            // Same height ordering and flag handling as ReconnectPipesWithDelete, but uses
            // ConnectRadiatorPipes with no mode argument and deletes nothing afterwards.
            bool s = true;
            try
            {
                bool u = true;
                bool v = true;
                ReadConnectionFlags(o.ElementId, ref u, ref v);
                Pipe w = SupplyPipe;
                double aa = o.InConnector.Origin.Z;
                double x = o.OutConnector.Origin.Z;
                System.Collections.Generic.IList<Pipe> y = null;
                // Equal connector heights take this branch, so the outlet is connected first with
                // flag u.
                if (aa <= x)
                {
                    y = ConnectRadiatorPipes(o.OutPipe, w, ref errorMessage, u);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 2);
                    if (w == null)
                    {
                        w = SupplyPipe;
                    }
                    y = ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, v);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 1);
                    Doc.Regenerate();
                }
                else
                {
                    y = ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 2);
                    if (w == null)
                    {
                        w = SupplyPipe;
                    }
                    y = ConnectRadiatorPipes(o.OutPipe, w, ref errorMessage, v);
                    Doc.Regenerate();
                    w = PickPipeByHeight(y, 1);
                    Doc.Regenerate();
                }
            }
            catch (System.Exception z)
            {
                s = false;
                this.Message = z.Message;
            }
            return s;
        }
        /// <summary>
        /// 纵向连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ApplyConnectionPattern(WelviVio.Revit.RadiatorConnParam o)
        {
            bool s = true;
            try
            {
                bool u = true;
                bool v = true;
                // Here u always goes with the inlet and v always with the outlet, whatever order
                // the case below uses.
                ReadConnectionFlags(o.ElementId, ref u, ref v);
                Autodesk.Revit.DB.Plumbing.Pipe w = SupplyPipe;
                Autodesk.Revit.DB.Plumbing.Pipe x = ReturnPipe;
                // Each case except None connects one radiator pipe with a special routine that is
                // also given the other main, and connects the remaining pipe straight to its own
                // main. Supply cases give the inlet special treatment and Return cases give it to
                // the outlet.
                switch (DetermineRouteCase(o, w, x))
                {
                    case RadiatorConnHelper.ConnectionPattern.BothDirect:
                        ConnectRadiatorPipes(o.OutPipe, x, ref errorMessage, v);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.SupplyBranch:
                        // The branch routine gets the reverse of the radiator's facing direction
                        // as its offset direction.
                        ConnectRadiatorBranch(o.InPipe, w, x, -o.FacingOrientation, ref errorMessage, u);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.OutPipe, x, ref errorMessage, v);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.SupplySimple:
                        ConnectRadiatorBranchSimple(o.InPipe, w, x, ref errorMessage, u);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.OutPipe, x, ref errorMessage, v);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.ReturnBranch:
                        ConnectRadiatorBranch(o.OutPipe, x, w, -o.FacingOrientation, ref errorMessage, v);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.ReturnSimple:
                        ConnectRadiatorBranchSimple(o.OutPipe, x, w, ref errorMessage, v);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.SupplyDoubleElbow:
                        ConnectRadiatorBranchDoubleElbow(o.InPipe, w, x, ref errorMessage, u);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.OutPipe, x, ref errorMessage, v);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.ReturnDoubleElbow:
                        ConnectRadiatorBranchDoubleElbow(o.OutPipe, x, w, ref errorMessage, v);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.SupplySingleElbow:
                        ConnectRadiatorBranchSingleElbow(o.InPipe, w, x, ref errorMessage, u);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.OutPipe, x, ref errorMessage, v);
                        Doc.Regenerate();
                        break;
                    case RadiatorConnHelper.ConnectionPattern.ReturnSingleElbow:
                        ConnectRadiatorBranchSingleElbow(o.OutPipe, x, w, ref errorMessage, v);
                        Doc.Regenerate();
                        ConnectRadiatorPipes(o.InPipe, w, ref errorMessage, u);
                        Doc.Regenerate();
                        break;
                    // None creates nothing, so the result depends only on errorMessage below.
                    case RadiatorConnHelper.ConnectionPattern.None:
                        break;
                }
                // errorMessage is a shared field and is not cleared in this method, so text
                // already in it before this call also makes this call return false.
                if (errorMessage != "")
                {
                    s = false;
                }
            }
            catch (System.Exception z)
            {
                s = false;
                Message = z.Message;
            }
            return s;
        }
        /// <summary>
        /// 获取连接的管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RouteLinePipes(WelviVio.Revit.RadiatorConnParam o, Pipe s, XYZ u, int v, int w)
        {
            // A null main gives an empty list, so the Count > 1 checks in RebuildConnections skip
            // deletion.
            System.Collections.Generic.IList<Pipe> x = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return x;
            }
            Pipe y = null;
            Pipe z = null;
            // A selector of 1 routes the inlet and treats the outlet as the other pipe; any other
            // value swaps them.
            if (v == 1)
            {
                y = o.InPipe;
                z = o.OutPipe;
            }
            else
            {
                y = o.OutPipe;
                z = o.InPipe;
            }
            // ReDirection 0 uses ConnectPipesAlongLine, which also receives the other radiator
            // pipe; any other value uses ConnectPipesBySecondLine without it.
            if (o.ReDirection == 0)
            {
                x = ConnectPipesAlongLine(y, s, u, w, ref errorMessage, z);
            }
            else
            {
                x = ConnectPipesBySecondLine(y, s, u, w, ref errorMessage);
            }
            // A null or empty result becomes a list holding only the main s, so callers always get
            // a candidate for FindFurthestPipe.
            if (x == null || x.Count < 1)
            {
                x = new System.Collections.Generic.List<Pipe>();
                x.Add(s);
            }
            return x;
        }
        /// <summary>
        /// 获取连接的管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RoutePipesForSide(WelviVio.Revit.RadiatorConnParam o, Pipe s, int u)
        {
            // The selector here is the reverse of RouteLinePipes: 2 routes the inlet and any other
            // value routes the outlet. The builder's result is returned as is, with no fallback
            // list.
            System.Collections.Generic.IList<Pipe> v = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return v;
            }
            Pipe w = null;
            Pipe x = null;
            if (u == 2)
            {
                w = o.InPipe;
                x = o.OutPipe;
            }
            else
            {
                w = o.OutPipe;
                x = o.InPipe;
            }
            if (o.ReDirection == 0)
            {
                v = CreateStraightConnection(w, s, ref errorMessage, x);
            }
            else
            {
                v = ConnectPipesWithTee(w, s, ref errorMessage);
            }
            return v;
        }
        /// <summary>
        /// 获取连接的管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RouteBridgedPipes(WelviVio.Revit.RadiatorConnParam o, Pipe s, int u, Pipe v)
        {
            // As in RoutePipesForSide, 2 routes the inlet. The offset vector is taken from main v
            // at the connector of the pipe that is not being routed.
            System.Collections.Generic.IList<Pipe> w = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return w;
            }
            Pipe x = null;
            Pipe y = null;
            XYZ z = null;
            if (u == 2)
            {
                x = o.InPipe;
                y = o.OutPipe;
                // GetVerticalOffsetVector can return null when that connector is level with its
                // point on v; z is used only in the ReDirection != 0 branch.
                z = this.GetVerticalOffsetVector(v, o.OutConnector.Origin);
            }
            else
            {
                x = o.OutPipe;
                y = o.InPipe;
                z = this.GetVerticalOffsetVector(v, o.InConnector.Origin);
            }
            if (o.ReDirection == 0)
            {
                w = CreateConnectionPipes(x, s, ref errorMessage, v, -o.FacingOrientation, y);
            }
            else
            {
                // A new RadiatorConnHPipesHelper is made on each call around the same createdPipes
                // collection, so the pipes it makes are tracked alongside those made here.
                RadiatorConnHPipesHelper aa = new RadiatorConnHPipesHelper(createdPipes);
                w = aa.ConnPipesByOverBridge(x, s, v, z, ref errorMessage);
            }
            return w;
        }
        /// <summary>
        /// 获取连接的管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RouteElbowPipes(WelviVio.Revit.RadiatorConnParam o, Pipe s, int u, Pipe v)
        {
            // Same selector rule as RouteBridgedPipes. The offset direction here is the normalized
            // BasisZ of the other connector's coordinate system, not a vector derived from v.
            System.Collections.Generic.IList<Pipe> w = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return w;
            }
            Pipe x = null;
            Pipe y = null;
            XYZ z = null;
            if (u == 2)
            {
                x = o.InPipe;
                y = o.OutPipe;
                z = o.OutConnector.CoordinateSystem.BasisZ.Normalize();
            }
            else
            {
                x = o.OutPipe;
                y = o.InPipe;
                z = o.InConnector.CoordinateSystem.BasisZ.Normalize();
            }
            if (o.ReDirection == 0)
            {
                w = ConnectPipesWithUnion(x, s, ref errorMessage, v, y);
            }
            else
            {
                RadiatorConnHPipesHelper aa = new RadiatorConnHPipesHelper(createdPipes);
                w = aa.ConnPipesByOverBridge(x, s, v, z, ref errorMessage);
            }
            return w;
        }
        /// <summary>
        /// 找出垂直偏移方向
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.XYZ GetVerticalOffsetVector(Autodesk.Revit.DB.Plumbing.Pipe o, XYZ s)
        {
            // w is the point ObmeMex.GetProject returns for s on a line through the pipe's two
            // connector origins, and x is w's X and Y at s's height. Since x and w differ only in
            // Z, the result is straight up or down. Example: w.Z = 3 and s.Z = 1 gives w − x =
            // (0,0,2), normalized to (0,0,1).
            if (o == null)
            {
                return null;
            }
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> u = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(o);
            WelviVio.Revit.ObmeMex v = new WelviVio.Revit.ObmeMex(u.StartConnector.Origin, u.EndConnector.Origin);
            XYZ w = v.GetProject(s);
            Autodesk.Revit.DB.XYZ x = new Autodesk.Revit.DB.XYZ(w.X, w.Y, s.Z);
            // A height difference within Tolerance counts as level, and null tells the caller
            // there is no vertical offset.
            if (x.IsAlmostEqualTo(w, this.Tolerance))
            {
                return null;
            }
            return w.Subtract(x).Normalize();
        }
        /// <summary>
        /// 找出偏移方向
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.XYZ GetReverseVerticalOffsetVector(Autodesk.Revit.DB.Plumbing.Pipe o, XYZ s)
        {
            // Uses the same null rule as GetVerticalOffsetVector but returns the direction from s
            // to x, which is horizontal because x shares s's Z. Example: s = (0,0,1) and w =
            // (3,4,5) gives x = (3,4,1), and x − s normalizes to (0.6,0.8,0).
            if (o == null)
            {
                return null;
            }
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> u = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(o);
            WelviVio.Revit.ObmeMex v = new WelviVio.Revit.ObmeMex(u.StartConnector.Origin, u.EndConnector.Origin);
            XYZ w = v.GetProject(s);
            Autodesk.Revit.DB.XYZ x = new Autodesk.Revit.DB.XYZ(w.X, w.Y, s.Z);
            if (x.IsAlmostEqualTo(w, this.Tolerance))
            {
                return null;
            }
            return x.Subtract(s).Normalize();
        }
        /// <summary>
        /// 获取连接管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RouteDoubleElbowPipes(WelviVio.Revit.RadiatorConnParam o, Pipe s, int u, Pipe v)
        {
            // 2 routes the inlet and any other value the outlet. ReDirection 0 uses
            // ConnectPipesWithElbow with the other radiator pipe; otherwise the helper's
            // double-elbow routine is used.
            System.Collections.Generic.IList<Pipe> w = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return w;
            }
            Pipe x = null;
            Pipe y = null;
            if (u == 2)
            {
                x = o.InPipe;
                y = o.OutPipe;
            }
            else
            {
                x = o.OutPipe;
                y = o.InPipe;
            }
            if (o.ReDirection == 0)
            {
                w = ConnectPipesWithElbow(x, s, ref errorMessage, v, y);
            }
            else
            {
                RadiatorConnHPipesHelper z = new RadiatorConnHPipesHelper(createdPipes);
                w = z.ConnPipesByDoubleElbow(x, s, v, ref errorMessage);
            }
            return w;
        }
        /// <summary>
        /// 获取连接管道
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.IList<Pipe> RouteSingleElbowPipes(WelviVio.Revit.RadiatorConnParam o, Pipe s, int u, Pipe v)
        {
            // Same selection and dispatch as RouteDoubleElbowPipes, using the single-elbow
            // builders.
            System.Collections.Generic.IList<Pipe> w = new System.Collections.Generic.List<Pipe>();
            if (s == null)
            {
                return w;
            }
            Pipe x = null;
            Pipe y = null;
            if (u == 2)
            {
                x = o.InPipe;
                y = o.OutPipe;
            }
            else
            {
                x = o.OutPipe;
                y = o.InPipe;
            }
            if (o.ReDirection == 0)
            {
                w = ConnectPipesWithSingleElbow(x, s, ref errorMessage, v, y);
            }
            else
            {
                RadiatorConnHPipesHelper z = new RadiatorConnHPipesHelper(createdPipes);
                w = z.ConnPipesBySingleElbow(x, s, v, ref errorMessage);
            }
            return w;
        }
        /// <summary>
        /// 移动图元
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MovePipeToLine(ref XYZ o, ref XYZ s, XYZ u, Pipe v)
        {
            // Both points are passed by ref and rewritten. The pipe is shifted by o − s, and after
            // regeneration s becomes the GetProject point for u on the moved pipe, while o becomes
            // u's X and Y at that new height.
            WelviVio.Revit.HYRotateFamilyInstance z = new WelviVio.Revit.HYRotateFamilyInstance();
            Autodesk.Revit.DB.XYZ w = o.Subtract(s);
            z.MoveElement(w, v);
            // Regenerate so that the connector origins read next reflect the move.
            document.Regenerate();
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> x = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(v);
            WelviVio.Revit.ObmeMex y = new WelviVio.Revit.ObmeMex(x.StartConnector.Origin, x.EndConnector.Origin);
            s = y.GetProject(u);
            o = new XYZ(u.X, u.Y, s.Z);
        }
        /// <summary>
        /// 基础双弯连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<Pipe> CreateStraightConnection(Autodesk.Revit.DB.Plumbing.Pipe o, Autodesk.Revit.DB.Plumbing.Pipe s, ref string u, Autodesk.Revit.DB.Plumbing.Pipe v)
        {
            // Routes from the unconnected end of pipe o to main s. The start end is used unless
            // the start connector is already connected.
            HYPiping<Pipe> w = new HYPiping<Pipe>(o);
            HYPiping<Pipe> x = new HYPiping<Pipe>(s);
            ObmeMex y = new ObmeMex(x.StartConnector.Origin, x.EndConnector.Origin);
            List<Pipe> z = new List<Pipe>();
            XYZ aa = null;
            Document ab = s.Document;
            if (w.StartConnector.Connector.IsConnected)
            {
                aa = w.EndConnector.Origin;
            }
            else
            {
                aa = w.StartConnector.Origin;
            }
            double ac = w.GetDiameter();
            double ad = x.GetDiameter();
            // The main's line is made unbound so that the GetProject point can lie beyond the
            // pipe's actual ends.
            y.MakeUnBound();
            XYZ ae = y.GetProject(aa);
            // af shares X and Y with the free end aa and the Z of the main point ae. ag is
            // therefore the pure vertical gap and ah the pure horizontal gap at the main's height.
            Autodesk.Revit.DB.XYZ af = new Autodesk.Revit.DB.XYZ(aa.X, aa.Y, ae.Z);
            double ag = aa.DistanceTo(af);
            double ah = af.DistanceTo(ae);
            // ai is the fixed length below which a gap is treated as zero; aj, twice the summed
            // diameters, is the least room needed for a bend. Example: diameters 0.1 and 0.15 give
            // aj = 0.5.
            double ai = 0.016404199475065617;
            double aj = (ac + ad) * 2d;
            Pipe ak = null;
            Pipe al = null;
            // No vertical gap: one straight pipe from aa to ae is joined to o with an elbow and
            // the main is split at ae. This needs ah >= aj, otherwise the too-close message is
            // returned with an empty list.
            if (ag <= ai)
            {
                if (ah < aj)
                {
                    u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
                    return z;
                }
                al = BradaDor.NewPipe(w.Piping, aa, ae);
                SetPipeDiameter(al, ac);
                JoinPipesWithElbowFitting(al, w.Piping);
                z = SeparatePipeAtPoint(y, x, ae, al);
            }
            else if (ag >= aj)
            {
                // Vertical gap with almost no horizontal gap: the main is shifted onto the point
                // beside aa, and one vertical pipe then runs from aa to the recomputed ae.
                if (ah <= ai)
                {
                    //直接移动连接处水管,并且重构图元
                    MovePipeToLine(ref af, ref ae, aa, s);
                    x = new HYPiping<Pipe>(s);
                    y = new ObmeMex(x.StartConnector.Origin, x.EndConnector.Origin);
                    ak = BradaDor.NewPipe(w.Piping, aa, ae);
                    SetPipeDiameter(ak, ac);
                    JoinPipesWithElbowFitting(ak, w.Piping);
                    z = SeparatePipeAtPoint(y, x, ae, ak);
                    createdPipes.Add(ak);
                }
                else if (ah >= aj)
                {
                    al = BradaDor.NewPipe(w.Piping, aa, af);
                    SetPipeDiameter(al, ac);
                    JoinPipesWithElbowFitting(al, w.Piping);
                    ak = BradaDor.NewPipe(w.Piping, af, ae);
                    SetPipeDiameter(ak, ac);
                    ConnectElbowOrJoin(af, v, ak, al, ref u);
                    z = SeparatePipeAtPoint(y, x, ae, ak);
                    createdPipes.Add(al);
                }
                else
                {
                    u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
                    return z;
                }
            }
            else
            {
                u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
            }
            return z;
        }
        /// <summary>
        /// 弯头连接或直接连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConnectElbowOrJoin(XYZ o, Pipe s, Pipe u, Pipe v, ref string w)
        {
            // o is the corner point of the two new pipes. If it lies within one diameter of its
            // GetProject point on pipe s, SoldeDex.NewElbowConnect builds the joint with s
            // involved; otherwise u and v are simply elbowed together. Example: diameter 0.1 and
            // distance 0.05 takes the first path.
            HYPiping<Pipe> x = new WelviVio.Revit.HYPiping<Pipe>(s);
            XYZ y = x.GetProject(o);
            if (y.DistanceTo(o) < x.GetDiameter())
            {
                SoldeDex z = new SoldeDex();
                z.NewElbowConnect(u, v, s, Doc, ref w);
            }
            else
            {
                JoinPipesWithElbowFitting(u, v);
            }
        }
        /// <summary>
        /// 定制双弯连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<Pipe> CreateConnectionPipes(Autodesk.Revit.DB.Plumbing.Pipe o, Autodesk.Revit.DB.Plumbing.Pipe s, ref string u, Autodesk.Revit.DB.Plumbing.Pipe v, XYZ w, Autodesk.Revit.DB.Plumbing.Pipe x)
        {
            // Uses the same gap cases and thresholds as CreateStraightConnection. After each
            // successful build it adds SoldeDex.NewUnionFittings between the new pipe that meets
            // the radiator pipe and main v.
            HYPiping<Pipe> y = new HYPiping<Pipe>(o);
            HYPiping<Pipe> z = new HYPiping<Pipe>(s);
            ObmeMex aa = new ObmeMex(z.StartConnector.Origin, z.EndConnector.Origin);
            List<Pipe> ab = new List<Pipe>();
            XYZ ac = null;
            Document ad = s.Document;
            if (y.StartConnector.Connector.IsConnected)
            {
                ac = y.EndConnector.Origin;
            }
            else
            {
                ac = y.StartConnector.Origin;
            }
            double ae = y.GetDiameter();
            double af = z.GetDiameter();
            aa.MakeUnBound();
            XYZ ag = aa.GetProject(ac);
            Autodesk.Revit.DB.XYZ ah = new Autodesk.Revit.DB.XYZ(ac.X, ac.Y, ag.Z);
            double ai = ac.DistanceTo(ah);
            double aj = ah.DistanceTo(ag);
            double ak = 0.016404199475065617;
            double al = (ae + af) * 2d;
            Pipe am = null;
            Pipe an = null;
            if (ai <= ak)
            {
                if (aj < al)
                {
                    u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
                    return ab;
                }
                an = BradaDor.NewPipe(y.Piping, ac, ag);
                SetPipeDiameter(an, ae);
                JoinPipesWithElbowFitting(an, y.Piping);
                ab = SeparatePipeAtPoint(aa, z, ag, an);
                SoldeDex at = new SoldeDex();
                System.Collections.Generic.List<Pipe> ao = new System.Collections.Generic.List<Pipe>();
                // The no-vertical-gap case always passes a fixed downward direction, not w, and
                // its collected pipes in ao are not added to createdPipes.
                at.NewUnionFittings(an, v, ad, new XYZ(0, 0, -1), ref u, ref ao);
            }
            else if (ai >= al)
            {
                if (aj <= ak)
                {
                    //直接移动连接处水管,并且重构图元
                    MovePipeToLine(ref ah, ref ag, ac, s);
                    z = new HYPiping<Pipe>(s);
                    aa = new ObmeMex(z.StartConnector.Origin, z.EndConnector.Origin);
                    am = BradaDor.NewPipe(y.Piping, ac, ag);
                    SetPipeDiameter(am, ae);
                    JoinPipesWithElbowFitting(am, y.Piping);
                    ab = SeparatePipeAtPoint(aa, z, ag, am);
                    SoldeDex au = new SoldeDex();
                    System.Collections.Generic.List<Pipe> ao = new System.Collections.Generic.List<Pipe>();
                    // In both cases with a vertical gap, the direction w is passed, and every pipe
                    // NewUnionFittings reports in ao is added to createdPipes.
                    au.NewUnionFittings(am, v, ad, w, ref u, ref ao);
                    createdPipes.AddRange(ao);
                }
                else if (aj >= al)
                {
                    an = BradaDor.NewPipe(y.Piping, ac, ah);
                    SetPipeDiameter(an, ae);
                    JoinPipesWithElbowFitting(an, y.Piping);
                    am = BradaDor.NewPipe(y.Piping, ah, ag);
                    SetPipeDiameter(am, ae);
                    // The corner joint at ah is chosen against pipe x, the other radiator pipe,
                    // while the union fittings below go to main v.
                    ConnectElbowOrJoin(ah, x, am, an, ref u);
                    ab = SeparatePipeAtPoint(aa, z, ag, am);
                    SoldeDex av = new SoldeDex();
                    System.Collections.Generic.List<Pipe> ao = new System.Collections.Generic.List<Pipe>();
                    av.NewUnionFittings(an, v, ad, w, ref u, ref ao);
                    createdPipes.AddRange(ao);
                }
                else
                {
                    u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
                    return ab;
                }
            }
            else
            {
                u = "连接点太近导致折弯空间不足无法连接，如果还有其他管道连接此组件的话可能导致无法连接";
            }
            return ab;
        }
    }
}
