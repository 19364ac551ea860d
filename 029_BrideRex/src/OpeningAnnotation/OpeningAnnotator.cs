/*
 * Draws plan-view annotations for an opening: dimensions that locate the opening's outline against
 * the nearest wall pair or grid curves, and two text labels built from family parameters.
 * CreateOpeningAnnotation is the entry point. It opens one transaction on the first document,
 * picks wall-based or grid-based placement from a static form flag, then builds and places the
 * labels, and rolls everything back if any step throws. Placement turns the opening points into a
 * closed ring of edges at the height of the nearest reference point, then dimensions those edges.
 * The documents list is kept in a field so the floor and roof search behind the label's height
 * difference can scan each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.LIB;
using System.Windows.Forms;
using NorvaDor;
using BrideRex;
using Commands;
using ElementModels;
using ResourceStrings;
using Geometry2;

namespace OpeningAnnotation
{
    /// <summary>
    /// Its only public entry is CreateOpeningAnnotation, and every other method here runs, directly
    /// or indirectly, inside the transaction that method opens.
    /// </summary>
    internal class OpeningAnnotator : AddInCommand
    {
        /// <summary>
        /// Documents that GetOpening searches for floors and roofs. CreateOpeningAnnotation sets
        /// it, so it is null until that method has run.
        /// </summary>
        List<Document> docs;

        public void CreateOpeningAnnotation(HostElementLink openingDetail, FamilyInstance openingObject, List<XYZ> pts, ViewPlan vp, Dictionary<XYZ, DataWall> dicWall, Dictionary<XYZ, List<Curve>> dicCurves, List<Document> linkedDocs, int iLevel)
        {
            // The first list entry becomes the document for the transaction and the drawing. An
            // empty list throws here, before the try block, so that exception is not caught.
            RevitDocument = linkedDocs[0];
            this.docs = linkedDocs;
            Transaction transaction = new Transaction(RevitDocument, ResourceStrings.StringLookup.GetString(0));
            // Placement and labels share one transaction. Any exception from either, such as a
            // null cast result or a Line.CreateBound call on points too close together, lands in
            // the catch and undoes everything drawn so far.
            try
            {
                transaction.Start();
                // The static form flag picks the overload: the grid-curve dictionary when set, the
                // wall-data dictionary otherwise, and the other dictionary is ignored. A false
                // return from an empty dictionary still lets the labels be drawn.
                if (OpeningViewDataSetForm.BRadSelGrid)
                {
                    SetOpeningDetailPlacement(openingDetail, pts, vp, dicCurves);
                }
                else
                {
                    SetOpeningDetailPlacement(openingDetail, pts, vp, dicWall);
                }
                SetOpeningDetailParValues(openingDetail, openingObject, pts, vp, iLevel);
                transaction.Commit();
            }
            catch (Exception)
            {
                // The exception is swallowed after the rollback, so the caller gets no signal that
                // nothing was created.
                transaction.RollBack();
            }
        }
        void SetOpeningDetailParValues(HostElementLink openingDetail, FamilyInstance openingObject,
                                        List<XYZ> pts, ViewPlan vp, int iLevel)
        {
            string strM = null;
            string strN = null;
            // strM receives the size or elevation text and strN the name text. They are handed to
            // DrawOpeningLabels in the order strN, strM.
            GetOpeningParValues(openingDetail, openingObject, iLevel, vp, ref strM, ref strN);

            // OrderBy builds a new list, so the caller's order is untouched. The two lowest-Y
            // points mark the bottom edge, and at least two points are required.
            pts = pts.OrderBy(x => x.Y).ToList();
            // Example: points (0,0), (1,0), (1,2), (0,2) sort with (0,0) and (1,0) first, so the
            // leader point is (0.5,0).
            XYZ ptLeftLeader = pts[0].Add(pts[1]).Divide(2);

            // The name text sits 800 mm to the right of and 400 mm below the leader point, with
            // both offsets converted by mmToFeet.
            XYZ ptNameInsert = new XYZ(ptLeftLeader.X + NumbericTools.mmToFeet(800)
                                         , ptLeftLeader.Y - NumbericTools.mmToFeet(400)
                                         , ptLeftLeader.Z);
            DrawOpeningLabels(ptLeftLeader, ptNameInsert, strN, strM, vp);
        }
        /// <summary>
        /// 设置开洞详图（对洞口直接放置详图）
        /// </summary>
        /// <param name="openingDetail">开洞详图族实例</param>
        /// <param name="pts">放置点位置集合</param>
        /// <param name="vp">俯视图</param>
        /// <param name="dicWall">放置点相邻墙</param>
        bool SetOpeningDetailPlacement(HostElementLink openingDetail, List<XYZ> pts, ViewPlan vp,
                                        Dictionary<XYZ, DataWall> dicWall)
        {

            XYZ ptChange = null;

            // The host's insertion point is mapped through the link instance transform when the
            // detail comes from a linked model. A host without a LocationPoint leaves lp null and
            // throws.
            LocationPoint lp = openingDetail.HostElement.Location as LocationPoint;
            //转换点位
            if (openingDetail.LinkInstance != null)
            {
                Transform transLink = (openingDetail.LinkInstance as Instance).GetTransform();
                ptChange = transLink.OfPoint(lp.Point);
            }
            else
            {
                ptChange = lp.Point;
            }
            XYZ ptTes = null;
            DataWall curTes = null;
            //确认点位最邻近的墙(最邻近的一堵轴网点，肯定就是墙)
            dicWall = dicWall.OrderBy(x => x.Key.DistanceTo(ptChange)).ToDictionary(pair => pair.Key, pair => pair.Value);
            if (dicWall.Count > 0)
            {
                curTes = dicWall.ElementAt(0).Value;
                ptTes = dicWall.ElementAt(0).Key;
            }
            else
            {
                // With no candidate walls nothing is dimensioned and false is returned; the caller
                // still draws the labels.
                return false;
            }
            //重新捕捉点位
            List<XYZ> ptsCur = new List<XYZ>();
            // Appending the first point again closes the ring, so n points give n edges, the last
            // running from the final point back to the first.
            pts.ForEach(x => ptsCur.Add(x));
            ptsCur.Add(pts[0]);
            List<Line> lines = new List<Line>();
            List<XYZ> ptCurs = new List<XYZ>();
            for (int i = 0; i < ptsCur.Count - 1; i++)
            {
                // Edges are flattened to the Z of the chosen wall point so they share its plane.
                // Two consecutive points closer than Revit's minimum curve length make CreateBound
                // throw.
                XYZ ptf = new XYZ(ptsCur[i].X, ptsCur[i].Y, ptTes.Z);
                XYZ ptl = new XYZ(ptsCur[i + 1].X, ptsCur[i + 1].Y, ptTes.Z);
                Line line = Line.CreateBound(ptf, ptl);
                lines.Add(line);
                if (i < pts.Count)
                {
                    ptCurs.Add(ptf);
                }
            }
            // If either stored wall curve is not a Line, the cast yields null and
            // PlaceOpeningDetail then fails inside the transaction.
            Line curveLineFirst = curTes.curvrFirst as Line;
            Line curveLineSecond = curTes.curveSecond as Line;
            double dFirstWallHalfWidth = curTes.dFirstWallWidth;
            double dSecondWallHalfWidth = curTes.dSecondWallWidth;
            // The two calls swap the walls, so each wall dimensions the edge parallel to it,
            // offset by the other wall's width.
            PlaceOpeningDetail(curveLineFirst, curveLineSecond, dFirstWallHalfWidth, dSecondWallHalfWidth, ptTes, lines, vp);
            PlaceOpeningDetail(curveLineSecond, curveLineFirst, dSecondWallHalfWidth, dFirstWallHalfWidth, ptTes, lines, vp);
            return true;
        }

        /// <summary>
        /// Grid variant. It takes the grid point nearest the detail and dimensions the opening
        /// against that point's grid curves, depending on how many crossings the edges make with
        /// them: 0, 2 or 4. Any other count draws nothing but still returns true.
        /// </summary>
        bool SetOpeningDetailPlacement(HostElementLink openingDetail, List<XYZ> pts, ViewPlan vp,Dictionary<XYZ, List<Curve>> dicWall)
        {
            XYZ ptChange = null;

            LocationPoint lp = openingDetail.HostElement.Location as LocationPoint;
            //转换点位
            if (openingDetail.LinkInstance != null)
            {
                Transform transLink = (openingDetail.LinkInstance as Instance).GetTransform();
                ptChange = transLink.OfPoint(lp.Point);
            }
            else
            {
                ptChange = lp.Point;
            }

            XYZ ptTes = null;
            List<Curve> curTes = null;
            // Uses the same nearest-point choice as the wall overload. An empty dictionary returns
            // false before any geometry is built.
            dicWall = dicWall.OrderBy(x => x.Key.DistanceTo(ptChange)).ToDictionary(pair => pair.Key, pair => pair.Value);
            if (dicWall.Count > 0)
            {
                ptTes = dicWall.ElementAt(0).Key;
                curTes = dicWall.ElementAt(0).Value;
            }
            else
            {
                return false;
            }
            //重新捕捉点位
            List<XYZ> ptsCur = new List<XYZ>();
            pts.ForEach(x => ptsCur.Add(x));
            ptsCur.Add(pts[0]);
            List<Line> lines = new List<Line>();
            List<XYZ> ptCurs = new List<XYZ>();
            for (int i = 0; i < ptsCur.Count - 1; i++)
            {
                XYZ ptf = new XYZ(ptsCur[i].X, ptsCur[i].Y, ptTes.Z);
                XYZ ptl = new XYZ(ptsCur[i + 1].X, ptsCur[i + 1].Y, ptTes.Z);
                Line line = Line.CreateBound(ptf, ptl);
                lines.Add(line);
                if (i < pts.Count)
                {
                    ptCurs.Add(ptf);
                }
            }
            List<XYZ> newPts = new List<XYZ>();

            List<Line> newLines = new List<Line>();
            // Every edge is tested against every grid curve. An edge crossing two curves is added
            // twice, once per crossing point, which keeps newPts and newLines index-aligned.
            foreach (Line lineOpen in lines)
            {
                foreach (Curve curve in curTes)
                {
                    ObmeMex hyCurve = new ObmeMex(curve as Line);
                    XYZ ptIntersection= hyCurve.IntersectionPoint(lineOpen);
                    if (ptIntersection != null)
                    {
                        newPts.Add(ptIntersection);
                        newLines.Add(lineOpen);
                    }
                }              
            }
            // No edge crosses a grid line, so the corner nearest the grid point is projected onto
            // each grid curve. This indexes ptCurs[2] and ptsObmeMex[1], so it needs at least three
            // opening points and two grid curves.
            if (newPts.Count == 0)
            {
                // ptCurs holds only the original corners, without the closing duplicate, so after
                // sorting ptCurs[1] and ptCurs[2] are the second and third nearest corners.
                ptCurs = ptCurs.OrderBy(x => x.DistanceTo(ptTes)).ToList();
                XYZ ptChangeSec = ptCurs[0];
                List<XYZ> ptsObmeMex = new List<XYZ>();
                foreach (Curve curve in curTes)
                {
                    ObmeMex EachCurve = new ObmeMex(curve as Line);
                    ptsObmeMex.Add(EachCurve.GetProject(ptChangeSec));
                }
                // Each direction points from a projection toward the corner, that is away from the
                // first or second grid curve, and sets the side on which the dimension lines are
                // offset.
                XYZ dirFirst = ptChangeSec.Subtract (ptsObmeMex[0]).Normalize();
                XYZ dirSecond = ptChangeSec.Subtract(ptsObmeMex[1]).Normalize();

                // For each grid curve two dimensions are drawn, an opening side and the corner's
                // distance to the curve, each on a plane line running from the projection to the
                // corner.
                Line linePlane = Line.CreateBound(ptsObmeMex[0], ptChangeSec);
                DrawDimension(ptCurs[1], ptCurs[2], dirSecond, vp, linePlane, false);
                DrawDimension(ptsObmeMex[0], ptChangeSec, dirSecond, vp, linePlane, false);

                Line linePlaneTwo = Line.CreateBound(ptsObmeMex[1], ptChangeSec);
                DrawDimension(ptCurs[1], ptChangeSec,  dirFirst, vp, linePlaneTwo, false);
                DrawDimension(ptsObmeMex[1], ptChangeSec, dirFirst, vp, linePlaneTwo, false);

            }
            if (newPts.Count==2)
            {
                // With two crossings, one grid curve runs through the opening. curveRotate is a
                // grid curve parallel to a crossing edge. The break leaves only the inner loop, so
                // the last such curve in curTes is kept; if none is found it stays null and the
                // next lines throw.
                Curve curveRotate = null;
                foreach (Curve curve in curTes)
                {
                    ObmeMex hyCurve = new ObmeMex(curve as Line);
                    foreach (Line obmemex in newLines)
                    {
                        if (hyCurve.IsParallel(obmemex,0.0001))
                        {
                            curveRotate = curve;
                            break;
                        }
                    }
                }
                // After sorting, newPts[0] is the crossing nearest curveRotate and newLines[0] is
                // the crossing edge nearest the grid point.
                newPts = newPts.OrderBy(x => curveRotate.Distance(x)).ToList();
                newLines = newLines.OrderBy(x => x.Distance(ptTes)).ToList();
                ObmeMex hyRot = new ObmeMex(curveRotate as Line);
                // Projecting the edge's start onto curveRotate gives the foot point for the
                // edge-to-grid offset dimension.
                XYZ ptRot = hyRot.GetProject(newLines[0].GetEndPoint(0));
                XYZ ptRotTwo = hyRot.GetProject(newLines[0].GetEndPoint(1));
                XYZ dirFirst = newLines[0].GetEndPoint(0).Subtract(newPts[0]).Normalize();
                // dirSecond points from the grid point toward the crossing, so -dirSecond offsets
                // the split dimensions back toward the grid point.
                XYZ dirSecond = newPts[0].Subtract(ptTes).Normalize();
                Line linePlane = Line.CreateBound(newLines[0].GetEndPoint(0), ptRot);
                DrawDimension(newLines[0].GetEndPoint(0), ptRot, dirFirst, vp, linePlane, false);
                Line linePlaneFir = Line.CreateBound(newLines[0].GetEndPoint(0), newPts[0]);
                // The crossing edge is split at the crossing point: start-to-crossing and
                // end-to-crossing are dimensioned separately.
                DrawDimension(newLines[0].GetEndPoint(0), newPts[0], -dirSecond, vp, linePlaneFir, false);

                Line linePlaneTwo = Line.CreateBound(newLines[0].GetEndPoint(1), newPts[0]);
                DrawDimension(newLines[0].GetEndPoint(1), newPts[0], -dirSecond, vp, linePlaneTwo, false);

            }
            if (newPts.Count == 4)
            {
                List<Line> ptsLine = new List<Line>();
                // With four crossings, two grid curves cut the opening. ptsCur still holds the
                // closing duplicate of the first point, so the nearest corner may appear twice;
                // that does not change which edges touch it.
                ptsCur = ptsCur.OrderBy(x => x.DistanceTo(ptTes)).ToList();
                foreach (Line line in lines)
                {
                    // Keeps only the edges that pass through the corner nearest the grid point.
                    if (new ObmeMex(line).IsPointOnLine(ptsCur[0]))
                    {
                        ptsLine.Add(line);
                    }
                }

                foreach (Line line in ptsLine)
                {
                    // On each kept edge the crossing nearest that edge comes first. The edge is
                    // split there into two dimensions offset away from the grid point.
                    newPts = newPts.OrderBy(x => line.Distance(x)).ToList();
                    XYZ ptNormal = ptTes.Subtract(newPts[0]).Normalize();
                    Line newLine = Line.CreateBound(line.GetEndPoint(0), newPts[0]);
                    DrawDimension(line.GetEndPoint(0), newPts[0], -ptNormal, vp, newLine, false);
                    Line newLineTwo = Line.CreateBound(newPts[0], line.GetEndPoint(1));
                    DrawDimension(newPts[0], line.GetEndPoint(1), -ptNormal, vp, newLineTwo, false);
                }
            }

            return true;
        }

        /// <summary>
        /// 获取开洞详图放置时的参数值
        /// </summary>
        /// <param name="openingDetail">开洞详图族实例</param>
        /// <param name="openingObject">开洞对象族实例</param>
        /// <param name="iLevel">楼偏层号</param>
        /// <param name="vp">俯视图</param>
        void GetOpeningParValues(HostElementLink openingDetail, FamilyInstance openingObject,
                                     int iLevel, ViewPlan vp, ref String str1,ref String str2)
        {
            // Level 4 reads parameters from the detail's own host instance. Every other level
            // reads them from openingObject, which must then be non-null because its family name
            // is read further down.
            FamilyInstance fi = null;
            if(iLevel == 4)
            {
                fi = openingDetail.HostElement as FamilyInstance;
            }
            else
            {
                fi = openingObject;
            }
            double dw = 0, dh = 0, db=0,dbl = 0,dbh=0;
            // Six parameters are looked up by resource name. A missing one leaves its value at 0,
            // so the label shows 0 for it.
            Parameter s1 = FindParameter(fi, ResourceStrings.StringLookup.GetString(10));
            Parameter s2 = FindParameter(fi, ResourceStrings.StringLookup.GetString(18));
            Parameter s3 = FindParameter(fi, ResourceStrings.StringLookup.GetString(230));
            Parameter s4 = FindParameter(fi, ResourceStrings.StringLookup.GetString(26));
            Parameter s5 = FindParameter(fi, ResourceStrings.StringLookup.GetString(254));
            Parameter s6 = FindParameter(fi, ResourceStrings.StringLookup.GetString(262));
            // dbl is converted from feet to mm, as the other four values are.
            if (s5 != null)
            {
                // When both alternative parameters exist, the first one wins.
                dbl = NumbericTools.feetTomm(s5.AsDouble());
            }
            else if (s6 != null)
            {
                dbl = NumbericTools.feetTomm(s6.AsDouble());
            }
            if (s1 != null)
            {
                dw = NumbericTools.feetTomm(s1.AsDouble());
            }
            if (s2 != null)
            {
                dh = NumbericTools.feetTomm(s2.AsDouble());
            }
            if (s3 != null)
            {
                db = NumbericTools.feetTomm(s3.AsDouble());
            }
            if (s4 != null)
            {
                dbh = NumbericTools.feetTomm(s4.AsDouble());
            }
            // Convert.ToInt32 rounds to the nearest integer and sends halves to even: 1199.6
            // becomes 1200, and 1200.5 becomes 1200.
            string sW = Convert.ToInt32(dw).ToString();
            string sH = Convert.ToInt32(dh).ToString();
            string sD = Convert.ToInt32(db).ToString();
            string sBH = Convert.ToInt32(dbh).ToString();
            string sBL = Convert.ToInt32(dbl).ToString();
            string strNameFi = fi.Symbol.Family.Name.ToString();
            string strNameOpen = null;
            if (iLevel != 4)
            {
                strNameOpen = openingObject.Symbol.Family.Name.ToString();
            }
            // Level 4: str2 is a fixed resource text, and str1 joins width, height and the third
            // size with the separator resource. For example, 1200, 600 and 300 become 1200,
            // separator, 600, separator, 300.
            if (iLevel == 4)
            {
                str2 = ResourceStrings.StringLookup.GetString(238);
                str1 = sW + ResourceStrings.StringLookup.GetString(120) + sH + ResourceStrings.StringLookup.GetString(120) + sD;
            }
            else
            {
                // Both branches build str2 the same way: the family name, a resource text, the
                // height difference in whole mm, then a closing resource. Only str1 differs. A
                // family name containing resource 270 gets width, height and the s4 value; any
                // other name gets the s5 or s6 value wrapped in resources 310 and 318.
                if (strNameOpen.Contains(ResourceStrings.StringLookup.GetString(270)))
                {
                    string sText1 = Convert.ToInt32(NumbericTools.feetTomm(GetLevelDif(openingDetail, openingObject, vp))).ToString();
                    str2 = strNameFi + ResourceStrings.StringLookup.GetString(278) + sText1 + ResourceStrings.StringLookup.GetString(302);
                    str1 = sW + ResourceStrings.StringLookup.GetString(120) + sH + ResourceStrings.StringLookup.GetString(120) + sBH + ResourceStrings.StringLookup.GetString(212);
                }
                else
                {
                    string sText1 = Convert.ToInt32(NumbericTools.feetTomm(GetLevelDif(openingDetail, openingObject, vp))).ToString();
                    str2 = strNameFi + ResourceStrings.StringLookup.GetString(278) + sText1 + ResourceStrings.StringLookup.GetString(302);
                    str1 = ResourceStrings.StringLookup.GetString(310) + sBL + ResourceStrings.StringLookup.GetString(318);
                }
            }
        }
        /// <summary>
        /// Picks the opening edge parallel to the first wall and nearest it, then dimensions its
        /// full length. It also dimensions a second span, from the edge end nearer the second wall
        /// to a point half of dSecond along the edge from where the edge's line meets that wall. If
        /// no edge is parallel, line stays null and the call throws inside the caller's
        /// transaction.
        /// </summary>
        void PlaceOpeningDetail(Line curLinFir, Line curLinSec, double dFirst, double dSecond,
                                        XYZ ptTes, List<Line> lines, ViewPlan vp)
        {
            Line line = null;
            double dhsec = 0;
            // Starting at MaxValue guarantees the first parallel edge is taken. A later edge
            // replaces it only when Geometry.GreaterThan finds it nearer.
            double dTemp = double.MaxValue;
            foreach (Line lineTes in lines)
            {
                ObmeMex lineF = new ObmeMex(lineTes);
                if (lineF.IsParallel(curLinFir, 0.0001))
                {
                    double d = lineF.GetDistance(curLinFir);
                    if (Geometry.GreaterThan(dTemp, d))
                    {
                        dTemp = d;
                        line = lineTes;
                        dhsec = dSecond;
                    }
                }
            }

            List<XYZ> ptsFir = new List<XYZ>();
            ptsFir.Add(line.GetEndPoint(0));
            ptsFir.Add(line.GetEndPoint(1));

            // The edge is extended to an unbounded line, so it meets the second wall's curve even
            // when the edge itself stops short of it.
            HYCurve hyLinfir = new HYCurve(Line.CreateUnbound(line.GetEndPoint(0), line.Direction));
            XYZ ptInter = hyLinfir.IntersectionPoint(curLinSec);
            ptsFir = ptsFir.OrderBy(x => x.DistanceTo(ptInter)).ToList();

            // DirFir runs from the meeting point toward the nearer edge end. DirSec runs from the
            // wall point to the meeting point and sets the side of the dimension offset.
            XYZ DirFir = ptsFir[0].Subtract(ptInter).Normalize();
            XYZ DirSec = ptInter.Subtract(ptTes).Normalize();
            // Example: with dhsec equal to 0.4, ptT lies 0.2 along the edge from the meeting
            // point.
            XYZ ptT = ptInter.Add(DirFir * 0.5 * dhsec);
            Line linePlaneFir = Line.CreateBound(ptsFir[0], ptsFir[1]);
            DrawDimension(ptsFir[0], ptsFir[1], DirSec, vp, linePlaneFir, false);
            // The second dimension is skipped when the edge end lies within 0.8 mm of ptT, where
            // it would be almost zero length.
            if (!Geometry.Lessthan_Or_Equal(ptsFir[0].DistanceTo(ptT), NumbericTools.mmToFeet(0.8)))
            {
                Line linePlaneSec = Line.CreateBound(ptsFir[0], ptT);
                DrawDimension(ptsFir[0], ptT, DirSec, vp, linePlaneSec, false);
            }
        }
        /// <summary>
        /// 因为楼层偏移的问题得到一个族实例后需要得出所替代族的参数。
        /// 要根据点来选择一个墙图元，同时也需考虑楼层偏移的问题。
        /// </summary>
        double GetLevelDif(HostElementLink fi, FamilyInstance openingObject,ViewPlan ps)
        {
            // The link transform, if any, applies only to the detail's point; the floor or roof
            // point is taken untransformed. The result is the detail's Z minus that element's
            // highest upward-face Z in internal units, or 0 when no floor or roof is found.
            Transform t = null;
            if (fi.LinkInstance != null)
            {
                t = (fi.LinkInstance as Instance).GetTransform();
            }
            XYZ pt = GetPoint(fi.HostElement, t);
            Element elOpening = GetOpening(fi.HostElement, ps);
            if (elOpening != null)
            {
                XYZ ptWall = GetPoint(elOpening,null);
                return pt.Z - ptWall.Z;
            }
            return 0;
        }

        /// <summary>
        /// Collects origins of the planar faces that GeometryHelper.CollectFacesByNormal gathers
        /// for +Z, mapping family-instance origins through GetTotalTransform. With trans the lowest
        /// transformed Z is returned, without it the highest. If there are no planar faces the list
        /// is empty and the indexing throws.
        /// </summary>
        XYZ GetPoint(Element e, Transform trans)
        {
            List<Face> lsfaces = new List<Face>();
            List<XYZ> ptOrigList = new List<XYZ>();
            GeometryHelper.CollectFacesByNormal(e, ref lsfaces, XYZ.BasisZ, null);
            foreach (var f in lsfaces)
            {
                PlanarFace pface = f as PlanarFace;
                if (pface != null)
                {
                    if (e is FamilyInstance)
                    {
                        Transform tran = (e as FamilyInstance).GetTotalTransform();
                        if (tran != null)
                        {
                            XYZ pt = tran.OfPoint(pface.Origin);
                            ptOrigList.Add(pt);
                        }
                    }
                    else
                    {
                        ptOrigList.Add(pface.Origin);
                    }
                }
            }
            List<XYZ> ptsTemp = new List<XYZ>();
            if (trans != null)
            {
                
                ptOrigList.ForEach(x => ptsTemp.Add(trans.OfPoint(x)));
                ptsTemp = ptsTemp.OrderBy(x => x.Z).ToList ();
                return ptsTemp[0];
            }
            else
            {
                ptOrigList = ptOrigList.OrderByDescending(x => x.Z).ToList ();
                return ptOrigList[0];
            }
        }

        /// <summary>
        /// Searches each document in docs order, floors before roofs within a document, and returns
        /// only the first element found.
        /// </summary>
        Element GetOpening(Element o, ViewPlan vp)
        {
            List<Element> eles = new List<Element>();
            foreach (var item in docs)
            {
                Element el= GetIn(item,vp,o, BuiltInCategory.OST_Floors);
                if (el != null)
                {
                    eles.Add(el);
                }
                Element el1 = GetIn(item, vp, o, BuiltInCategory.OST_Roofs);
                if (el1 != null)
                {
                    eles.Add(el1);
                }
            }
            if (eles.Count > 0)
            {
                return eles[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the first instance of the category whose bounding box overlaps the target's view
        /// bounding box lowered by one internal unit (one foot), which reaches elements just below
        /// the target. Any exception, such as a null bounding box when the element has none in this
        /// view, returns null instead of propagating.
        /// </summary>
        Element GetIn(Document doc, ViewPlan ps,Element e, BuiltInCategory bincategory)
        {
            Outline outline = null;
            try
            {
                BoundingBoxXYZ boundingBoxxyz = e.get_BoundingBox(ps);
                outline = new Outline(boundingBoxxyz.Min.Subtract(XYZ.BasisZ), boundingBoxxyz.Max.Subtract(XYZ.BasisZ));

                if (outline == null || outline.IsEmpty)
                {
                    return null;
                }

                FilteredElementCollector fec = new FilteredElementCollector(doc);
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
                List<Element> rvtEleList = fec.OfCategory(bincategory)
                    .WhereElementIsNotElementType()
                    .WherePasses(filter).ToElements().ToList();
                if (rvtEleList != null && rvtEleList.Count > 0)
                {
                    return rvtEleList[0];
                }
            }
            catch (Exception)

            {
                return null;
            }

            return null;
        }
    }




}
