/*
 * Splits a duct or pipe run at a point into two pieces and tests whether runs are vertical risers.
 * SplitMepAtPoint projects the point onto the curve and asks GetLiftNearMostConnectorAtPoint for
 * one end on each side of it. It then copies the element for one piece and shortens the original
 * to the other. Finally, MepcurveConnectorManager.GetBreakNearPointConnector finds the two new
 * ends at the cut, and they are returned in the caller's list. The riser tests compare connector
 * directions with the vertical using the shared tolerance m_dRiserTol, which
 * MepcurveConnectorManager also reads. SplitMepAtPoint copies and edits elements, so it needs an
 * open Revit transaction.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC.SystemBranchUpDown
{
    public class MepCurveSplitor
    {
        /// <summary>
        /// 竖管容差，用于排除立管按钮无法操作
        /// </summary>
        public static double m_dRiserTol = 0.05;

        /// <summary>
        /// 在一个管线的某个点处分割管线，使得该点成为管线连接点，
        /// 分割出来两段管线的尺寸，材质等与原始管线尺寸一致，
        /// 1新管线与原始管线之间连接，
        /// 2与原始管线连接的两个管线和和新管线连接，
        /// 新管线的第一个端点与之前与第二个端点连接的物件相连，
        /// 之前与第一个端点连接的物件与原始管线的第二个端点相连
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="ptSplit"></param>
        /// <param name="lstConnConnector"></param>
        /// <param name="newMep"></param>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static bool SplitMepAtPoint(MEPCurve mepCurve, XYZ ptSplit, List<Connector> lstConnConnector,
            out MEPCurve newMep, out MEPCurve oldMep, XYZ directPoint)
        {
            // Both outputs start as null, so a failure before the copy returns with both null; a
            // failure after the copy leaves newMep set to the copied element.
            newMep = null;
            oldMep = null;
            try
            {
                LocationCurve lc = mepCurve.Location as LocationCurve;
                // Project on a bound curve returns the nearest point on it, so a split point
                // beyond an end clamps to that end and is then rejected by the distance check
                // below.
                XYZ ptProject = lc.Curve.Project(ptSplit).XYZPoint;
                List<Connector> lstConnector = GetLiftNearMostConnectorAtPoint(mepCurve, ptProject, directPoint);
                // An empty list means no pair of ends could be found, one on each side of the
                // point as seen from directPoint.
                if (lstConnector.Count != 2)
                {
                    return false;
                }

                // A cut within 0.003 internal units (feet) of either end would leave a piece too
                // short to build a line for, so it is refused before anything is changed.
                if (lstConnector.First().Origin.DistanceTo(ptProject) < 0.003 || lstConnector.Last().Origin.DistanceTo(ptProject) < 0.003)
                {
                    return false;
                }

                // The first piece runs from the end away from directPoint to the cut; the copy is
                // made at zero offset and its curve is then replaced, so it keeps the original's
                // size, type and system.
                Line lineFirstNew = Line.CreateBound(lstConnector.First().Origin, ptProject);
                Line lineSecondOld = Line.CreateBound(ptProject, lstConnector.Last().Origin);
                ElementId eleId = ElementTransformUtils.CopyElement(mepCurve.Document, mepCurve.Id, XYZ.Zero).First();
                newMep = mepCurve.Document.GetElement(eleId) as MEPCurve;
                (newMep.Location as LocationCurve).Curve = lineFirstNew;

                //解决方向方向后，原始直线和线段直线相反问题
                Line lineOldNew = lc.Curve as Line;
                if(null != lineOldNew)
                {
                    // The original keeps its direction: if it ran from A to B and the remaining
                    // end is A, then cut→A is opposite to A→B, so the line is rebuilt as A→cut.
                    if(!lineOldNew.Direction.IsAlmostEqualTo(lineSecondOld.Direction))
                    {
                        lineSecondOld = Line.CreateBound(lstConnector.Last().Origin, ptProject);
                    }
                }
                //原始管线上的修改长度
                lc.Curve = lineSecondOld;

                oldMep = mepCurve; //原自动调整的管线的CONNECTOR和新管线的CONNECTOR连接
                // After resizing, each piece has an end lying exactly at the projected point, and
                // those are the connectors matched here; the original's connector is appended
                // before the copy's.
                Connector conne = MepcurveConnectorManager.GetBreakNearPointConnector(oldMep, ptProject, directPoint);
                Connector conns = MepcurveConnectorManager.GetBreakNearPointConnector(newMep, ptProject, directPoint);
                if (null != conne && null != conns)
                {
                    lstConnConnector.Add(conne);
                    lstConnConnector.Add(conns);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any API exception turns into false, and edits already made stay in the document
                // unless the surrounding transaction is rolled back.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 立管调整支持4个连接点，且切断之后其他部件与管线的连接关系保留
        /// </summary>
        /// <param name="mepFamConn"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static bool IsMepNeedSplit(Connector mepFamConn)
        {
            // The test uses only the owning family instance's connector count; a null connector or
            // an owner that is not a family instance gives false.
            if (null == mepFamConn)
            {
                return false;
            }
            try
            {
                FamilyInstance curFam = mepFamConn.Owner as FamilyInstance;
                if (null == curFam)
                {
                    return false;
                }

                // With 2 connectors the result is false and with 4 it is true; with 3 it is true
                // only when another connector faces exactly opposite the given one, meaning the
                // given connector lies on the straight-through line.
                switch (curFam.MEPModel.ConnectorManager.Connectors.Size)
                {
                    case 2:
                        return false;
                    case 4:
                        return true;
                    case 3:
                        foreach (Connector conn in curFam.MEPModel.ConnectorManager.Connectors)
                        {
                            if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-mepFamConn.CoordinateSystem.BasisZ))
                            {
                                return true;
                            }
                        }
                        return false;
                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获得管线上离某个点最近的连接点和离某个点最远的连接点
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> GetNearMostConnectorAtPoint(MEPCurve mepCurve, XYZ pt)
        {
            // Two passes over the ends by 3D distance give the nearest and the farthest end,
            // returned in that order; an empty connector set gives an empty list.
            List<Connector> lstRetCnns = new List<Connector>();

            double dMinDis = double.MaxValue;
            Connector minC = null;
            foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
            {
                double dCurDis = pt.DistanceTo(conn.Origin);
                if (dCurDis < dMinDis)
                {
                    dMinDis = dCurDis;
                    minC = conn;
                }
            }

            // The comparisons are strict, so if both ends are equally far from pt, both passes
            // keep the first connector and the list holds the same connector twice.
            dMinDis = double.MinValue;
            Connector maxC = null;
            foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
            {
                double dCurDis = pt.DistanceTo(conn.Origin);
                if (dCurDis > dMinDis)
                {
                    dMinDis = dCurDis;
                    maxC = conn;
                }
            }

            if (null != minC && null != maxC)
            {
                lstRetCnns.Add(minC);
                lstRetCnns.Add(maxC);
            }

            return lstRetCnns;
        }

        /// <summary>
        /// 获得管线上离某个点最近的连接点和离某个点最远的连接点
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> GetLiftNearMostConnectorAtPoint(MEPCurve mepCurve, XYZ pt, XYZ directPoint)
        {
            List<Connector> lstRetCnns = new List<Connector>();

            Connector minC = null;
            Connector maxC = null;
            // An end is sorted by the angle between pt→directPoint and end→pt. For example, with
            // pt at x=5, directPoint at x=10 and ends at x=0 and x=20, the end at 0 gives 0° and
            // becomes the first item, while the end at 20 gives 180° and becomes the second.
            Line lineTemp1 = Line.CreateBound(pt, directPoint);
            foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
            {
                Line lineTemp2 = Line.CreateBound(conn.Origin, pt);
                if (lineTemp1.Direction.AngleTo(lineTemp2.Direction) < Math.PI / 2)
                {
                    XYZ pTemp1 = new XYZ(conn.Origin.X, conn.Origin.Y, 0);
                    XYZ pTemp2 = new XYZ(pt.X, pt.Y, 0);
                    double dDis = pTemp2.DistanceTo(pTemp1);
                    // With more than one end on a side, the last one iterated wins.
                    minC = conn;
                }
                else
                {
                    maxC = conn;
                }
            }

            if (null != minC && null != maxC)
            {
                lstRetCnns.Add(minC);
                lstRetCnns.Add(maxC);
            }

            return lstRetCnns;
        }

        /// <summary>
        /// 获得管线是否是立管
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="maxC"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static bool IsRiserMepCurve(string strId, MEPCurve mepCurve, out MEPCurve riserMep, out FamilyInstance famOtherIns)
        {
            riserMep = null;
            famOtherIns = null;
            try
            {
                LocationCurve lc = mepCurve.Location as LocationCurve;
                Curve curveTemp = lc.Curve;
                foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
                {
                    // A run counts as vertical when an end's direction is within m_dRiserTol of
                    // straight up or straight down.
                    if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, MepCurveSplitor.m_dRiserTol) ||
                        conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, MepCurveSplitor.m_dRiserTol))
                    {
                        // The family instance found here is the first connected one whose UniqueId
                        // is not strId, so when strId is the calling fitting, it is the fitting at
                        // the riser's other end.
                        List<Element> lstElements = GetMepConnectFamIns(mepCurve);
                        foreach (Element item in lstElements)
                        {
                            if (item.UniqueId != strId)
                            {
                                famOtherIns = item as FamilyInstance;
                                break;
                            }
                        }

                        // A vertical run with no other connected family instance gives false.
                        if (null != famOtherIns)
                        {
                            riserMep = mepCurve;
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// 获得管线是否是立管
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="maxC"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static bool IsRiserMepCurve(MEPCurve mepCurve)
        {
            try
            {
                // This overload uses only the vertical direction test and does not look at what
                // the run is connected to.
                foreach (Connector conn in mepCurve.ConnectorManager.Connectors)
                {
                    if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, MepCurveSplitor.m_dRiserTol) ||
                        conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, MepCurveSplitor.m_dRiserTol))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Element> GetMepConnectFamIns(MEPCurve mep)
        {
            // Every family instance attached to either end is collected, including fittings and
            // equipment, and an instance touching both ends appears twice.
            List<Element> lstRetCnns = new List<Element>();
            foreach (Connector conn in mep.ConnectorManager.Connectors)
            {
                foreach (Connector citem in conn.AllRefs)
                {
                    if (citem.Owner is FamilyInstance)
                    {
                        lstRetCnns.Add(citem.Owner);
                    }
                }
            }

            return lstRetCnns;
        }
    }
}
