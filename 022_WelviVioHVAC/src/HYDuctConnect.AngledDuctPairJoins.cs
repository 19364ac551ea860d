/*
 * Joins two ducts or cable trays in a Revit document that do not meet directly, by drawing new
 * segments and placing elbow fittings between them. ConnectDuctPair picks a route from the pair's
 * connector state: an offset two-duct detour with an elbow, a single straight duct whose offsets
 * are copied from one of the originals, or the sloped route in ConnectMepElbowFittingForAngle.
 * That sloped route requires two curves at different elevations that cross in plan; it trims the
 * second curve, copies it into a sloped segment and, optionally, a horizontal leg, then places
 * elbows between them. The nearest-connector, connected-connector and end-moving helpers reshape
 * location curves in place and keep each curve's original direction. All edits are made on live
 * elements, so they need an open transaction supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using WelviVio.Revit;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

using Autodesk.Revit.Attributes;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        ///  如果两根风管不垂直连接 首先延长其中一根风管 使其连接 然后在连接另一根风管
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<HYPiping<Duct>> ConnectDuctPair(IList<HYPiping<Duct>> lstPiping, Document doc, int iInserNum)
        {
            // Collects the ducts the caller continues with. Every branch adds two entries, except
            // the sloped-elbow route, which leaves the list empty.
            List<HYPiping<Duct>> lstReturn = new List<HYPiping<Duct>>();
            // Used only to call MovePiping on each newly created duct.
            HYRotateFamilyInstance instTee = new HYRotateFamilyInstance();

            //求交点
            XYZ start = lstPiping[0].GetDefferentPlaneInstersection(lstPiping[1].Piping);
            // Each point is computed from one piping against the other, so start sits on the first
            // piping's side and end on the second's.
            XYZ end = lstPiping[1].GetDefferentPlaneInstersection(lstPiping[0].Piping);

            // The template duct is the member with the smaller diameter (equal diameters pick the
            // second). For example, 0.5 against 0.8 picks the first. Every new duct is created
            // from it, and oMidPiping wraps it for the rotation checks.
            Duct s = null;

            if (lstPiping[0].GetDiameter() < lstPiping[1].GetDiameter())
            {
                s = lstPiping[0].Piping;
            }
            else
            {
                s = lstPiping[1].Piping;
            }

            // 中间风管
            HYPiping<Duct> oMidPiping = new HYPiping<Duct>(s);

            // Each piping's connector nearest to its own intersection point decides which side is
            // already occupied.
            Connector start_c = lstPiping[0].GetCloseConnector(start, false);
            Connector end_c = lstPiping[1].GetCloseConnector(end, false);


            //先连接起始端
            if (start_c.IsConnected && !lstPiping[0].IsPointOnPipingCurve(start))
            {
                // Start-side detour: v points along the first piping from start_c toward the
                // connector that GetDistanceConnector returns. Both intersection points are pushed
                // that far plus 0.3. For example, start (0,0,0), v (1,0,0) and a connector 2.0
                // away give d = 2.3 and p1 = (2.3,0,0).
                Connector distanceConnector = lstPiping[0].GetDistanceConnector(start);
                XYZ v = (distanceConnector.Origin - start_c.Origin).Normalize();
                double d = distanceConnector.Origin.DistanceTo(start) + 0.3;
                XYZ p1 = start + v * d;
                XYZ p2 = end + v * d;
                // d1 runs parallel to start–end but offset by d. d2 links the second piping's
                // point end to p2, so the two new ducts share p2, where the elbow goes.
                Duct d1 = BradaDor.NewDuct(s, p1, p2);
                Duct d2 = BradaDor.NewDuct(s, end, p2);
                // Regenerates so the new ducts have up-to-date geometry and connectors before they
                // are moved, checked for rotation and fitted.
                doc.Regenerate();
                instTee.MovePiping(d1);
                instTee.MovePiping(d2);

                // Each new duct is checked on its own against the template wrapper and, when
                // BeRotateDuct reports true, is given a quarter turn.
                if (oMidPiping.BeRotateDuct(d1))
                {
                    new HYPiping<Duct>(d1).Rotate90();
                }

                if (oMidPiping.BeRotateDuct(d2))
                {
                    new HYPiping<Duct>(d2).Rotate90();
                }


                IList<Duct> lstDuct = new List<Duct>();
                lstDuct.Add(d1);
                lstDuct.Add(d2);
                // Places the elbow between d1 and d2 at their shared point p2.
                this.NewElbowFitting(lstDuct);


                // The duct that touches the second piping's point (d2) is returned last. The
                // mirrored branch below returns its start-touching duct first, so the order
                // follows lstPiping.
                lstReturn.Add(new HYPiping<Duct>(d1));
                lstReturn.Add(new HYPiping<Duct>(d2));
            }
            else if (end_c.IsConnected && !lstPiping[1].IsPointOnPipingCurve(end))
            {
                // Mirror of the branch above, built from the end side: here d2 runs from start to
                // p1, and the elbow sits at p1.
                Connector distanceConnector = lstPiping[1].GetDistanceConnector(end);
                XYZ v = (distanceConnector.Origin - end_c.Origin).Normalize();
                double d = distanceConnector.Origin.DistanceTo(end) + 0.3;
                XYZ p1 = start + v * d;
                XYZ p2 = end + v * d;
                Duct d1 = BradaDor.NewDuct( s, p1, p2);
                Duct d2 = BradaDor.NewDuct( s, start, p1);
                doc.Regenerate();
                instTee.MovePiping(d1);
                instTee.MovePiping(d2);


                if (oMidPiping.BeRotateDuct(d1))
                {
                    new HYPiping<Duct>(d1).Rotate90();
                }

                if (oMidPiping.BeRotateDuct(d2))
                {
                    new HYPiping<Duct>(d2).Rotate90();
                }

                IList<Duct> lstDuct = new List<Duct>();
                lstDuct.Add(d1);
                lstDuct.Add(d2);
                this.NewElbowFitting(lstDuct);

                lstReturn.Add(new HYPiping<Duct>(d2));
                lstReturn.Add(new HYPiping<Duct>(d1));
            }
            else // 中间连接
            {
                #region  退到 中间连接

                // Both points start as the raw intersection points. On the round-duct route,
                // GetExtend3DMep may replace them through ref.
                XYZ p1 = start;
                XYZ p2 = end;

                // Both original curves are passed together to GetExtend3DMep or
                // ConnectMepElbowFittingForAngle.
                var lstMepCv = new List<MEPCurve>();
                lstMepCv.Add(lstPiping[0].Piping);
                lstMepCv.Add(lstPiping[1].Piping);

                #region 斜三通
                //斜三通的在目前只可以处理圆风管三通
                if (!lstPiping[0].IsRect())
                {
                    MEPCurve first = null;
                    MEPCurve second = null;

                    // Uses the dAngle field. A false result aborts the whole call with an
                    // exception that asks the user to check the tee type.
                    if (!GetExtend3DMep(lstMepCv, this.dAngle, ref p1, ref p2, ref first, ref second))
                    {
                        throw new Exception("请检查三通类型！");
                    }

                    // One straight duct from the template spans p1 to p2.
                    Duct p1Center = BradaDor.NewDuct(s, p1, p2);

                    instTee.MovePiping(p1Center);
                    doc.Regenerate();
                    HYPiping<Duct> firstDroped = new HYPiping<Duct>(p1Center);
                    if (oMidPiping.BeRotateDuct(firstDroped.Piping))
                    {
                        firstDroped.Rotate90();
                    }

                    // The same wrapper is added twice, so callers still receive two entries when
                    // only one duct was made.
                    lstReturn.Add(firstDroped);
                    lstReturn.Add(firstDroped);
                }
                else
                {
                    if (iInserNum == 2) //  斜插
                    {
                        // This is an exact floating-point comparison: only a dAngle of exactly π/2
                        // takes the straight-duct route, and any other value goes to the
                        // sloped-elbow method.
                        if (dAngle == Math.PI / 2.0)
                        {
                            Duct p1Center = BradaDor.NewDuct(s, p1, p2);

                            instTee.MovePiping(p1Center);
                            doc.Regenerate();
                            HYPiping<Duct> firstDroped = new HYPiping<Duct>(p1Center);
                            if (oMidPiping.BeRotateDuct(firstDroped.Piping))
                            {
                                firstDroped.Rotate90();
                            }

                            lstReturn.Add(firstDroped);
                            lstReturn.Add(firstDroped);
                        }
                        else
                        {
                            // The result is ignored and nothing is added to lstReturn. Passing
                            // true asks for the extra horizontal leg.
                            ConnectMepElbowFittingForAngle(lstMepCv, dAngle, doc, true);
                        }
                    }
                    else
                    {
                        // Any insert count other than 2: a straight duct spans p1 to p2, then its
                        // start and end offsets are copied from one original piping.
                        Duct p1Center = BradaDor.NewDuct(s, p1, p2);

                        instTee.MovePiping(p1Center);
                        doc.Regenerate();
                        HYPiping<Duct> p1Dual = new HYPiping<Duct>(p1Center);

                        Parameter startPar = null;
                        Parameter endPar = null;

                        // If either end of the new duct lies on the first piping's curve, offsets
                        // and the rotation check come from the second piping; otherwise they come
                        // from the first.
                        if (lstPiping[0].IsPointOnPipingCurve(p1Dual.StartConnector.Origin) ||
                        lstPiping[0].IsPointOnPipingCurve(p1Dual.EndConnector.Origin))
                        {

                            startPar = lstPiping[1].Piping.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM);
                            endPar = lstPiping[1].Piping.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM);


                            Parameter startP = p1Dual.Piping.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM);
                            Parameter EndP = p1Dual.Piping.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM);

                            // Offsets are copied only when these null checks pass. Regenerating
                            // afterwards lets the rotation check see the new elevation.
                            if (startPar != null && endPar != null && startP != null && startP != null)
                            {
                                startP.Set(startPar.AsDouble());
                                EndP.Set(endPar.AsDouble());
                                doc.Regenerate();
                            }

                            // Unlike the other branches, the rotation check here uses the piping
                            // whose offsets were copied, not the template wrapper.
                            if (lstPiping[1].BeRotateDuct(p1Dual.Piping))
                            {
                                p1Dual.Rotate90();
                            }

                            lstReturn.Add(p1Dual);
                            lstReturn.Add(p1Dual);
                        }
                        else
                        {
                            // Same steps as above, with the first piping as the source of offsets
                            // and of the rotation check.
                            startPar = lstPiping[0].Piping.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM);
                            endPar = lstPiping[0].Piping.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM);
                            Parameter startP = p1Dual.Piping.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM);
                            Parameter EndP = p1Dual.Piping.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM);
                            if (startPar != null && endPar != null && startP != null && startP != null)
                            {
                                startP.Set(startPar.AsDouble());
                                EndP.Set(endPar.AsDouble());
                                doc.Regenerate();
                            }
                            if (lstPiping[0].BeRotateDuct(p1Dual.Piping))
                            {
                                p1Dual.Rotate90();
                            }

                            lstReturn.Add(p1Dual);
                            lstReturn.Add(p1Dual);
                        }
                    }
            }

                #endregion 
                #endregion
            }

            // The list may be empty (sloped-elbow route) or hold one wrapper twice.
            return lstReturn;
        }


        /// <summary>
        /// 通过建斜弯头的方式将两根垂直但不相邻的水管相连
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtendAndConnectCurves(ref MEPCurve first, ref MEPCurve second, XYZ p1, XYZ p2, Document doc)
        {

            double d = 0.0;

            // Finds each curve's connector nearest to its target point. Nothing is changed unless
            // both connectors exist and are still free.
            Connector s1 = GetNearestConnector(first, p1, out d);
            Connector s2 = GetNearestConnector(second, p2, out d);

            if (s1 != null && !s1.IsConnected &&
                s2 != null && !s2.IsConnected)
            {
                // Extends or trims first so that its end nearer p1 lands on p1, keeping its
                // direction.
                MoveNearestEndTo(p1, ref first);

                // The middle segment is a copy of second made at zero offset, so it shares
                // second's type and size before its curve is redrawn.
                MEPCurve middle = doc.GetElement(ElementTransformUtils.CopyElement(doc, (second as Element).Id, XYZ.Zero).First()) as MEPCurve;
                LocationCurve middleLocation = middle.Location as LocationCurve;
                middleLocation.Curve = Line.CreateBound(p1, p2);

                // The vertical gap is scaled by cos(dAngle). For example, a gap of 2.0 with dAngle
                // = 60° gives 1.0, so middleEnd lies 1.0 from p2 toward second's free connector.
                double distance = Math.Abs(p1.Z - p2.Z) * Math.Cos(dAngle);

                XYZ nd = (s2.Origin - p2).Normalize();
                XYZ middleEnd = new XYZ(p2.X + distance * nd.X, p2.Y + distance * nd.Y, p2.Z + distance * nd.Z);

                // Redraws the middle from p1 to middleEnd, then moves second's nearer end to
                // middleEnd so that the two meet there.
                middleLocation.Curve = Line.CreateBound(p1, middleEnd);

                MoveNearestEndTo(middleEnd, ref second);

                Connector secondStart = GetNearestConnector(middle, p1, out d);

                if (secondStart != null)
                {
                    // One elbow joins first to the middle at p1, and another joins second to the
                    // middle at middleEnd. s1 and s2 were fetched before the curves moved.
                    doc.Create.NewElbowFitting(s1, secondStart);
                }

                Connector secondEnd = GetNearestConnector(middle, middleEnd, out d);

                if (secondEnd != null)
                {
                    doc.Create.NewElbowFitting(s2, secondEnd);
                }

            }
        }


        /// <summary>
        /// Keeps the curve's end that is farther from nd and replaces the nearer end with nd. For
        /// example, ends (0,0,0) and (10,0,0) with nd (12,0,0) give 12 &gt; 2, so the curve becomes
        /// (0,0,0)–(12,0,0). On a tie the end point is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MoveNearestEndTo(XYZ nd, ref MEPCurve second)
        {
            LocationCurve Slocation = second.Location as LocationCurve;

            XYZ NdStart = null;
            XYZ NdEnd = null;

            XYZ son_start = Slocation.Curve.GetEndPoint(0);
            XYZ son_end = Slocation.Curve.GetEndPoint(1);
            if (son_start.DistanceTo(nd) > son_end.DistanceTo(nd))
            {
                NdStart = son_start;
                NdEnd = nd;
            }
            else
            {
                NdStart = son_end;
                NdEnd = nd;
            }

            AlignCurveDirection(second, NdStart, NdEnd);
        }

        /// <summary>
        /// Writes the curve from NdStart to NdEnd, or reversed, whichever matches the curve's
        /// current direction within AlignmentTolerance. For example, a +X curve given NdStart
        /// (10,0,0) and NdEnd (-2,0,0) is written (-2,0,0)→(10,0,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AlignCurveDirection(MEPCurve second, XYZ NdStart, XYZ NdEnd)
        {
            LocationCurve Slocation = second.Location as LocationCurve;

            XYZ son_start = Slocation.Curve.GetEndPoint(0);
            XYZ son_end = Slocation.Curve.GetEndPoint(1);
            XYZ son_nd = (son_end - son_start).Normalize();


            if ((NdEnd - NdStart).Normalize().IsAlmostEqualTo(son_nd, AlignmentTolerance))
            {
                Slocation.Curve = Line.CreateBound(NdStart, NdEnd);
            }
            else
            {
                Slocation.Curve = Line.CreateBound(NdEnd, NdStart);
            }
        }




        /// <summary>
        /// 自动在有高差的两根水平管道之间创建斜管并用弯头连接（主要用于自动连接斜风管）
        /// </summary>
        /// <param name="lstMepCv">两根水平风管或桥架构成的<see cref="List{MEPCurve}"/></param>
        /// <param name="dTeeAngle">斜管夹角</param>
        /// <param name="doc">Revit模型对象</param>
        /// <returns>如果连接成功则返回True；否则返回False。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ConnectMepElbowFittingForAngle(List<MEPCurve> lstMepCv, double dTeeAngle, Document doc, bool bCreteHoriMep=false)

        {
            // Any exception returns false. Edits already made stay in the document, because this
            // method does not roll anything back.
            try
            {
                // The first and last list entries are the two curves tested. Later steps index
                // entries 0 and 1, which are the same curves when the list holds exactly two.
                MEPCurve first = lstMepCv.First();
                MEPCurve second = lstMepCv.Last();
                XYZ normal = null;

                double dHoriOffSet = 0;




                // 两根管要对准，两根管要具有高度差， 存在交点。
                if (IsHoriMepCurve(first) &&
                    IsHoriMepCurve(second) &&
                    IsTwoPipeHasLevelOffset(lstMepCv, out dHoriOffSet) &&
                    IsTwoPipeIntersection(lstMepCv, out normal))
                {
                    #region  主体代码

                    #region 找出父管道和子管道
                    MEPCurve firstHoriPip = lstMepCv[0];
                    MEPCurve secondHoriPip = lstMepCv[1];
                    #endregion

                    #region 处理水平管道
                    if (firstHoriPip != null && secondHoriPip != null)
                    {
                        XYZ HoriP1 = null;
                        XYZ HoriP2 = null;


                        // The first curve's start point supplies its elevation for the points
                        // below.
                        XYZ firMepEndC1 = (firstHoriPip.Location as LocationCurve).Curve.GetEndPoint(0);
                        LocationCurve secMepCenter = secondHoriPip.Location as LocationCurve;

                        XYZ secMepEndC1 = secMepCenter.Curve.GetEndPoint(0);
                        XYZ secMepEndC2 = secMepCenter.Curve.GetEndPoint(1);
                        var dir = (secMepEndC2 - secMepEndC1).Normalize();

                        // The crossing point, moved to the second curve's elevation.
                        XYZ horinormal = new XYZ(normal.X, normal.Y, secMepEndC1.Z);
                        Line secondRunLine = Line.CreateBound(secMepEndC1, secMepEndC2);
                        double d1 = secMepEndC1.DistanceTo(horinormal);
                        double d2 = secMepEndC2.DistanceTo(horinormal);

                        // The second curve's end farther from the crossing is kept as the fixed
                        // end horip1. For example, ends at 0 and 10 with the crossing at 8 give d1
                        // = 8 > d2 = 2, so end 0 is kept.
                        if (d1 > d2)
                        {
                            HoriP1 = secMepEndC1;
                            HoriP2 = horinormal;
                            Line l = Line.CreateBound(HoriP1, HoriP2);
                        }
                        else
                        {
                            HoriP1 = secMepEndC2;
                            HoriP2 = horinormal;
                            Line l = Line.CreateBound(HoriP2, HoriP1);
                        }

                        GetConnectedConnectors(secondHoriPip);
                        XYZ horip1 = HoriP1;
                        // Unit vector pointing from the crossing back toward the kept end.
                        XYZ hori_nd = (HoriP1 - HoriP2).Normalize();




                        GetConnectedConnectors(firstHoriPip);

                        // Two points stacked at the crossing: HoriP1 at the second curve's level
                        // and HoriP2 at the first's.
                        HoriP1 = new XYZ(normal.X, normal.Y, secMepEndC1.Z);
                        HoriP2 = new XYZ(normal.X, normal.Y, firMepEndC1.Z);

                        // The cut-back length is tan(90° − dTeeAngle) times the vertical gap. For
                        // example, 60° and a gap of 3.0 give tan 30° × 3 ≈ 1.73. HoriSecondP is
                        // that far from the crossing toward the kept end.
                        double dtan = Math.PI / 2 - dTeeAngle;
                        double depdis = HoriP1.DistanceTo(HoriP2);
                        double cutLength = Math.Tan(dtan) * depdis;

                        XYZ HoriSecondP = (horinormal + hori_nd.Multiply(cutLength));
                        XYZ find_nd = (horip1 - HoriSecondP).Normalize();

                        // If the cut point overshoots the kept end, find_nd reverses and the
                        // method returns false before anything is modified.
                        if (hori_nd.IsAlmostEqualTo(find_nd))
                        {
                            // The second curve is trimmed to end at HoriSecondP, in its original
                            // direction dir.
                            if (find_nd.IsAlmostEqualTo(dir, 0.001))
                            {
                                secMepCenter.Curve = Line.CreateBound(HoriSecondP, horip1);
                            }
                            else
                            {
                                secMepCenter.Curve = Line.CreateBound(horip1, HoriSecondP);
                            }
                        }
                        else
                        {
                            return false;
                        }



                        Line newVertical_End = Line.CreateBound(HoriP1, HoriP2);

                        // This always holds here, because the mismatch case has already returned,
                        // so the sloped segment runs from HoriSecondP down or up to HoriP2.
                        if (hori_nd.IsAlmostEqualTo(find_nd))
                        {
                            newVertical_End = Line.CreateBound(HoriSecondP, HoriP2);

                            HoriP1 = HoriSecondP;
                        }
                        // A zero-offset copy of the second curve becomes the sloped segment. It is
                        // first laid flat from HoriP2 along hori_nd at its original length.
                        MEPCurve newParentPipe = doc.GetElement(ElementTransformUtils.CopyElement(doc, (secondHoriPip as Element).Id, XYZ.Zero).First()) as MEPCurve;

                        LocationCurve parentLocation = newParentPipe.Location as LocationCurve;

                        parentLocation.Curve = Line.CreateBound(HoriP2, HoriP2 + hori_nd.Multiply(parentLocation.Curve.Length));

                        // The rotation axis is a horizontal line through HoriP2, perpendicular to
                        // hori_nd (the laid-out curve turned 90° about the vertical). The copy is
                        // rotated about it by the angle, measured in plan, from hori_nd to that
                        // line, before it receives the sloped curve.
                        XYZ dirRotateAxis = (horinormal - HoriP2).Normalize();
                        Transform trans = Transform.CreateRotationAtPoint(dirRotateAxis, Math.PI / 2, HoriP2);

                        Line axis = parentLocation.Curve.CreateTransformed(trans) as Line;

                        double angle = hori_nd.AngleOnPlaneTo(dirRotateAxis, axis.Direction);

                        ElementTransformUtils.RotateElement(doc, newParentPipe.Id, axis, angle);


                        parentLocation.Curve = newVertical_End;



                        Connector conLeftH = null;
                        Connector conRightH = null;

                        // do creat straight mep
                        if (bCreteHoriMep == true)
                        {
                            HYPiping<MEPCurve> oHYPiping = new HYPiping<MEPCurve>(firstHoriPip);

                            // Leg length is width plus height plus 0.6561679790026247. Ducts are
                            // raised to at least 1.6404 (half of iDefLength): for example, 0.4 +
                            // 0.4 + 0.656 = 1.456 becomes 1.6404. Cable trays are doubled, then
                            // floored at 3.2808. Other types are left as computed.
                            double dLeginLength = oHYPiping.GetWeightOrDiameter() + oHYPiping.GetHeightOrDiameter() + 0.6561679790026247;

                            double iDefLength = 3.2808398950131235;

                            if (firstHoriPip is Duct)
                            {
                                if (dLeginLength < iDefLength / 2)
                                {
                                    dLeginLength = iDefLength / 2;
                                }
                            }
                            else if (firstHoriPip is CableTray)
                            {
                                dLeginLength = dLeginLength * 2;
                                if (dLeginLength < iDefLength)
                                {
                                    dLeginLength = iDefLength;
                                }
                            }
                            // A further copy of the second curve forms the horizontal leg, from
                            // the crossing at the first curve's level along hori_nd.
                            MEPCurve PhMep = doc.GetElement(ElementTransformUtils.CopyElement(doc, (secondHoriPip as Element).Id, XYZ.Zero).First()) as MEPCurve;

                            LocationCurve plocation = PhMep.Location as LocationCurve;

                            XYZ legStart = new XYZ(HoriP2.X, HoriP2.Y, HoriP2.Z);
                            XYZ legEnd = new XYZ(legStart.X, legStart.Y, legStart.Z) + hori_nd.Multiply(dLeginLength);

                            plocation.Curve = Line.CreateBound(legStart, legEnd);

                            // The sloped segment is shifted along hori_nd by the leg length, so
                            // its lower end meets legEnd, and the second curve is re-trimmed to
                            // the new upper point.
                            HoriP1 = HoriP1 + hori_nd.Multiply(dLeginLength);

                            XYZ pStart = legEnd;

                            parentLocation.Curve = Line.CreateBound(HoriP1, pStart);


                            if ((horip1 - HoriP1).Normalize().IsAlmostEqualTo(dir, 0.001))
                            {
                                secMepCenter.Curve = Line.CreateBound(HoriP1, horip1);
                            }
                            else
                            {
                                secMepCenter.Curve = Line.CreateBound(horip1, HoriP1);
                            }


                            double connectorDistance = 0;
                            // conLeftH and conRightH are set only when bCreteHoriMep is true.
                            conLeftH = GetNearestConnector(PhMep, legStart, out connectorDistance);
                            conRightH = GetNearestConnector(PhMep, pStart, out connectorDistance);
                        }
                        // do creat straight mep end
                        double d = 0;
                        // The sloped segment's connectors nearest its upper point (nd1) and lower
                        // point (nd2), plus the second curve's connector at the upper point.
                        Connector nd1 = GetNearestConnector(newParentPipe, HoriP1, out d); // 这里是新的父管道
                        Connector nd2 = GetNearestConnector(newParentPipe, HoriP2, out d); // 这里是新的父管道

                        Connector o1 = GetNearestConnector(secondHoriPip, HoriP1, out d);


                        if (o1 != null && nd1 != null)
                        {
                            // Joins the trimmed second curve to the top of the sloped segment.
                            doc.Create.NewElbowFitting(o1, nd1);
                        }

                        if (nd2 != null)
                        {
                            // Joins the sloped segment's bottom to the leg's far end.
                            doc.Create.NewElbowFitting(nd2, conRightH); //将管道与子管道水平连接；

                            XYZ zAxis = new XYZ(normal.X, normal.Y, firMepEndC1.Z);
                            // The first curve's connector nearest the crossing is joined to the
                            // leg's start.
                            Connector s_v = GetNearestConnector(firstHoriPip, zAxis, out d); //尝试找出子管道H和父管道V间的夹角connector

                            doc.Create.NewElbowFitting(s_v, conLeftH); //将父管道垂直连接子管道水平；
                        }

                        return true;
                    }

                    return false;
                    #endregion
                    #endregion
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Connector GetNearestConnector(MEPCurve mep, XYZ pStart, out double d)
        {
            // Null input yields null and d = -1. A curve with no connectors yields null and d =
            // double.MaxValue.
            if (mep == null || pStart == null)
            {
                d = -1;
                return null;
            }

            double mind = double.MaxValue;
            Connector conDist = null;

            ConnectorSetIterator iter = mep.ConnectorManager.Connectors.ForwardIterator(); // 拿到所有连接件的 迭代器
            while (iter.MoveNext())
            {
                Connector s2 = iter.Current as Connector;

                if (s2 != null)
                {
                    XYZ pEnd = s2.Origin;

                    double seted = pStart.DistanceTo(pEnd);

                    // A strict less-than, so on equal distances the connector met first in
                    // iteration order wins.
                    if (seted < mind)
                    {
                        mind = seted;
                        conDist = s2;
                    }
                }
            }

            d = mind;
            return conDist;
        }

        /// <summary>
        /// 获取与指定连接件相连的其他构件上的连接件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Connector FindConnectedConnector(Connector s1)
        {
            Connector nearstConnector = null;

            // Returns null for a null or unconnected connector. Otherwise it returns the first
            // reference that belongs to a different element and is of type End, Curve or
            // EndSurface; other references are skipped.
            if (s1 != null && s1.IsConnected)
            {
                ConnectorSetIterator iter = s1.AllRefs.ForwardIterator();
                while (iter.MoveNext())
                {
                    Connector conRefTemp = iter.Current as Connector;
                    if (conRefTemp != null)
                    {
                        if (conRefTemp.Owner.UniqueId != s1.Owner.UniqueId)
                        {
                            if (conRefTemp.ConnectorType == ConnectorType.End ||
                            conRefTemp.ConnectorType == ConnectorType.Curve ||
                            conRefTemp.ConnectorType == ConnectorType.EndSurface)
                            {
                                nearstConnector = conRefTemp;
                                break;
                            }
                        }
                    }
                }
            }

            return nearstConnector;
        }

        /// <summary>
        /// 获取与目标管道相连的其他构件上的连接件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Connector> GetConnectedConnectors(MEPCurve mepCurve)
        {
            // Adds one partner connector per connector of mepCurve that has a qualifying partner.
            // Free connectors add nothing, so the list may be empty.
            List<Connector> lstReturn = new List<Connector>();

            foreach (Connector conTemp in mepCurve.ConnectorManager.Connectors)
            {
                Connector conRelate = FindConnectedConnector(conTemp);
                if (conRelate != null)
                {
                    lstReturn.Add(conRelate);
                }
            }

            return lstReturn;
        }



        #region 水平偏移风管连接生成--------------------------------------------------
        /// <summary>
        /// 判断风管是否水平（主要用来判断父管和子管是否垂直）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsHoriMepCurve(MEPCurve mepCurve)
        {
            try
            {
                // Returns true as soon as any connector's Z basis axis is neither straight up nor
                // straight down within AlignmentTolerance. It returns false when all are vertical,
                // when there are no connectors, or on an exception.
                foreach (Connector tempConnector in mepCurve.ConnectorManager.Connectors)
                {
                    if (!tempConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, AlignmentTolerance) &&
                        !tempConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, AlignmentTolerance))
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


        /// <summary>
        /// 获取两个管道 高度偏移的Z轴方向的数值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTwoPipeHasLevelOffset(List<MEPCurve> lstPipe, out double dOffset)
        {
            dOffset = 0;

            try
            {
                // Only the start points' Z values are compared, taken from the first and last list
                // entries.
                XYZ start = ((lstPipe.First().Location as LocationCurve).Curve).GetEndPoint(0);
                XYZ end = ((lstPipe.Last().Location as LocationCurve).Curve).GetEndPoint(0);


                // dOffset is the absolute Z difference. For example, 10.0 and 7.5 give 2.5. It is
                // set even when the result is false.
                if (start.Z > end.Z)
                {
                    dOffset = start.Z - end.Z;
                }
                else
                {
                    dOffset = end.Z - start.Z;
                }

                // Any difference of 1e-7 or more counts as a level offset. Anything smaller
                // returns false.
                if (!(System.Math.Abs(start.Z - end.Z) < 1e-7))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }


            return false;
        }
        #endregion
    }
}
