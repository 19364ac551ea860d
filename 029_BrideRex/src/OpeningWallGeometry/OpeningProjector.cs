/*
 * Dimensions an opening point against the walls nearest to it in a plan view. ProjectOpening opens
 * one transaction on the given document. The static BRadSelGrid flag picks either the axis-curve
 * dictionary (FindWallAxis) or the wall-data dictionary (FindSelectWallLocation), and
 * DrawInSideRect runs only when that path returns true. Both paths map the opening point through
 * the link instance transform when the host is linked, then take the dictionary entry whose key
 * lies nearest to the point. HasIntersectingFace, CollectFaceCurves, ChangeCurvePlane and
 * IsLineEqual are the geometric tests those paths rely on.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using ElementModels;

namespace OpeningWallGeometry
{
    internal partial class OpeningProjector : WallOpening.WallOpeningCreator
    {
        /// <summary>
        /// 画实线并把实体线给Z轴
        /// </summary>
        public void ProjectOpening(HostElementLink hostLink, ViewPlan activeView, Dictionary<XYZ, BrideRex.DataWall> dictionaryWall, Dictionary<XYZ, List<Curve>> dictionarySelWall, Document docMEP, XYZ ptInOpening, Element selelement)
        {
            // Set before the transaction is created, so the transaction and the inherited drawing
            // calls work on docMEP.
            RevitDocument = docMEP;
            Transaction t1 = new Transaction(RevitDocument, ResourceStrings.StringLookup.GetString(0));

            try
            {
                t1.Start();
                bool isDraw = true;
                // Only the dictionary that matches the flag is read; the other argument is
                // ignored.
                if (BrideRex.OpeningViewDataSetForm.BRadSelGrid == true)
                {
                    isDraw = FindWallAxis(hostLink, activeView, dictionarySelWall, ptInOpening);
                }
                else
                {
                    isDraw = FindSelectWallLocation(hostLink, activeView, dictionaryWall, ptInOpening);
                }

                // In every path that returns false, nothing has been drawn yet, and the commit
                // still runs with no changes.
                if (isDraw)
                {
                    DrawInSideRect(hostLink, activeView, ptInOpening, 0);//画里面的矩形
                }
                t1.Commit();
            }
            catch (Exception)
            {
                // Any exception discards every dimension drawn in this transaction and is not
                // rethrown.
                t1.RollBack();
            }

        }
        /// <summary>
        /// 找到选择墙两个定位轴
        /// </summary>
        private bool FindWallAxis(HostElementLink hostLink, ViewPlan activeView, Dictionary<XYZ, List<Curve>> dictionaryWall, XYZ ptInOpening)
        {
            //把选择到面上的洞口平面投射到剖视图上
            XYZ ptProject = null;
            // tran stays null for an unlinked host; HasIntersectingFace reads null as "do not
            // transform the edges".
            Transform tran = null;
            if (hostLink.LinkInstance != null)
            {
                tran = (hostLink.LinkInstance as Instance).GetTransform();
                ptProject = tran.OfPoint(ptInOpening);
            }
            else
            {
                ptProject = ptInOpening;
            }
            XYZ ptFirst = null;
            List<Curve> curveWall = new List<Curve>();
            // Rebuilding the dictionary in distance order makes ElementAt(0) the nearest key. For
            // example, keys 2 ft and 5 ft from ptProject put the 2 ft entry first. This reassigns
            // only the parameter, not the caller's dictionary.
            dictionaryWall = dictionaryWall.OrderBy(x => x.Key.DistanceTo(ptProject)).ToDictionary(x => x.Key, y => y.Value);
            if (dictionaryWall.Count > 0)
            {
                ptFirst = dictionaryWall.ElementAt(0).Key;
                // The entry must hold at least two curves, since indexes 0 and 1 are read below.
                curveWall = dictionaryWall.ElementAt(0).Value;
            }
            else
            {
                return false;
            }
            List<Curve> curveOptWall = new List<Curve>();
            // Moves ptFirst and both curves to ptProject's Z, so projections and dimension lines
            // lie in the opening's plane. For example, a curve (0,0,0)-(10,0,0) with ptProject at
            // Z=3 becomes (0,0,3)-(10,0,3).
            ChangeCurvePlane(ref ptFirst, curveWall, ref curveOptWall, ptProject);//转剖面
            bool b1 = HasIntersectingFace(curveWall[0], hostLink.HostElement, tran);
            bool b2 = HasIntersectingFace(curveWall[1], hostLink.HostElement, tran);

            // Neither axis crosses the host's upward face, so the point is dimensioned from both
            // axes.
            if (!b1 && !b2)
            {
                XYZ pipeProject1 = new HYCurve(curveOptWall[0]).GetProject(ptProject, false);

                //找到另外一个点
                XYZ pipeProject2 = new HYCurve(curveOptWall[1]).GetProject(ptProject, false);


                // The directions run from the nearest key, now at the opening's height, toward
                // each projection foot.
                XYZ pipeDir1 = pipeProject1.Subtract(ptFirst).Normalize();
                XYZ pipeDir2 = pipeProject2.Subtract(ptFirst).Normalize();

                Autodesk.Revit.DB.Line line1 = Line.CreateBound(pipeProject1, ptProject);
                DrawDimension(pipeProject1, ptProject, pipeDir1, activeView, line1, false);

                Autodesk.Revit.DB.Line line2 = Line.CreateBound(ptProject, pipeProject2);
                DrawDimension(ptProject, pipeProject2, pipeDir2, activeView, line2, false);
            }
            else if ((b1 && !b2) || (!b1 && b2))
            {
                // Testing the flattened curves gives the same answers as b1 and b2, because
                // HasIntersectingFace reads only a curve's X and Y. curve1 therefore ends up as
                // the axis that does not cross the face.
                Curve curve1 = null;
                if (HasIntersectingFace(curveOptWall[0], hostLink.HostElement, tran))
                {
                    curve1 = curveOptWall[1];
                }
                if (HasIntersectingFace(curveOptWall[1], hostLink.HostElement, tran))
                {
                    curve1 = curveOptWall[0];
                }
                XYZ pipeProject1 = new HYCurve(curve1).GetProject(ptProject, false);
                // The cast requires the axis to be a Line. Here the dimension direction is the
                // axis's own direction, not the direction toward the foot.
                XYZ pipeDir1 = ((Line)curve1).Direction.Normalize();
                Autodesk.Revit.DB.Line line1 = Line.CreateBound(pipeProject1, ptProject);
                DrawDimension(pipeProject1, ptProject, pipeDir1, activeView, line1, false);

            }

            // When both axes cross the face, nothing is drawn, and returning false also skips
            // DrawInSideRect.
            if (b1 & b2)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 找到选择墙两个定位轴
        /// </summary>
        private bool FindSelectWallLocation(HostElementLink hostLink, ViewPlan activeView, Dictionary<XYZ, BrideRex.DataWall> dictionaryWall, XYZ ptInOpening)
        {
            BrideRex.DataWall dataWall = null;
            //把选择到面上的洞口平面投射到剖视图上
            XYZ ptProject;
            if (hostLink.LinkInstance != null)
            {
                Transform tran = (hostLink.LinkInstance as Instance).GetTransform();
                ptProject = tran.OfPoint(ptInOpening);

            }
            else
            {
                ptProject = ptInOpening;
            }
            dataWall = null;
            // Same nearest-key selection as in FindWallAxis.
            dictionaryWall = dictionaryWall.OrderBy(x => x.Key.DistanceTo(ptProject)).ToDictionary(x => x.Key, y => y.Value);
            if (dictionaryWall.Count > 0)
            {
                dataWall = dictionaryWall.ElementAt(0).Value;
            }
            else
            {
                return false;
            }
            double firstWallWidth = dataWall.dFirstWallWidth;
            // Foot of the opening point on the first wall's edge line, as returned by
            // ObmeMex.GetProject.
            XYZ pipeProject1 = new ObmeMex((dataWall.curvrFirst as Line)).GetProject(ptProject);//得到墙边线的投影点
            Autodesk.Revit.DB.Line line1 = Autodesk.Revit.DB.Line.CreateBound(ptProject, pipeProject1);//连接洞口点与投影点
            XYZ pipeDir1 = ptProject.Subtract(pipeProject1).Normalize();
            // Steps from the foot toward the opening by half the first wall's width. For example,
            // with width 0.8, foot (0,0,0) and point (0,5,0), the direction is (0,1,0) and linePt1
            // is (0,0.4,0).
            XYZ linePt1 = pipeProject1.Add((pipeDir1 * 0.5 * firstWallWidth));
            // True only when the foot-to-point line is perpendicular to the edge line.
            bool b1 = IsLineEqual(dataWall.curvrFirst as Line, line1);
            double SecondWallWidth = dataWall.dSecondWallWidth;
            XYZ pipeProject2 = new ObmeMex((dataWall.curveSecond as Line)).GetProject(ptProject);
            Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(ptProject, pipeProject2);
            XYZ pipeDir2 = ptProject.Subtract(pipeProject2).Normalize();
            XYZ linePt2 = pipeProject2.Add((pipeDir2 * 0.5 * SecondWallWidth));
            bool b2 = IsLineEqual(dataWall.curveSecond as Line, line2);
            // Both feet must be perpendicular before any dimension is drawn; otherwise the method
            // returns false with nothing drawn.
            if (b1 & b2)
            {
                Autodesk.Revit.DB.Line line3 = Autodesk.Revit.DB.Line.CreateBound(ptProject, linePt1);//连接洞口点与投影点
                DrawDimension(ptProject, linePt1, pipeDir2, activeView, line3, false);
                Autodesk.Revit.DB.Line line4 = Autodesk.Revit.DB.Line.CreateBound(linePt2, ptProject);//连接洞口点与投影点
                DrawDimension(ptProject, linePt2, pipeDir1, activeView, line4, false);
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Appends the curve of every edge in every loop of the face, outer and inner, to s in loop
        /// order, without clearing s first.
        /// </summary>
        public bool CollectFaceCurves(Face o, ref List<Curve> s)
        {
            EdgeArrayArray earr = o.EdgeLoops;
            if (earr.Size < 0)
            {
                return false;
            }
            foreach (EdgeArray e in earr)
            {
                if (e.Size < 0)
                {
                    continue;
                }
                foreach (Edge item in e)
                {
                    Curve cur = item.AsCurve();
                    s.Add(cur);
                }
            }
            if (s.Count < 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断曲线是否与构件的面相交
        /// </summary>
        public bool HasIntersectingFace(Curve o, Element s, Transform t)
        {


            List<Face> lstWallFaces = new List<Face>();
            // Gathers the element's faces filtered by the BasisZ normal through
            // Geometry2.GeometryHelper.
            Geometry2.GeometryHelper.CollectFacesByNormal(s, ref lstWallFaces, XYZ.BasisZ, null);


            if (lstWallFaces.Count <= 0)
            {
                return false;
            }
            // Only the last collected face is tested, in whatever order CollectFacesByNormal
            // returns them.
            Face face = lstWallFaces[lstWallFaces.Count - 1];
            List<Curve> lstcs = new List<Curve>();
            if (!CollectFaceCurves(face, ref lstcs))
            {
                return false;
            }

            // In this branch any edge that the curve crosses decides; if there are
            // no edges, point1 stays null.
            if (t == null)
            {
                List<XYZ> point1 = null;
                foreach (var item in lstcs)
                {
                    // Rebuilds the test curve with its own X and Y but the edge's endpoint Z
                    // values, so the crossing is checked at the edge's height. The first edge with
                    // any intersection point returns true.
                    point1 = new HYCurve(Line.CreateBound(new XYZ(o.GetEndPoint(0).X, o.GetEndPoint(0).Y, item.GetEndPoint(0).Z), new XYZ(o.GetEndPoint(1).X, o.GetEndPoint(1).Y, item.GetEndPoint(1).Z))).IntersectionAllPoint(item);
                    if (point1.Count > 0)
                    {
                        return true;
                    }
                }
                if (point1.Count > 0)
                {
                    return true;
                }
            }
            else
            {
                foreach (var item in lstcs)
                {
                    // Edges are moved through the link transform so they share coordinates with
                    // ptProject, which the same transform produced.
                    Curve edge = item.CreateTransformed(t);
                    List<Autodesk.Revit.DB.XYZ> point1 = new HYCurve(Line.CreateBound(new XYZ(o.GetEndPoint(0).X, o.GetEndPoint(0).Y, edge.GetEndPoint(0).Z), new XYZ(o.GetEndPoint(1).X, o.GetEndPoint(1).Y, edge.GetEndPoint(1).Z))).IntersectionAllPoint(edge);
                    if (point1.Count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 该函数功能用于把点变换到立面上
        /// </summary>
        private void ChangeCurvePlane(ref XYZ ptFirst, List<Curve> curveWall, ref List<Curve> curveOptWall, XYZ ptInOpening)
        {
            // Only Z changes; ptFirst is replaced through ref, and the flattened lines are
            // appended to curveOptWall.
            ptFirst = new XYZ(ptFirst.X, ptFirst.Y, ptInOpening.Z);
            foreach (var item in curveWall)
            {
                Line pline = Line.CreateBound(new XYZ(item.GetEndPoint(0).X, item.GetEndPoint(0).Y, ptInOpening.Z), new XYZ(item.GetEndPoint(1).X, item.GetEndPoint(1).Y, ptInOpening.Z));
                curveOptWall.Add(pline);
            }

        }
        
        /// <summary>
        ///  是否垂直
        /// </summary>
        /// <param name="firstLine"></param>
        /// <param name="line1"></param>
        /// <returns></returns>
        private bool IsLineEqual(Autodesk.Revit.DB.Line firstLine, Autodesk.Revit.DB.Line line1)
        {

            // This tests perpendicularity, not equality. AngleTo returns a value from 0 to π, and
            // the result is true when it matches π/2 within NorvaDor.Geometry.IsEqual's tolerance.
            // For example, directions (1,0,0) and (0,1,0) give π/2, so the result is true.
            XYZ firstDir = firstLine.Direction.Normalize();
            XYZ Dir1 = line1.Direction.Normalize();

            double crossDistance = firstDir.AngleTo(Dir1);

            if (NorvaDor.Geometry.IsEqual(crossDistance, Math.PI/2))
            {
                return true;
            }
            return false;
        }
    }
}
