/*
 * Connects an HVAC equipment family instance to a set of ducts in a Revit document. Both public
 * overloads check their input, collect the equipment's HVAC connectors and open a sub-transaction.
 * They then delegate to ConnectConnectorsToDucts (flex-duct bridging) or newDuctEquipment_2
 * (fittings, transitions or short straight ducts), pass any returned duct pairs to ConnectPipings,
 * and commit, rolling back on failure. Each matched duct is removed from the caller's list, so one
 * duct serves at most one equipment connector. The remaining private methods place, size, orient
 * and load the fittings those paths need.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.DataModel;
using ElementType = Autodesk.Revit.DB.ElementType;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Joins the equipment's free HVAC connectors to the given ducts with flex ducts. It throws
        /// when the ducts are null or empty, the instance is null, or the equipment has no HVAC
        /// connectors. It returns true when no duct pairs came back, and otherwise returns what
        /// ConnectPipings reports. Because it works in a SubTransaction, an outer Transaction must
        /// already be open on the document.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewBeatchDuctEquipment(FamilyInstance familyInstance, IList<Duct> ducts)
        {
            bool result = false;
            SubTransaction subTran = null;

            try
            {
                if (ducts == null || ducts.Count < 1 || familyInstance == null)
                {
                    throw new ArgumentNullException("数据为空", MessageCatalog.StringTable.m3miotXHVd(12));
                }
                // The document is taken from the first duct, so the equipment and every duct must
                // belong to that same document.
                Document doc = ducts[0].Document;

                IList<Connector> connectors = new ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainHvac);

                if (connectors == null || connectors.Count < 1)
                {
                    throw new Exception("所选设备连接件为空");
                }
                IList<HYPiping<Duct>> dpipeings = new List<HYPiping<Duct>>();

                subTran = new SubTransaction(doc);
                // The sub-transaction starts only after validation, so a validation throw leaves
                // subTran null and the finally block has nothing to undo.
                subTran.Start();

                dpipeings = ConnectConnectorsToDucts(connectors, ducts, doc);




                // An empty list still counts as success, because the fitting and flex-duct
                // connections were already made inside the helper.
                if (dpipeings != null && dpipeings.Count > 0)
                {
                    result = ConnectPipings(dpipeings, doc);
                }
                else
                {
                    result = true;
                }

                subTran.Commit();


                return result;
            }
            catch (Exception ex)
            {

                result = false;
                throw ex;
            }
            finally
            {
                // Commit sets the status to Committed; any exception before it leaves the
                // sub-transaction open, and rolling back here removes every duct and flex duct
                // created during the call.
                if (subTran != null && TransactionStatus.Committed != subTran.GetStatus())
                {
                    subTran.RollBack();
                }
            }
        }


        /// <summary>
        /// 设备连接风管 多
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="ducts"></param>
        /// <param name="UseFlexDuct"></param>
        /// <param name="dFlexLength"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewBeatchDuctEquipment(FamilyInstance familyInstance, IList<Duct> ducts, bool UseFlexDuct, double dFlexLength)
        {
            // Same validation, sub-transaction and rollback rules as the other overload. The
            // connection work goes to newDuctEquipment_2, which decides between flex joint
            // fittings and transitions from UseFlexDuct, and uses dFlexLength (in millimetres) for
            // the fitting's centre offset.
            bool result = false;
            SubTransaction subTran = null;

            try
            {
                if (ducts == null || ducts.Count < 1 || familyInstance == null)
                {
                    throw new ArgumentNullException("数据为空", MessageCatalog.StringTable.m3miotXHVd(12));
                }
                Document doc = ducts[0].Document;

                IList<Connector> connectors = new ConnectHelper().GetHYElementConnector(familyInstance, Domain.DomainHvac);

                if (connectors == null || connectors.Count < 1)
                {
                    throw new Exception("所选设备连接件为空");
                }
                IList<HYPiping<Duct>> dpipeings = new List<HYPiping<Duct>>();
                subTran = new SubTransaction(doc);
                subTran.Start();


                // Only newDuctEquipment_2's straight-duct case fills this list; every
                // fitting-based connection returns nothing, so the call then ends with result
                // true.
                dpipeings = newDuctEquipment_2(connectors, ducts, doc, UseFlexDuct, dFlexLength);


                if (dpipeings != null && dpipeings.Count > 0)
                {
                    result = ConnectPipings(dpipeings, doc);
                }
                else
                {
                    result = true;
                }
                subTran.Commit();
                return result;
            }
            catch (Exception ex)
            {
                result = false;
                throw ex;
            }
            finally
            {
                if (subTran != null && TransactionStatus.Committed != subTran.GetStatus())
                {
                    subTran.RollBack();
                }
            }
        }

        /// <summary>
        /// Works in two passes over the equipment connectors. The first pass pairs a connector only
        /// with a duct of the same duct system type; connectors it cannot pair are collected in
        /// disConnectors. The second pass retries those connectors against the ducts still left,
        /// without checking system type. Ducts are tried in list order and the first usable one
        /// wins.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IList<HYPiping<Duct>> ConnectConnectorsToDucts(IList<Connector> connectors, IList<Duct> ducts, Document doc)
        {
            IList<HYPiping<Duct>> reults = new List<HYPiping<Duct>>();

            // lastDucts is the caller's list object, not a copy, so every Remove below also
            // shrinks the list the caller passed in. Each Remove is followed by break, so the
            // enumerating foreach never advances over the changed list.
            IList<Duct> lastDucts = ducts;
            FamilyInstance fi = null;

            List<Connector> disConnectors = new List<Connector>();
            foreach (Connector conn in connectors)
            {
                XYZ origin = conn.Origin;

                fi = conn.Owner as FamilyInstance;

                bool hayGot = false;
                foreach (Duct duct in lastDucts)
                {
                    HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                    // A connector that is already connected never matches, so it falls through to
                    // disConnectors.
                    if (conn.DuctSystemType == pipe.GetConnectorPipingSystemType().ductSystemType && !conn.IsConnected)
                    {
                        // Different shapes (for example round equipment connector, rectangular
                        // duct) are joined straight from the connector to the duct end with a
                        // single flex duct.
                        if (conn.Shape != pipe.StartConnector.Connector.Shape)
                        {
                            // Prefers the duct end nearest the equipment connector; if that end is
                            // taken, the end from GetDistanceConnector is used instead.
                            Connector closeConnector = pipe.GetCloseConnector(conn.Origin, false);
                            if (closeConnector.IsConnected)
                            {
                                closeConnector = pipe.GetDistanceConnector(conn.Origin);
                            }
                            // Both duct ends taken: this duct cannot be used, so the next duct is
                            // tried.
                            if (closeConnector == null || closeConnector.IsConnected)
                            {
                                continue;
                            }
                            // The flex duct type is the flex-duct element whose name contains the
                            // connector's shape name from GetConnectorSharpName.
                            FlexDuctType type = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(conn)) as FlexDuctType;
                            FlexDuct flexDuct = doc.Create.NewFlexDuct(conn, closeConnector, type);

                            ApplySizeToFlexDuct(conn, flexDuct);

                            // The duct is consumed but not added to the result list, so
                            // ConnectPipings never sees it.
                            lastDucts.Remove(duct);
                            hayGot = true;
                            break;
                        }



                        // Same shapes: a new duct segment is built from the original duct as
                        // template, between the offset point of the connector and its origin
                        // scaled by 5, and the flex duct bridges the equipment to that segment.
                        XYZ origin1 = GetConnectorOffsetPoint(conn);
                        XYZ origin2 = GetScaledConnectorOrigin(conn, 5);

                        //创建风管
                        HYPiping<Duct> pipe1 = new HYPiping<Duct>(BradaDor.NewDuct(pipe.Piping, origin1, origin2));
                        // The flex duct attaches to the new segment's end nearest origin1, the end
                        // closer to the equipment side.
                        Connector closeConnector1 = pipe1.GetCloseConnector(origin1, false);


                        //创建软风管
                        FlexDuctType type1 = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(conn)) as FlexDuctType;
                        FlexDuct flexDuct1 = doc.Create.NewFlexDuct(conn, closeConnector1, type1);
                        ApplySizeToFlexDuct(conn, flexDuct1);


                        FindUnmatchedFlexDuctEnd(fi, flexDuct1);

                        // The original duct and the new segment are added as consecutive entries,
                        // so ConnectPipings receives them as a pair to join.
                        reults.Add(pipe);
                        reults.Add(pipe1);
                        lastDucts.Remove(duct);
                        hayGot = true;
                        break;
                    }
                }
                if (!hayGot)
                {
                    // Unmatched here (wrong system type, already connected, or no free duct end);
                    // retried in the second pass.
                    disConnectors.Add(conn);
                }
            }


            //离断开的最近的风管连接
            foreach (Connector conn in disConnectors)
            {
                // Kept separately because the new segment's far end is derived from this origin
                // below.
                XYZ distanceOrigin = conn.Origin;


                fi = conn.Owner as FamilyInstance;

                foreach (Duct duct in lastDucts)
                {
                    HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                    // Only shape difference and a free connector are checked; the duct system type
                    // is ignored in this pass.
                    if (conn.Shape != pipe.StartConnector.Connector.Shape && !conn.IsConnected)
                    {
                        Connector closeConnector = pipe.GetCloseConnector(conn.Origin, false);
                        if (closeConnector.IsConnected)
                        {
                            closeConnector = pipe.GetDistanceConnector(conn.Origin);
                        }
                        if (closeConnector == null || closeConnector.IsConnected)
                        {
                            continue;
                        }
                        FlexDuctType type = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(conn)) as FlexDuctType;
                        FlexDuct flexDuct = doc.Create.NewFlexDuct(conn, closeConnector, type);

                        ApplySizeToFlexDuct(conn, flexDuct);
                        lastDucts.Remove(duct);
                        break;
                    }
                    // Reached when the shapes match (or the flex-duct attempt was skipped by
                    // continue is not the case here) and the connector is still free.
                    if (!conn.IsConnected)
                    {

                        XYZ origin2= GetConnectorOffsetPoint(conn);

                        // The segment's second point comes from GetXYZByDistance with the
                        // connector origin, the offset point and 0.4, in Revit internal length
                        // units (feet).
                        XYZ origin1 = BradaDor.GetXYZByDistance(distanceOrigin, origin2, 0.4);

                        //创建风管
                        HYPiping<Duct> pipe1 = new HYPiping<Duct>(BradaDor.NewDuct(pipe.Piping, origin2, origin1));



                        // Here the segment runs from the offset point to origin1, and the flex
                        // duct attaches at the offset-point end.
                        Connector closeConnector1 = pipe1.GetCloseConnector(origin2, false);

                        //创建软风管
                        FlexDuctType type1 = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(conn)) as FlexDuctType;
                        FlexDuct flexDuct1 = doc.Create.NewFlexDuct(conn, closeConnector1, type1);

                        ApplySizeToFlexDuct(conn, flexDuct1);
                        FindUnmatchedFlexDuctEnd(fi, flexDuct1);

                        // As in the first pass, the duct pair goes to ConnectPipings via the
                        // result list.
                        reults.Add(pipe);
                        reults.Add(pipe1);
                        lastDucts.Remove(duct);
                        break;
                    }
                }
            }


            return reults;
        }

        /// <summary>
        /// Handles only connectors that are not yet connected, trying each remaining duct in order.
        /// A duct qualifies when AreConnectorsFacing accepts the equipment connector and the duct's
        /// free end. With UseFlexDuct, a flex joint fitting is placed through
        /// PlaceFittingAndConnect. Otherwise, equal dimensions and equal elevation produce a short
        /// straight duct, and anything else produces a transition fitting. Only the straight-duct
        /// case adds to the returned list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IList<HYPiping<Duct>> newDuctEquipment_2(IList<Connector> connectors, IList<Duct> ducts, Document doc, bool UseFlexDuct,double dFlexLength)
        {
            IList<HYPiping<Duct>> reults = new List<HYPiping<Duct>>();

            IList<Duct> lastDucts = ducts;
            FamilyInstance fi = null;

            foreach (Connector conn in connectors)
            {
                if (!conn.IsConnected)
                {
                    XYZ origin = conn.Origin;

                    fi = conn.Owner as FamilyInstance;

                    foreach (Duct duct in lastDucts)
                    {
                        HYPiping<Duct> pipe = new HYPiping<Duct>(duct);

                        // Nearest duct end first, falling back to GetDistanceConnector's end when
                        // the nearest is already connected.
                        Connector closeConnector = pipe.GetCloseConnector(conn.Origin, false);
                        if (closeConnector.IsConnected)
                        {
                            closeConnector = pipe.GetDistanceConnector(conn.Origin);
                        }

                        //判断风管和设备能否连接
                        if (AreConnectorsFacing(conn, closeConnector))
                        {

                            if (UseFlexDuct)
                            {
                                // Checked only after AreConnectorsFacing, so the null and
                                // connected test applies to whichever end was chosen above.
                                if (closeConnector == null || closeConnector.IsConnected)
                                {
                                    continue;
                                }

                                // Same shape: the flex joint fitting is chosen by the equipment's
                                // family name and connector shape, and the duct is connected
                                // without a shape transition.
                                if (HaveSameShape(conn, closeConnector))
                                {
                                    //判断偏移量相等时  新建一段软风管连接设备与风管
                                    if (fi.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).AsDouble()== pipe.GetOffSet())
                                    {
                                        // fi is passed as null because PlaceFittingAndConnect
                                        // creates the fitting instance itself. The duct end's
                                        // origin and connector tell it where the fitting's near
                                        // side must connect, and IsVerticalDuct picks the rotation
                                        // axis.
                                        FamilySymbol fs = SelectFittingSymbol(doc, ((ElementType)fi.Symbol).FamilyName, conn);
                                      bool shape= IsVerticalDuct(pipe.Piping);
                                        PlaceFittingAndConnect(shape,conn, doc, fs, null, fi, pipe, false, null, closeConnector.Origin, closeConnector, dFlexLength);
                                        lastDucts.Remove(duct);
                                        break;
                                    }
                                    FamilySymbol fs1 = SelectFittingSymbol(doc, ((ElementType)fi.Symbol).FamilyName, conn);
                                    bool shape1 = IsVerticalDuct(pipe.Piping);
                                    PlaceFittingAndConnect(shape1,conn, doc, fs1, null, fi, pipe, false, null, closeConnector.Origin, closeConnector, dFlexLength);
                                    lastDucts.Remove(duct);
                                    break;
                                }
                                else
                                {
                                    // Different shapes: a "FlexDuct" symbol is fetched through the
                                    // two-argument overload for the duct's transition, and the
                                    // joint fitting is placed with ifFlexDuct true.
                                    FamilySymbol fs1 = FindOrLoadFamilySymbol("FlexDuct", doc);
                                    List<XYZ> ss = new List<XYZ>();
                                    ss.Add(new XYZ(0.0, 0.0, 0.0));
                                    // One instance of that symbol is laid at the model origin on
                                    // the active view's level, and every element LayFamilyInstance
                                    // returns is deleted again before regenerating.
                                    foreach (Element item in new ConnectHelper().LayFamilyInstance(ss, fs1, doc.ActiveView.GenLevel, StructuralType.NonStructural, doc))
                                    {
                                        doc.Delete(item.Id);
                                    }
                                    doc.Regenerate();

                                    FamilySymbol fs = SelectFittingSymbol(doc, ((ElementType)fi.Symbol).FamilyName, conn);
                                    bool shape = IsVerticalDuct(pipe.Piping);
                                    PlaceFittingAndConnect(shape, conn, doc, fs, null, fi, pipe, true, fs1, closeConnector.Origin, closeConnector, dFlexLength);
                                    lastDucts.Remove(duct);
                                    break;
                                }


                            }
                            else
                            {
                                if (closeConnector == null || closeConnector.IsConnected)
                                {
                                    continue;
                                }

                                // The elevation test is exact double equality against the duct
                                // offset, so any tiny numeric difference sends the connection to
                                // the transition path.
                                if (HaveSameDimensions(conn, closeConnector) && fi.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).AsDouble() == pipe.GetOffSet())
                                {
                                    // The short duct runs from the connector origin to the origin
                                    // scaled by 2, and its end at p1 is connected directly to the
                                    // equipment connector.
                                    XYZ p1 = conn.Origin;
                                    XYZ p2 = GetScaledConnectorOrigin(conn, 2);
                                    HYPiping<Duct> pipe1 = new HYPiping<Duct>(BradaDor.NewDuct(pipe.Piping, p1, p2));
                                    pipe1.GetCloseConnector(p1, false).ConnectTo(conn);     
                                    reults.Add(pipe);
                                    reults.Add(pipe1);
                                    lastDucts.Remove(duct);
                                    break;
                                }

                                //利用转检件连接设备和风管
                                HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_DuctFitting);
                               
                                // Stays null when both connectors share a shape that is neither
                                // rectangular nor round.
                                string typeName1 = null;
                                //判断设备和风管的类型是否一致
                                if (conn.Shape == closeConnector.Shape)
                                {
                                    // Same shape: a rectangular or round transition family is
                                    // chosen; different shapes use the "FlexDuct" family.
                                    if (conn.Shape == ConnectorSharp.Rect)
                                    {
                                        typeName1 = "Rectangular Transition";
                                    }
                                    else if (conn.Shape == ConnectorSharp.Round)
                                    {
                                        typeName1 = "Round Transition";
                                    }
                                }
                                else
                                {
                                    typeName1 = "FlexDuct";
                                }
                                FamilySymbol fs1 = FindOrLoadFamilySymbol(typeName1, doc);

                                // When the duct already has the connector's shape, the loaded
                                // symbol goes through ChangeFirstTransition; otherwise it goes
                                // through ChangeFirstTYDF.
                                if (pipe.Shape == conn.Shape)
                                {
                                    pipe.ChangeFirstTransition(fs1);
                                }
                                else
                                {
                                    pipe.ChangeFirstTYDF(fs1);
                                }


                             
                                // Regenerates so the changed duct settings are in effect before
                                // Revit builds the transition between the duct end and the
                                // equipment connector.
                                doc.Regenerate();

                                doc.Create.NewTransitionFitting(closeConnector, conn);




                                // Moving the equipment along its connector's Z axis and straight
                                // back has zero net displacement; with the following Regenerate,
                                // Revit re-evaluates the equipment together with its new
                                // connections.
                                ElementTransformUtils.MoveElement(doc, fi.Id, conn.CoordinateSystem.BasisZ);
                                ElementTransformUtils.MoveElement(doc, fi.Id, -conn.CoordinateSystem.BasisZ);
                                doc.Regenerate();



                                lastDucts.Remove(duct);
                                break;
                            }



                        }


                    }
                }
            }

            return reults;
        }

       /// <summary>
       /// Returns true when the duct's two endpoints differ by less than 0.0001 in both X and Y, so
       /// the duct runs along Z. For example, (1,2,0)–(1,2,3) gives 0 and 0, which is vertical,
       /// while (0,0,0)–(0.001,0,5) gives an X difference of 0.001, which is not vertical. The
       /// duct's Location must be a LocationCurve.
       /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsVerticalDuct(Duct duct)
        {
            LocationCurve lc = duct.Location as LocationCurve;

            double x = lc.Curve.GetHYEndPoint(0).X - lc.Curve.GetHYEndPoint(1).X;
            double y = lc.Curve.GetHYEndPoint(0).Y - lc.Curve.GetHYEndPoint(1).Y;

            if (System.Math.Abs(x) < 0.0001 && System.Math.Abs(y) < 0.0001)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设备连接风管 新建风管
        /// </summary>
        /// <param name="sideSelect">风管是否竖直</param>
        /// <param name="conn"></param>
        /// <param name="doc"></param>
        /// <param name="familySymbol">软风管/渐变管</param>
        /// <param name="fi"></param>
        /// <param name="fi1"></param>
        /// <param name="duct"></param>
        /// <param name="ifFlexDuct"></param>
        /// <param name="transitionFs"></param>
        /// <param name="p2"></param>
        /// <param name="cc1"></param>
        /// <param name="dFlexLength"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PlaceFittingAndConnect(bool sideSelect, Connector conn, Document doc, FamilySymbol familySymbol,FamilyInstance fi, FamilyInstance fi1,HYPiping<Duct> duct,bool  ifFlexDuct,FamilySymbol transitionFs,XYZ p2,Connector cc1,double dFlexLength)
        {
            // The rotation axis through the connector origin is the Y direction for a vertical
            // duct and the Z direction otherwise; CreatObmeMex builds it from that point and
            // direction.
            ConnectHelper connectHelper = new ConnectHelper();
            Line l = null;



            if (sideSelect)
            {
                l = doc.CreatObmeMex(conn.Origin, new XYZ(0.0, 1.0, 0.0), false);
                
            }
            else
            {
                l = doc.CreatObmeMex(conn.Origin, new XYZ(0.0, 0.0, 1.0), false);

                
            }

         

            List<XYZ> locations = new List<XYZ>();
            locations.Add(conn.Origin);

            // The fitting is placed at the equipment connector's origin with the equipment
            // (conn.Owner) as host, and the fi parameter is then overwritten with the first
            // created instance.
            Autodesk.Revit.Creation.FamilyInstanceCreationData data1 = new Autodesk.Revit.Creation.FamilyInstanceCreationData(conn.Origin, familySymbol, conn.Owner, StructuralType.NonStructural);
            List<Autodesk.Revit.Creation.FamilyInstanceCreationData> fica = new List<Autodesk.Revit.Creation.FamilyInstanceCreationData>();
            fica.Add(data1);

            fi=doc.GetElement(doc.Create.NewFamilyInstances2(fica).ToList().FirstOrDefault()) as FamilyInstance;
            doc.Regenerate();
           
            //重置测径和中心偏移
            Parameter parameter;
            // Each fitting connector takes the equipment connector's size, but only where the
            // shape names match, per CopyConnectorSize.
            foreach (Connector item in BradaDor.GetElementAllConnector(fi))
            {
                CopyConnectorSize(item, conn);
            }
            parameter = fi.GetParameter("测径(Ømm)");

            // The centre offset is set only if the parameter exists and is writable, converting
            // dFlexLength from mm to feet; for example, 150 mm becomes about 0.492 ft.
            parameter = fi.GetParameter("中心偏移");
            if (parameter!= null && !parameter.IsReadOnly)
            {
                fi.GetParameter("中心偏移").Set(NumbericTools.mmToFeet(dFlexLength));
            }

            // v is the duct's unit direction from start to end, and AngleTo returns its unsigned
            // angle to the X axis in the range [0, π], so the sign of the turn is unknown.
            XYZ v = (duct.EndConnector.Origin- duct.StartConnector.Origin).Normalize();

            double angle = v.AngleTo(new XYZ(1.0, 0.0, 0.0));

            ElementTransformUtils.RotateElement(doc, fi.Id, l, -angle);

  
            IList<Connector> conns = connectHelper.GetHYElementConnector(fi, Domain.DomainHvac);
            // If the fitting's first connector is not parallel to v after the first turn, the turn
            // went the wrong way. Rotating again by -(2π − 2·angle) makes the total -(2π − angle),
            // the same as +angle. For example, angle π/2 gives first -π/2, then -π, for a total of
            // -3π/2, which equals +π/2.
            if (!v.IsAlmostEqualTo(conns[0].CoordinateSystem.BasisZ, 0.0001) && !v.IsAlmostEqualTo(-conns[0].CoordinateSystem.BasisZ, 0.0001))
            {
                angle = System.Math.PI * 2 - 2 * angle;
                ElementTransformUtils.RotateElement(doc, fi.Id, l, -angle);

            }
            // Both branches connect the fitting's connector nearest p2 to the duct end cc1 and its
            // farthest connector to the equipment, add a transition at cc1, and move the fitting
            // up 1 ft and back. Only the flex case first applies transitionFs to the duct.
            if (ifFlexDuct)
            {
                duct.ChangeFirstTYDF(transitionFs);
                conns.GetNearestConnector(p2).ConnectTo(cc1);
                conns.GetFarestConnector(p2).ConnectTo(conn);
                doc.Create.NewTransitionFitting(cc1, conns.GetNearestConnector(p2));
                ElementTransformUtils.MoveElement(doc, fi.Id, new XYZ(0.0, 0.0, 1.0));
                ElementTransformUtils.MoveElement(doc, fi.Id, new XYZ(0.0, 0.0, -1.0));
            }
            else
            {
                conns.GetNearestConnector(p2).ConnectTo(cc1);
                conns.GetFarestConnector(p2).ConnectTo(conn);
                doc.Create.NewTransitionFitting(cc1, conns.GetNearestConnector(p2));
                ElementTransformUtils.MoveElement(doc, fi.Id, new XYZ(0.0, 0.0, 1.0));
                ElementTransformUtils.MoveElement(doc, fi.Id, new XYZ(0.0, 0.0, -1.0));
            }

            doc.Regenerate();//大小头对齐
        }

        /// <summary>
        /// 连接件信息重置
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyConnectorSize(Connector c1, Connector c2)
        {

            // Copies size from c2 onto c1 only when both shape names are equal; otherwise c1 is
            // left unchanged. "Round" copies the radius, and every other shape name copies width
            // and height.
            string shapeNmae1 = BradaDor.GetConnectorSharpName(c1);

            string shapeNmae2 = BradaDor.GetConnectorSharpName(c2);

            if (shapeNmae1 != shapeNmae2)
            {
                return;
            }

            if(shapeNmae1== "Round")
            {
                c1.Radius = c2.Radius;
            }
            else
            {
                c1.Width = c2.Width;
                c1.Height = c2.Height;
            }

        }

        /// <summary>
        /// Returns true when the parameter is missing, read-only, or does not store a double, so a
        /// false result means a double value can be set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsParameterNotWritable(FamilyInstance fa, string str)
        {
            Parameter p1 = fa.GetParameter(str);
            if (p1 == null || p1.IsReadOnly || p1.StorageType != StorageType.Double)
            {
                return true;
            }
            return false;

        }


        /// <summary>
        /// 加载软风管族类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ST"></param>
        /// <param name="cc"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FamilySymbol SelectFittingSymbol(Document doc, string ST, Connector cc)
        {
            // A connector shape of "Rect" or the family name "风管软接头" selects family "方形";
            // otherwise "Round" or "风管软管接头" selects "圆形". Both use the same string-table type
            // name. If neither test holds, both names stay empty.
            SpaceFamilyDataReader sfdr = new SpaceFamilyDataReader();
            string familyName = "";

            string typeName = "";
            if (ST == "风管软接头" || BradaDor.GetConnectorSharpName(cc) == "Rect")
            {
                familyName = "方形";
                typeName = MessageCatalog.StringTable.m3miotXHVd(7838);
            }
            else if (ST == "风管软管接头" || BradaDor.GetConnectorSharpName(cc) == "Round")
            {
                familyName = "圆形";
                typeName = MessageCatalog.StringTable.m3miotXHVd(7838);
            }


            return FindOrLoadFamilySymbol(familyName, typeName, doc);
        }

        /// <summary>
        /// 加载族类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="typeName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FamilySymbol FindOrLoadFamilySymbol(string fileName, string typeName, Document doc)
        {
            // Looks for a duct-accessory symbol whose family name contains fileName and loads the
            // family from disk only when none is found. The result is null if loading fails.
            FamilySymbol fsResult;

            FamilySymbol resultFs = null;
            foreach (Element ee in HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctAccessory))
            {
                // The loop does not stop at a match, so when several families contain fileName,
                // the last one enumerated is returned.
                if (((ee as FamilySymbol).Family as Family).Name.Contains(fileName))
                {
                    resultFs = ee as FamilySymbol;
                }
            }


            if (resultFs == null)
            {
                SubTransaction subTran = null;
                try
                {
                    // The path is built from the product's family folder, the document's Revit
                    // version folder, a string-table subfolder and fileName plus a string-table
                    // suffix.
                    string familyPath = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), MessageCatalog.StringTable.m3miotXHVd(7878), fileName + MessageCatalog.StringTable.m3miotXHVd(4164));

                    subTran = new SubTransaction(doc);
                    subTran.Start();

                    // Loading runs in its own sub-transaction, so the caller must already be
                    // inside an open transaction.
                    doc.LoadFamilySymbol(familyPath, typeName, out fsResult);
                    resultFs = fsResult;

                    subTran.Commit();

                }
                catch (Exception ex)
                {
                    // Load exceptions are swallowed here; resultFs then stays as it was, and the
                    // finally block rolls back the uncommitted sub-transaction.
                    ex.ToString();
                }
                finally
                {
                    if (subTran != null && subTran.GetStatus() != TransactionStatus.Committed)
                    {
                        subTran.RollBack();
                    }
                }
            }
            return resultFs;
        }
    }
}
