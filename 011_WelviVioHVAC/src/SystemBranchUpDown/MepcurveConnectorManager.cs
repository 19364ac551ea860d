/*
 * Helper and extension methods for finding connectors on duct and pipe runs and on the fittings
 * between them. Some pick a run's end by plan distance, by side relative to a direction point, or
 * by exact position; MepCurveSplitor uses the position match to find the ends created at a cut.
 * Others start from one connector of a fitting and gather the run connectors attached to its other
 * connectors. The Document overload of GetFamConnectMepConnectors passes non-run neighbours to
 * IfPipeFitting, which deletes straight two-connector fittings, so it changes the model and needs
 * an open transaction. The vertical filters share MepCurveSplitor.m_dRiserTol.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC.SystemBranchUpDown
{
    /// <summary>
    /// 管线首尾端管理类
    /// </summary>
    public static class MepcurveConnectorManager
    {
        /// <summary>
        /// 获得凸起或下降时管线的可使用端点
        /// </summary>
        /// <param name="mepElem"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static Connector GetNearPointConnector(this MEPCurve mepElem, XYZ pt, out double dMinDis)
        {
            // A null element or point gives null and a distance of -1.
            if (null == mepElem || null == pt)
            {
                dMinDis = -1;
                return null;
            }

            double dMin = double.MaxValue;
            Connector connectorNear = null;
            ConnectorSetIterator connectorSetIte = mepElem.ConnectorManager.Connectors.ForwardIterator();
            while (connectorSetIte.MoveNext())
            {
                Connector connector = connectorSetIte.Current as Connector;
                if (null != connector)
                {
                    // Distance is measured in plan with Z dropped. On a vertical run both ends are
                    // equally far, for example 5 from pt (3,4,10) for ends (0,0,0) and (0,0,20),
                    // and the strict comparison keeps the first one.
                    XYZ pTemp1 = new XYZ(connector.Origin.X, connector.Origin.Y, 0);
                    XYZ pTemp2 = new XYZ(pt.X, pt.Y, 0);
                    double dDis = pTemp2.DistanceTo(pTemp1);
                    if (dDis < dMin)
                    {
                        dMin = dDis;
                        connectorNear = connector;
                    }
                }
            }

            dMinDis = dMin;
            return connectorNear;
        }

        /// <summary>
        /// 获得凸起或下降时管线的可使用端点
        /// </summary>
        /// <param name="mepElem"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static Connector GetLiftNearPointConnector(this MEPCurve mepElem, XYZ pt, XYZ directPoint)
        {
            if (null == mepElem || null == pt)
            {
                return null;
            }

            Connector connectorNear = null;
            Line lineTemp1 = Line.CreateBound(pt, directPoint);
            ConnectorSetIterator connectorSetIte = mepElem.ConnectorManager.Connectors.ForwardIterator();
            while (connectorSetIte.MoveNext())
            {
                Connector connector = connectorSetIte.Current as Connector;
                Line lineTemp2 = Line.CreateBound(connector.Origin, pt);
                // This uses the same side test as GetLiftNearMostConnectorAtPoint and returns the
                // first end lying on the side away from directPoint.
                if (lineTemp1.Direction.AngleTo(lineTemp2.Direction) < Math.PI / 2)
                {
                    XYZ pTemp1 = new XYZ(connector.Origin.X, connector.Origin.Y, 0);
                    XYZ pTemp2 = new XYZ(pt.X, pt.Y, 0);
                    double dDis = pTemp2.DistanceTo(pTemp1);
                    connectorNear = connector;
                    break;
                }
            }

            return connectorNear;
        }

        /// <summary>
        /// 获得打断管线可使用端点
        /// </summary>
        /// <param name="mepElem"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static Connector GetBreakNearPointConnector(MEPCurve mepElem, XYZ pt, XYZ directPoint)
        {
            if (null == mepElem || null == pt)
            {
                return null;
            }

            Connector connectorNear = null;
            ConnectorSetIterator connectorSetIte = mepElem.ConnectorManager.Connectors.ForwardIterator();
            while (connectorSetIte.MoveNext())
            {
                Connector connector = connectorSetIte.Current as Connector;
                // An end must coincide with pt within the default IsAlmostEqualTo tolerance, so it
                // only matches once the run has been resized to end there; otherwise null is
                // returned.
                if (connector.Origin.IsAlmostEqualTo(pt))
                {
                    connectorNear = connector;
                    break;
                }
            }

            return connectorNear;
        }

        /// <summary>
        /// 获得可连接的管道和风管可连接的端点
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static Connector GetConnectConnector(this Connector connector)
        {
            Connector connectNear = null;
            // An unconnected or null connector gives null.
            if (null != connector && connector.IsConnected)
            {
                ConnectorSetIterator iteConnector = connector.AllRefs.ForwardIterator();
                while (iteConnector.MoveNext())
                {
                    Connector connectorTemp = iteConnector.Current as Connector;
                    if (null != connectorTemp)
                    {
                        // References owned by the same element as the given connector are skipped,
                        // so the result always belongs to a neighbouring element.
                        if (connectorTemp.Owner.UniqueId == connector.Owner.UniqueId)
                        {
                            continue;
                        }

                        // The first neighbouring connector of type End, Curve or Physical is
                        // returned.
                        if (connectorTemp.ConnectorType == ConnectorType.End
                            || connectorTemp.ConnectorType == ConnectorType.Curve
                            || connectorTemp.ConnectorType == ConnectorType.Physical)
                        {
                            connectNear = connectorTemp;
                            break;
                        }
                    }
                }
            }

            return connectNear;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static void DisConnect(this Connector connF, Connector connS)
        {
            connF.DisconnectFrom(connS);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> GetFamConnectMepConnectors(this Connector famConn)
        {
            List<Connector> lstRetConn = new List<Connector>();
            // Connectors facing the same direction as famConn, including famConn itself, are
            // skipped. On a four-way fitting with famConn facing +Z, only the connectors facing
            // -Z, +X and -X are walked for attached runs.
            FamilyInstance fam = famConn.Owner as FamilyInstance;
            foreach (Connector conn in fam.MEPModel.ConnectorManager.Connectors)
            {
                if (!famConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(conn.CoordinateSystem.BasisZ))
                {
                    foreach (Connector item in conn.AllRefs)
                    {
                        if (null != item)
                        {
                            if (item.Owner is MEPCurve)
                            {
                                lstRetConn.Add(item);
                            }
                        }
                    }
                }
            }

            return lstRetConn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> GetFamConnectMepConnectors(this Connector famConn, Document doc)
        {
            List<Connector> lstRetConn = new List<Connector>();
            FamilyInstance fam = famConn.Owner as FamilyInstance;
            foreach (Connector conn in fam.MEPModel.ConnectorManager.Connectors)
            {
                if (!famConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(conn.CoordinateSystem.BasisZ))
                {
                    foreach (Connector item in conn.AllRefs)
                    {
                        if (null != item)
                        {
                            // Ducts and pipes attached directly are taken as they are; every other
                            // neighbour goes to IfPipeFitting, which may delete it and return the
                            // runs beyond it instead.
                            if (item.Owner is Autodesk.Revit.DB.Mechanical.Duct || item.Owner is Autodesk.Revit.DB.Plumbing.Pipe)
                            {
                                lstRetConn.Add(item);
                                continue;
                            }
                        }

                        IfPipeFitting(conn, item, lstRetConn, doc);
                    }
                }
            }

            return lstRetConn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> IfPipeFitting(Connector item, Connector itemSub, List<Connector> lstRetConn, Document doc)
        {
            // intPar holds the id of the fitting the walk started from. That fitting is also
            // attached to itemSub, and this id stops it from being treated as a second straight
            // fitting.
            int intPar = 0;

            // Acts only when itemSub belongs to a pipe or duct fitting with exactly two connectors
            // whose directions are parallel, that is, a straight inline fitting.
            if (itemSub.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting
                || itemSub.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
            {
                if ((itemSub.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.Size == 2)
                {
                    ConnectorSetIterator connIter = (itemSub.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    List<XYZ> lstDir = new List<XYZ>();
                    while (connIter.MoveNext())
                    {
                        Connector cont = connIter.Current as Connector;
                        lstDir.Add(cont.CoordinateSystem.BasisZ);
                    }

                    // IsParallelTo also accepts opposite directions, which is how the two ends of
                    // a straight fitting normally face.
                    if (lstDir[0].IsParallelTo(lstDir[1]))
                    {
                        intPar = item.Owner.Id.IntegerValue;
                        // itemSub's connected runs are gathered before it is deleted below.
                        ConnectorSetIterator connSubIter = (itemSub.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                        while (connSubIter.MoveNext())
                        {
                            Connector connt = connSubIter.Current as Connector;
                            if (null != connt)
                            {
                                foreach (Connector citem in connt.AllRefs)
                                {
                                    if (null != citem)
                                    {
                                        // Runs attached to either side of itemSub go straight into
                                        // the result.
                                        if (citem.Owner is MEPCurve)
                                        {
                                            lstRetConn.Add(citem);
                                        }
                                        else
                                        {
                                            // A second straight two-connector fitting chained
                                            // beyond itemSub is followed one more level: its runs
                                            // are collected and it is deleted. A third fitting in
                                            // the chain is not followed.
                                            if (citem.Owner.Id.IntegerValue != intPar 
                                                && (citem.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting
                                                || citem.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting))
                                            {
                                                if ((citem.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.Size == 2)
                                                {
                                                    ConnectorSetIterator itemIter = (citem.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                                                    List<XYZ> lstDirs = new List<XYZ>();
                                                    while (itemIter.MoveNext())
                                                    {
                                                        Connector cont = itemIter.Current as Connector;
                                                        lstDirs.Add(cont.CoordinateSystem.BasisZ);
                                                    }

                                                    if (lstDirs[0].IsParallelTo(lstDirs[1]))
                                                    {
                                                        ConnectorSetIterator connItemIter = (citem.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                                                        while (connItemIter.MoveNext())
                                                        {
                                                            Connector connto = connItemIter.Current as Connector;
                                                            if (null != connto)
                                                            {
                                                                foreach (Connector ctItem in connto.AllRefs)
                                                                {
                                                                    if (null != ctItem)
                                                                    {
                                                                        if (ctItem.Owner is MEPCurve)
                                                                        {
                                                                            lstRetConn.Add(ctItem);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Deletion comes after the runs' connectors are
                                                        // collected; those connectors belong to runs, which
                                                        // are not deleted.
                                                        doc.Delete(citem.Owner.Id);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The straight fitting is removed, so the collected runs are left
                        // unconnected at the ends that met it.
                        doc.Delete(itemSub.Owner.Id);
                    }
                }
            }
            // The list passed in is filled and returned, so callers may use either reference.
            return lstRetConn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static List<Connector> GetFamConnectNotRiserMepConnectors(this FamilyInstance famIns)
        {
            List<Connector> lstRetConn = new List<Connector>();
            // Every connector of the instance is walked, and attached runs whose end direction is
            // not vertical within m_dRiserTol are kept, which leaves out risers.
            foreach (Connector conn in famIns.MEPModel.ConnectorManager.Connectors)
            {
                foreach (Connector item in conn.AllRefs)
                {
                    if (item.Owner is MEPCurve
                        && !item.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, MepCurveSplitor.m_dRiserTol)
                        && !item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, MepCurveSplitor.m_dRiserTol))
                        lstRetConn.Add(item);
                }
            }

            return lstRetConn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static Connector GetZValueEqualConnector(double dZ, ConnectorSet setConn)
        {
            foreach (Connector item in setConn)
            {
                // The first connector whose Z is within 1e-7 of dZ is returned; for example, dZ
                // 10.0 matches an origin at Z 10.00000005, and no match gives null.
                if (Math.Abs(item.Origin.Z - dZ) < 0.0000001)
                {
                    return item;
                }
            }

            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)] /*不被内联*/
        public static bool IsFamConnectRiserPipe(FamilyInstance famIns, out MEPCurve riserMep, out FamilyInstance famOtherIns)
        {
            riserMep = null;
            famOtherIns = null;
            try
            {
                // The first reference found on any connector decides the result, because the inner
                // loop returns on its first pass.
                foreach (Connector conn in famIns.MEPModel.ConnectorManager.Connectors)
                {
                    bool bRet = false;
                    foreach (Connector item in conn.AllRefs)
                    {
                        // If that reference is not owned by a run, mep is null, and
                        // IsRiserMepCurve catches the resulting exception and returns false.
                        MEPCurve mep = item.Owner as MEPCurve;
                        // Passing this instance's UniqueId makes famOtherIns the fitting at the
                        // riser's far end rather than this one.
                        bRet = MepCurveSplitor.IsRiserMepCurve(famIns.UniqueId, mep, out riserMep, out famOtherIns);
                        return bRet;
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
        public static Connector GetMepOtherEndConnector(this MEPCurve mepCurve, Connector conn)
        {
            // The first connector whose Id differs from conn's is returned, which on a two-ended
            // run is the opposite end; a run with only conn's end gives null.
            foreach (Connector item in mepCurve.ConnectorManager.Connectors)
            {
                if (item.Id != conn.Id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
