/*
 * Connects a Revit duct to an air terminal by building short duct segments from the terminal's
 * connector and joining them with elbow, takeoff or flex duct fittings. The two public entry
 * points start the same way: a line from the terminal connector origin to the point
 * GetConnectorOffsetPoint gives is intersected with the duct's connector-to-connector line, and
 * the result picks the case. ConnectAirTerminalByElbow reports failure through its ref message and
 * a false result. DuctConnectAirTerminalTakeOff runs inside a SubTransaction that the finally
 * block rolls back unless committed, and it rethrows errors. New ducts get their size and level
 * from ApplyConnectorSize before Regenerate, so their connectors are current when fittings are
 * made.
 */
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Electrical;
using Document = Autodesk.Revit.DB.Document;
using FamilySymbol = Autodesk.Revit.DB.FamilySymbol;
using Line = Autodesk.Revit.DB.Line;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        #region Params
        /// <summary>
        /// 通过弯头连接风管和风口
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        /// <param name="connMSG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConnectAirTerminalByElbow( Duct duct, FamilyInstance airTerminal, ref string connMSG )
        {
            // Stays false until a fitting or duct is created; each early return hands back false
            // with connMSG set, while the catch below turns any exception into false without
            // setting a message.
            bool res = false;

            try
            {
                Document doc = duct.Document;

                // 找到风口的有效连接件
                Connector airTerminalConn = GetValidConnector( airTerminal );

                // 通过风口的有效连接件构造一条延长线
                HYPiping<Duct> hyDucts = new HYPiping< Duct >(duct);
                // Two points are kept: the terminal connector origin and its offset point. They
                // give the segment intersected with the duct, and later the ObmeMex line for the
                // non-vertical case.
                IList<XYZ> XYZList = new List<XYZ>();
                XYZList.Add( airTerminalConn.Origin );
                XYZList.Add( GetConnectorOffsetPoint( airTerminalConn ) );
                Curve airTerminalCurve = XYZList[0].HYGetBound(XYZList[1]);
                // The duct centerline runs from start to end connector origin, so it is bounded to
                // the duct's length.
                Curve hyDuctsCurve = hyDucts.StartConnector.Origin.HYGetBound(hyDucts.EndConnector.Origin);
                // The 0.01 tolerance is in Revit internal units (feet). The vertical branch
                // returns an error if the point is null. In the non-collinear side branch a null
                // point is dereferenced, which throws, so the catch returns false.
                XYZ centerPoint = GetIntersectionWithinTolerance(hyDuctsCurve, airTerminalCurve, 0.01);


                // The vertical case covers a connector facing straight up or down within 0.0001.
                // For example, a ceiling diffuser with BasisZ (0,0,-1) takes this branch; any
                // sideways-facing connector goes to the else branch.
                if (airTerminalConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1), 0.0001) || airTerminalConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1), 0.0001))
                {
                    if (centerPoint == null)
                    {
                        connMSG = "风口延长线不在风管中心线上。";
                        return res;
                    }
                    // An already connected terminal is rejected before anything is created, so no
                    // second duct is attached to it.
                    if (airTerminalConn.IsConnected)
                    {
                        connMSG = "风口已经与风管连接，请重新选择风口。";
                        return res;
                    }
                    // The unit vector from the connector origin to the intersection must equal the
                    // connector's BasisZ within 0.001, so the duct must lie in front of the
                    // connector face. Connector at z=10 facing (0,0,1) with the duct at z=12 gives
                    // (0,0,1) and passes; a duct at z=8 gives (0,0,-1) and fails.
                    if ( !centerPoint.Subtract(airTerminalConn.Origin).Normalize().IsAlmostEqualTo( airTerminalConn.CoordinateSystem.BasisZ, 0.001 ) )
                    {
                        connMSG = "风口方向与风管中心线垂直，无法与风管连接。";
                        return res;
                    }
                    // The new duct runs from the point on the main duct to the terminal and is
                    // built from hyDucts.Piping.
                    Duct newDuct = BradaDor.NewDuct(hyDucts.Piping, centerPoint, airTerminalConn.Origin);
                    ApplyConnectorSize(airTerminalConn, newDuct);
                    // Regenerate after sizing so the new duct's connectors carry the updated size
                    // and position before they are searched and connected.
                    doc.Regenerate();
                    ConnectDuctToNearConnector(airTerminalConn, newDuct);
                    HYPiping< Duct > newHyDucts = new HYPiping< Duct >(newDuct);
                    // Both connectors nearest centerPoint are fetched: the main duct's end and the
                    // new duct's start. The elbow needs the main duct's end to be free, so a
                    // connected end stops here with a message.
                    Connector hyDuctsConnector = hyDucts.GetCloseConnector(centerPoint, false);
                    Connector newHyDuctsConnector = newHyDucts.GetCloseConnector(centerPoint, false);
                    if (hyDuctsConnector == null || hyDuctsConnector.IsConnected)
                    {
                        connMSG = "风管创建失败。";
                        return res;
                    }
                    if (newHyDuctsConnector == null)
                    {
                        connMSG = "风管创建失败。";
                        return res;
                    }
                    // NewElbowFitting is the Revit API call that joins the two connectors with an
                    // elbow; if it throws, the catch returns false.
                    doc.Create.NewElbowFitting(hyDuctsConnector, newHyDuctsConnector);
                    res = true;
                }
                // 带高度的判断
                else
                {
                    // z方向比较大，不能做出来
                    double ductHeight = hyDucts.GetOffSet();
                    double airHeight = airTerminalConn.Origin.Z;
                    // The allowed height gap equals 3 / 304.8 feet, the value MillimetersToFeet(3)
                    // would give; anything larger stops with a message.
                    if (Math.Abs(ductHeight - airHeight) > 0.00984251968503937)
                    {
                        connMSG = "风口高度与风管高度相差过大。";
                        return res;
                    }
                    // The terminal segment and the duct centerline are wrapped the same way so
                    // IsLineOnLine can compare them.
                    ObmeMex airLine = new ObmeMex(XYZList[0],XYZList[1]);
                    ObmeMex ductLine = new ObmeMex(hyDucts.StartConnector.Origin, hyDucts.EndConnector.Origin);

                    // Collinear case: the terminal points along the duct axis, so a straight duct
                    // runs from the terminal to the duct's nearest end and no fitting is made.
                    if (airLine.IsLineOnLine(ductLine.Line))
                    {
                        // Only an exact height match passes here, which is stricter than the
                        // tolerance above; a 0.001 ft difference passes that check but is rejected
                        // here.
                        if (Math.Abs(ductHeight - airHeight) != 0)
                        {
                            connMSG = "风口高度与风管高度相差过大。";
                            return res;
                        }
                        Connector ductConnectorClose = hyDucts.GetCloseConnector(airTerminalConn.Origin, false);
                        // The terminal must face the duct end head on: a duct end with BasisZ
                        // (1,0,0) needs a terminal BasisZ of (-1,0,0).
                        if (!airTerminalConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(ductConnectorClose.CoordinateSystem.BasisZ * -1, 0.001 ))
                        {
                            connMSG = "风口方向与风管中心线垂直，无法与风管连接。";
                            return res;
                        }
                        // In this branch the new duct is only created and sized; res becomes true
                        // without a ConnectTo or fitting call.
                        Duct newDuct = BradaDor.NewDuct(hyDucts.Piping, airTerminalConn.Origin, ductConnectorClose.Origin);
                        ApplyConnectorSize(airTerminalConn, newDuct);
                        res = true;
                    }
                    else
                    {
                        // Non-collinear side case: the same front-of-face check and elbow build as
                        // the vertical branch.
                        if (!centerPoint.Subtract(airTerminalConn.Origin).Normalize().IsAlmostEqualTo(airTerminalConn.CoordinateSystem.BasisZ, 0.001))
                        {
                            connMSG = "风口方向与风管中心线垂直，无法与风管连接。";
                            return res;
                        }
                        Duct newDuct = BradaDor.NewDuct(hyDucts.Piping, centerPoint, airTerminalConn.Origin);
                        ApplyConnectorSize(airTerminalConn, newDuct);
                        doc.Regenerate();
                        ConnectDuctToNearConnector(airTerminalConn, newDuct);
                        HYPiping< Duct > newHyDucts = new HYPiping< Duct >(newDuct);
                        Connector hyDuctsConnector = hyDucts.GetCloseConnector(centerPoint, false);
                        Connector newHyDuctsConnector = newHyDucts.GetCloseConnector(centerPoint, false);
                        if (hyDuctsConnector == null || hyDuctsConnector.IsConnected)
                        {
                            connMSG = "风管创建失败。";
                            return res;
                        }
                        if (newHyDuctsConnector == null)
                        {
                            connMSG = "风管创建失败。";
                            return res;
                        }
                        doc.Create.NewElbowFitting(hyDuctsConnector, newHyDuctsConnector);
                        res = true;
                    }

                }
            }
            catch(Exception e)
            {
                res = false;
                return res;
            }
            return res;
        }

        /// <summary>
        /// Inside its own SubTransaction, creates a rigid duct from center to a point 100 mm in
        /// front of the terminal connector, moves it with MovePiping, then joins the terminal and
        /// the rigid duct's nearer end with a flex duct. It returns the rigid duct.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Duct ConnectFlexDuct( Document doc, XYZ center, Connector airTerminalConn, HYPiping< Duct > hyDucts )
        {
            Duct flexDuct = null;
            SubTransaction trans = null;
            try
            {

                trans = new SubTransaction(doc);
                trans.Start();
                HYRotateFamilyInstance hyOffsetFamilyInstance = new HYRotateFamilyInstance();
                double length = UnitConvert.CovertToAPI(100, DisplayUnitType.DUT_MILLIMETERS);
                // Example: origin (0,0,10), BasisZ (0,0,-1) and 100 mm converted to about 0.328 ft
                // give a centerPoint of (0,0,9.672).
                XYZ centerPoint = airTerminalConn.Origin + airTerminalConn.CoordinateSystem.BasisZ * length;
                // The flex duct type is found by GetContainNameElement among flex duct curve
                // category elements, using the connector's shape name; a failed cast leaves it
                // null.
                FlexDuctType flexDuctType = BradaDor.GetContainNameElement(HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_FlexDuctCurves), BradaDor.GetConnectorSharpName(airTerminalConn)) as FlexDuctType;
                flexDuct = BradaDor.NewDuct(hyDucts.Piping, center, centerPoint);
                ApplyConnectorSize(airTerminalConn, flexDuct);
                hyOffsetFamilyInstance.MovePiping(flexDuct);
                Connector flexDuctConnector = new HYPiping<Duct>(flexDuct).GetCloseConnector(airTerminalConn.Origin, false);
                FlexDuct newFlexDuct = doc.Create.NewFlexDuct(airTerminalConn, flexDuctConnector, flexDuctType);
                // The flex duct is sized from the terminal connector, then Regenerate runs before
                // Commit so the model is current when the sub-transaction closes.
                ApplySizeToFlexDuct(airTerminalConn, newFlexDuct);
                doc.Regenerate();
                trans.Commit();
                return flexDuct;
            }
            catch(Exception e)
            {
                // The exception is rethrown after the finally block has rolled the sub-transaction
                // back.
                throw e;
            }
            finally
            {
                // Roll back unless Commit already ran, so a failure at any step removes both the
                // rigid and the flex duct.
                TransactionStatus transStatus = TransactionStatus.Uninitialized;
                transStatus = trans.GetStatus();
                if(TransactionStatus.Committed != transStatus)
                {
                    trans.RollBack();
                }
            }
     
        }

        /// <summary>
        /// Walks every connector of the flex duct and connects each one whose origin lies within
        /// 1e-05 of the terminal connector origin. If none match, nothing happens; without a
        /// ConnectorManager it returns at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectFlexDuctTo( FlexDuct flexDuct, Connector airTerminalConn )
        {
            ConnectorManager conManager = flexDuct.ConnectorManager;
            if(null == conManager)
            {
                return ;
            }
            ConnectorSetIterator conSetIterator = conManager.Connectors.ForwardIterator();
            while (conSetIterator.MoveNext())
            {
                Connector conn = conSetIterator.Current as Connector;
                if(null != conn && conn.Origin.IsAlmostEqualTo(airTerminalConn.Origin, 1e-05))
                {
                    conn.ConnectTo( airTerminalConn );
                }
            }
        }

        /// <summary>
        /// Sets both the width and height parameters to 50 mm, which is 50 / 304.8 ≈ 0.164 ft.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDefaultDuctSizes( Duct duct )
        {
            Parameter widthParam = duct.GetParameter( BuiltInParameter.RBS_CURVE_WIDTH_PARAM );
            Parameter heightParam = duct.GetParameter( BuiltInParameter.RBS_CURVE_HEIGHT_PARAM );
            widthParam.Set(MillimetersToFeet(50D));
            heightParam.Set(MillimetersToFeet(50D));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreYAxesAligned( Connector baseConnector, Connector otherConnector )
        {
            // AngleTo gives 0 to π. The Y axes count as aligned when they are parallel or opposite
            // within 0.001 rad: (0,1,0) against (0,-1,0) gives π, which is true; against (1,0,0)
            // it gives π/2, which is false.
            double angle = baseConnector.CoordinateSystem.BasisY.AngleTo( otherConnector.CoordinateSystem.BasisY );
            if(Math.Abs(angle - 0) < 0.001 || Math.Abs( angle - Math.PI ) < 0.001 )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 为风管赋值
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="duct"></param>
        /// <param name="isRopeBenden"> 是否是绳索弯头 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyConnectorSize( Connector connector, Duct duct, bool isRopeBenden = false )
        {
            // Rectangular connector: if the duct has a width parameter, both rectangular size
            // parameters are set from the connector; otherwise the duct is treated as round and
            // its diameter takes the connector height.
            if(connector.Shape == ConnectorSharp.Rect)
            {
                double height = connector.Height;
                double width = connector.Width;
                // The level comes from GetHYLevel on the connector's owner, with a fallback to the
                // owner's SCHEDULE_LEVEL_PARAM. It is written to the duct's start level so the new
                // duct sits on the terminal's level.
                ElementId lvid = null;
                if (connector.Owner.GetHYLevel() != null)
                {
                    lvid = connector.Owner.GetHYLevel().Id;
                }
                else
                {
                    lvid = connector.Owner.GetParameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM).AsElementId();
                }

                if (duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                {
                    Parameter ductHeightParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    Parameter ductWidthParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    if (isRopeBenden)
                    {
                        ductHeightParam.Set(height);
                        ductWidthParam.Set(width);
                    }
                    else
                    {
                        ductHeightParam.Set(height);
                        ductWidthParam.Set(width);
                    }
                }
                else
                {
                    Parameter equalDuctParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    equalDuctParam.Set(height);
                }
                duct.GetParameter( BuiltInParameter.RBS_START_LEVEL_PARAM ).Set( lvid );
            }
            else if(connector.Shape == ConnectorSharp.Round)
            {
                // Round connector: the diameter is twice the radius, so radius 0.25 ft gives 0.5
                // ft. A duct without a diameter parameter gets 0.5 ft for both width and height.
                // Connector shapes other than Rect and Round leave the duct unchanged.
                double radius = connector.Radius;
                ElementId lvid = null;
                if(connector.Owner.GetHYLevel() != null)
                {
                    lvid = connector.Owner.GetHYLevel().Id;
                }
                else
                {
                    lvid = connector.Owner.GetParameter( BuiltInParameter.SCHEDULE_LEVEL_PARAM ).AsElementId();
                }
               
                if (duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set(radius * 2);
                }
                else
                {
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(radius * 2);
                    duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(radius * 2);
                }

                duct.GetParameter( BuiltInParameter.RBS_START_LEVEL_PARAM ).Set( lvid );
            }
        }

        /// <summary>
        /// Uses the same size mapping as ApplyConnectorSize, without the level assignment or the
        /// checks for missing parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopySizeFromConnector( Duct duct, Connector connector )
        {
            if(connector.Shape == ConnectorSharp.Rect)
            {
                double height = connector.Height;
                double width = connector.Width;
                duct.GetParameter( BuiltInParameter.RBS_CURVE_WIDTH_PARAM ).Set( height );
                duct.GetParameter( BuiltInParameter.RBS_CURVE_HEIGHT_PARAM ).Set( width );
            }
            else if(connector.Shape == ConnectorSharp.Round)
            {
                double radius = connector.Radius;
                duct.GetParameter( BuiltInParameter.RBS_CURVE_DIAMETER_PARAM ).Set( radius * 2 );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double MillimetersToFeet( double value )
        {
            // Revit stores lengths in feet and a foot is 304.8 mm, so 50 becomes about 0.164.
            return value / 304.8; 
        }

        /// <summary>
        /// Returns true when the terminal connector already touches a face of a rectangular duct or
        /// has been moved onto one. Returns false for non-rectangular ducts or for terminals
        /// farther than (h+w)/2 from the centerline. Throws when the connector direction is not
        /// perpendicular to the duct axis (|dot| &gt; 1e-4).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool MoveOwnerOntoDuct(Duct resizeDuct, Connector connector)
        { 
            bool res = false;

            XYZ connectorPoint = connector.Origin;
            XYZ connetorDir = connector.CoordinateSystem.BasisZ;

            HYPiping<Duct> resizeHyDuct = new HYPiping<Duct>(resizeDuct);
            XYZ resizeDir = (resizeHyDuct.StartConnector.Origin -
                resizeHyDuct.EndConnector.Origin).Normalize();
            // projectP is where GetProject places the connector origin on the duct; the target
            // face points are measured from it.
            XYZ projectP = resizeHyDuct.GetProject(connectorPoint);
            if (Math.Abs(connetorDir.DotProduct(resizeDir)) > 1e-4)
            {
                throw new Exception("风管方向与风口不一致。");
            }

            if (resizeHyDuct.Shape == ConnectorSharp.Rect)
            {
                double distance = resizeHyDuct.GetLocationCurve().Distance(connectorPoint);
                double h = resizeHyDuct.Piping.Height;
                double w = resizeHyDuct.Piping.Width;
                // Only nearby terminals are handled: with h=1 and w=2 the terminal must be less
                // than 1.5 ft from the centerline.
                if (distance < (h + w) / 2.0)
                {
                    XYZ newDuceCenter = null;
                    // Upward-facing connector: it counts as touching when it is h/2 from the
                    // centerline and below the duct start. Otherwise it is moved to the bottom
                    // face, so projectP at z=10 with h=1 gives a target z of 9.5.
                    if (connetorDir.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        if (Math.Abs(distance - h / 2.0) < 0.001
                        && connectorPoint.Z < resizeHyDuct.StartConnector.Origin.Z)
                        {
                            res = true;
                        }
                        else
                        {
                            newDuceCenter = projectP - h / 2.0 * XYZ.BasisZ;
                        }

                    }
                    else if (connetorDir.IsAlmostEqualTo(-XYZ.BasisZ))
                    {
                        if (Math.Abs(distance - h / 2.0) < 0.001
                        && connectorPoint.Z > resizeHyDuct.StartConnector.Origin.Z)
                        {
                            res = true;
                        }
                        else
                        {
                            newDuceCenter = projectP + h / 2.0 * XYZ.BasisZ;
                        }
                    }
                    else if (connetorDir.DotProduct(resizeDir) < 1e-4)
                    {
                        if (Math.Abs(distance - w / 2.0) < 0.001)
                        {
                            res = true;
                        }
                        else
                        {
                            XYZ projectDir = (new XYZ(connectorPoint.X, connectorPoint.Y, 0) 
                            - new XYZ(projectP.X, projectP.Y, 0)).Normalize();
                            newDuceCenter = projectP + w / 2.0 * projectDir;
                        }
                    }

                    if( res == false && null != newDuceCenter)
                    {
                        Autodesk.Revit.DB.Location ownerLocation =  connector.Owner.Location;

                        // Moving the owner by the connector-to-target offset carries the connector
                        // onto the face; Location.Move shifts the whole family instance.
                        XYZ offSet = newDuceCenter - connectorPoint;
                        ownerLocation.Move(offSet);
                        res = true;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 风管做丁字连接
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="airTerminal"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DuctConnectAirTerminalTakeOff( Duct duct, FamilyInstance airTerminal )
        {
            // Unlike the elbow method, failures are raised as exceptions with messages and
            // rethrown, and the sub-transaction is rolled back in finally.
            bool res = false;
            SubTransaction subTrans = null;
            try
            {
                Document doc = duct.Document;
                Connector airConn = GetValidConnector( airTerminal );
                subTrans = new SubTransaction(doc);
                subTrans.Start();
                // An already connected terminal is rejected before any geometry is built.
                if (airConn != null && airConn.IsConnected)
                {
                    throw new Exception("风管类型选择不正确，请重新选择。");
                }

                // 风口连接件方向的延长线
                IList<XYZ> pList = new List<XYZ>();
                pList.Add(airConn.Origin);
                pList.Add(GetConnectorOffsetPoint(airConn));

                HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);

                // 把延长线的直线属性改成无界
                Curve airLine = pList[0].HYGetBound(pList[1]);
                Curve hyDuctLine = hyDuct.StartConnector.Origin.HYGetBound(hyDuct.EndConnector.Origin);
                // Both lines are made unbound, so the intersection is found anywhere along their
                // infinite extensions, not just within the two segments.
                airLine.MakeUnbound();
                hyDuctLine.MakeUnbound();

                // 两条直线的交点
                XYZ centerPoint = GetCurveIntersection(airLine, hyDuctLine);

                // 风口贴合风管时，直接做T型接头连接
                if (MoveOwnerOntoDuct(duct, airConn))
                {
                    bool existFittingFamily = false;
                    // Looks for a loaded duct fitting family named "HYM_T型". If there is none, it
                    // loads the .rfa from GetTakeOffFittingPath and takes its first non-null
                    // symbol. If loading fails, takeoffFittingType stays null.
                    IList<Element> takeoffFittingFamilies = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
                    FamilySymbol takeoffFittingType = null;
                    foreach (Element ele in takeoffFittingFamilies)
                    {
                        if ((ele as FamilySymbol).Family.Name == "HYM_T型")
                        {
                            existFittingFamily = true;
                            takeoffFittingType = ele as FamilySymbol;
                            break;
                        }
                    }
                    if (!existFittingFamily)
                    {
                        Family fitting = null;
                        if (doc.LoadFamily(UnifiedModified.GetTakeOffFittingPath() + "HYM_T型.rfa", out fitting))
                        {
                            foreach (FamilySymbol familySymbol in fitting.GetSymbols())
                            {
                                if (null != familySymbol)
                                {
                                    takeoffFittingType = familySymbol;
                                    break;
                                }
                            }
                        }
                    }

                    if (!hyDuct.CheckFirstTakeOff("HYM_T型"))
                    {
                        hyDuct.ChangeFirstTakeOff(takeoffFittingType);
                    }
                    // A temporary duct supplies the connector NewTakeoffFitting needs. After the
                    // fitting is made, that duct is deleted, the fitting's free connector is
                    // joined straight to the terminal, and the fitting symbol is switched to the T
                    // family.
                    XYZ center = GetScaledConnectorOrigin(airConn, -1);
                    Duct newDuct = BradaDor.NewDuct(hyDuct.Piping, center, airConn.Origin);
                    ApplyConnectorSize(airConn, newDuct);
                    doc.Regenerate();
                    ConnectDuctToNearConnector(airConn, newDuct);
                    HYPiping<Duct> newHyDuct = new HYPiping<Duct>(newDuct);
                    // NewTakeoffFitting is the Revit API call that taps the given connector into
                    // the MEPCurve passed as its second argument.
                    FamilyInstance fi = doc.Create.NewTakeoffFitting(newHyDuct.GetAppropriateConnector(airConn.Origin), hyDuct.Piping);
                    doc.DeleteElement( newDuct );
                    BradaDor.GetElementUnConnector(fi).ConnectTo(airConn);
                    fi.Symbol = takeoffFittingType;
                    res = true;
                }

                // 做水平风管连接
                else if (centerPoint != null)
                {
                    Duct newDuct = BradaDor.NewDuct(hyDuct.Piping, centerPoint, airConn.Origin);
                    ApplyConnectorSize(airConn, newDuct);
                    doc.Regenerate();
                    HYPiping<Duct> newHyDuct = new HYPiping<Duct>(newDuct);
                    Connector conn;
                    // When the main duct is not along Y, the branch turns by π minus its X-axis
                    // angle, so an angle of 0 gives a half turn of π. A further quarter turn
                    // follows if the Y axes still differ.
                    if (!hyDuct.IsYAxis())
                    {
                        double angle = hyDuct.GetXAxisAngle();
                        newHyDuct.Rotate(Math.PI - angle);
                    }
                    // The connector is fetched after rotating because rotation changes its
                    // coordinate system, which AreYAxesAligned reads.
                    conn = newHyDuct.GetCloseConnector(airConn.Origin, false);
                    if (!AreYAxesAligned(airConn, conn))
                    {
                        newHyDuct.Rotate(Math.PI / 2);
                    }
                    conn.ConnectTo(airConn);
                    doc.Create.NewTakeoffFitting(newHyDuct.GetAppropriateConnector(centerPoint), hyDuct.Piping);
                    res = true;
                }

                // 不连接的情况下，做垂直方向的风管，在水平风管上做斜连接
                else
                {
                    // resultCode starts at 1 and is passed by reference. The path is built only if
                    // it is still 1 and at least two points come back. ducts[0] is where the
                    // takeoff taps the main duct and ducts[1] is the elbow point.
                    int resultCode = 1;
                    IList<XYZ> ducts = GetIntersectionPoints(pList[0], pList[1], hyDuct, ref resultCode);
                   
                    if (resultCode == 1 && ducts != null && ducts.Count > 1)
                    {
                        Duct newFirstDuct = BradaDor.NewDuct(hyDuct.Piping, ducts[1], airConn.Origin);
                        ApplyConnectorSize(airConn, newFirstDuct);
                        Duct newSecondDuct = BradaDor.NewDuct(hyDuct.Piping, ducts[0], ducts[1]);
                        ApplyConnectorSize(airConn, newSecondDuct);
                        doc.Regenerate();

                        HYPiping<Duct> newHyDuct = new HYPiping<Duct>(newFirstDuct);
                        HYPiping<Duct> subHyDuct = new HYPiping<Duct>(newSecondDuct);
                        Connector conn;
                        if (!hyDuct.IsYAxis())
                        {
                            double angle = hyDuct.GetXAxisAngle();
                            newHyDuct.Rotate(Math.PI - angle);
                        }
                        // The lower segment is turned 90° only when it is rectangular and IsXAxis
                        // reports true.
                        if (subHyDuct.IsXAxis() && subHyDuct.IsRect())
                        {
                            subHyDuct.Rotate90();
                        }
                        conn = newHyDuct.GetCloseConnector(airConn.Origin, false);
                        if (!AreYAxesAligned(airConn, conn))
                        {
                            newHyDuct.Rotate(Math.PI / 2);
                        }
                        conn.ConnectTo(airConn);
                        // The elbow joins the two new segments at ducts[1], then the takeoff joins
                        // the lower segment to the main duct at ducts[0].
                        doc.Create.NewElbowFitting( newHyDuct.GetAppropriateConnector(ducts[1]), subHyDuct.GetAppropriateConnector( ducts[1] ) );
                        doc.Create.NewTakeoffFitting(subHyDuct.GetAppropriateConnector(ducts[0]), hyDuct.Piping);
                        res = true;
                    }
                    else
                    {
                        // Without usable intersection points the method throws, so the finally
                        // block rolls back the sub-transaction.
                        throw new Exception("风管布局与风口布局方向不一致，无法连接，请调整风管坐标后再尝试。");
                    }
                }
                // Commit runs only once one of the three cases has succeeded; after it, the
                // finally check sees Committed and skips the rollback.
                subTrans.Commit();
                return res;
            }
            catch (Exception e)
            {
                res = false;
                // The exception is rethrown so the caller receives its message; any exception not
                // thrown here also passes through.
                throw e;
            }
            finally
            {
                TransactionStatus transStatus = TransactionStatus.Uninitialized;
                transStatus = subTrans.GetStatus();
                if (TransactionStatus.Committed != transStatus)
                {
                    subTrans.RollBack();
                }
            }
        }

        #endregion Params
    }
}
