/*
 * Provides geometry helpers for Revit faces and solids. It measures the gap between two planar
 * faces by casting a line from edge endpoints along a face normal, and it gathers face boundary
 * points. It computes axis-aligned extents of elements or solids and lays a regular grid of points
 * over those extents. GetBoundingExtents or GetSolidExtents feed SetExtentsFromPoints to produce a
 * max/min pair, which BuildGridPoints turns into rows of corner points plus a list of Z levels.
 * GetEdgeDistance relies on GetDistanceToFace, BuildGridPoints relies on GeneratePointRow for its
 * first and bottom rows, and -1 or null outputs signal that nothing could be computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using ZalreNor.Math;
using VelbeNex.FaceCalculateUtility;

namespace Geometry2
{
    internal class GeometryUtility2
    {
        /// <summary>
        /// 取面积不大于另一面的那个面，用其边线端点计算到另一面的距离
        /// </summary>
        /// <param name="firstFace"></param>
        /// <param name="secondFace"></param>
        /// <returns>无法求得时返回-1</returns>
        internal static double GetEdgeDistance(Autodesk.Revit.DB.PlanarFace firstFace, Autodesk.Revit.DB.PlanarFace secondFace)
        {
            // aBiggerFace receives firstFace when Lessthan_Or_Equal reports that its area does not
            // exceed secondFace's, so it holds the face whose area is not larger, and its edges
            // supply the sample points; aSmallerFace takes the other face, which is the one
            // measured against.
            Autodesk.Revit.DB.PlanarFace aBiggerFace =
                ZalreNor.Math.MathUtility.Lessthan_Or_Equal(firstFace.Area, secondFace.Area) ? firstFace : secondFace;
            Autodesk.Revit.DB.PlanarFace aSmallerFace =ZalreNor.Math.MathUtility.Lessthan_Or_Equal(firstFace.Area, secondFace.Area) ? secondFace : firstFace;
            // -1 is the not-found value, returned when the sampled face has no edge points or when
            // no endpoint's normal line meets aSmallerFace.
            double dist = -1;
            IList<CurveLoop> loops = aBiggerFace.GetEdgesAsCurveLoops();
            foreach (CurveLoop loop in loops)
            {
                foreach (Curve crv in loop)
                {
                    // Both endpoints of each curve are tried, so a vertex shared by adjacent
                    // curves is tested twice; the first endpoint whose projection hits
                    // aSmallerFace decides the result, not the nearest one.
                    List<XYZ> edp = new List<XYZ>();
                    edp.Add(crv.GetEndPoint(0));
                    edp.Add(crv.GetEndPoint(1));
                    foreach (var item in edp)
                    {
                        dist = GetDistanceToFace(item, aSmallerFace);
                        if (dist != -1)
                        {
                            return dist;
                        }                            
                    }
                }
            }
            return dist;
        }

        /// <summary>
        /// Builds an unbounded line through point in the FaceNormal direction, intersects it with
        /// the face, and returns the distance to the first intersection point found; a line that
        /// misses the face's bounded area yields -1. Example: a point at (0,0,5) over a horizontal
        /// face at z=0 that covers the origin gives 5.
        /// </summary>
        internal static double GetDistanceToFace(Autodesk.Revit.DB.XYZ point,
            Autodesk.Revit.DB.PlanarFace face)
        {
            double dist = -1;
            Line line = Line.CreateUnbound(point, face.FaceNormal);
            IntersectionResultArray item_result = new IntersectionResultArray();
            face.Intersect(line, out item_result);
            // Any exception raised while enumerating the intersection results is reported as -1
            // rather than propagated to the caller.
            try
            {
                foreach (IntersectionResult q in item_result)
                {
                    if (q.XYZPoint != null)
                    {
                        dist = q.XYZPoint.DistanceTo(point);
                        return dist;
                    }
                }
                return dist;
            }
            catch (Exception)
            {
                return -1.0;
            }
        }

        // 获得面的第一条边界环上的所有点位
        internal static List<Autodesk.Revit.DB.XYZ> GetOuterBoundaryPoints(Autodesk.Revit.DB.PlanarFace face)
        {
            List<Autodesk.Revit.DB.XYZ> data = new List<XYZ>();
            // Only the first curve loop is read, and First() throws if the face has no loops;
            // every curve contributes both endpoints, so each corner appears twice in the result.
            foreach (var item in face.GetEdgesAsCurveLoops().ToList().First())
            {
                data.Add(item.GetEndPoint(0));
                data.Add(item.GetEndPoint(1));
            }
            return data;
        }

        /// <summary>
        /// Fills pointGrid with number_y+1 rows of number_x+1 points and zVector with number_z+1
        /// heights; both outputs stay null when ComputeRectangleCorners returns null.
        /// </summary>
        internal static void BuildGridPoints(
            Autodesk.Revit.DB.XYZ maxPoint, Autodesk.Revit.DB.XYZ minPoint, int number_x, int number_y, int number_z,
            out List<List<Autodesk.Revit.DB.XYZ>> pointGrid, out List<double> zVector)
        {
            pointGrid = null;
            zVector = null;
            List<Autodesk.Revit.DB.XYZ> lstData = SplitBoxPacker.ComputeRectangleCorners(maxPoint, minPoint);

            //lstData的xyz顺序：右上，左上，左下，右下
            if (lstData != null)
            {
                // Cell sizes come from the corner edges, e.g. a 10-long top edge with number_x = 2
                // gives XInit = 5; the division is done in double, so a zero count gives infinity
                // instead of throwing.
                double XInit = lstData[0].DistanceTo(lstData[1]) / number_x;
                double YInit = lstData[1].DistanceTo(lstData[2]) / number_y;
                double zInit = (maxPoint.Z - minPoint.Z) / number_z;
                pointGrid = new List<List<Autodesk.Revit.DB.XYZ>>();
                Transform xTransform = Transform.CreateTranslation(new XYZ(XInit, 0, 0));
                // The first row starts at corner 0, takes number_x - 1 steps of XInit, and is
                // closed by corner 1, so with number_x = 2 it holds corner0, corner0 + (5,0,0) and
                // corner1.
                List<XYZ> lstxT = GeneratePointRow(lstData[0], number_x - 1, xTransform);
                lstxT.Add(lstData[1]);
                pointGrid.Add(lstxT);
                // Each middle row is the previous row shifted by YInit in Y; with number_y of 1 or
                // less no middle rows are added and the grid has only the first and bottom rows.
                for (int i = 1; i < number_y; i++)
                {
                    List<Autodesk.Revit.DB.XYZ> lstbT = new List<Autodesk.Revit.DB.XYZ>();
                    for (int j = 0; j < pointGrid.Last().Count; j++)
                    {
                        Transform yTransform = Transform.CreateTranslation(new Autodesk.Revit.DB.XYZ(0, YInit, 0));
                        XYZ xyzDy = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(pointGrid.Last()[j], yTransform);
                        lstbT.Add(xyzDy);
                    }
                    pointGrid.Add(lstbT);
                }
                //Add the bottom list
                List<XYZ> lstbT1 = GeneratePointRow(lstData[3], number_x - 1, xTransform);
                lstbT1.Add(lstData[2]);
                pointGrid.Add(lstbT1);
                zVector = new List<double>();
                // Levels start at corner 0's Z and rise by zInit, and the last is set to
                // maxPoint.Z directly; e.g. Z from 0 to 9 with number_z = 3 and corner 0 at Z 0
                // gives 0, 3, 6, 9.
                zVector.Add(lstData[0].Z);
                for (int k = 1; k < number_z; k++)
                {
                    zVector.Add(zVector.Last() + zInit);
                }
                zVector.Add(maxPoint.Z);
            }
        }

        /// <summary>
        /// Uses each element's model bounding box (no view passed) and skips elements that have
        /// none; if no boxes remain, both outputs stay null.
        /// </summary>
        internal static void GetBoundingExtents(List<Autodesk.Revit.DB.Element> input,
            out Autodesk.Revit.DB.XYZ maxPoint, out Autodesk.Revit.DB.XYZ minPoint)
        {
            maxPoint = null;
            minPoint = null;

            List<Autodesk.Revit.DB.XYZ> lstXyz = new List<Autodesk.Revit.DB.XYZ>();
            foreach (Autodesk.Revit.DB.Element ele in input)
            {
                Autodesk.Revit.DB.BoundingBoxXYZ bb = ele.get_BoundingBox(null);
                if (bb == null)
                {
                    continue;
                }
                lstXyz.Add(bb.Max);
                lstXyz.Add(bb.Min);
            }
            SetExtentsFromPoints(ref maxPoint, ref minPoint, lstXyz);
        }

        /// <summary>
        /// Takes the smallest and largest coordinate on each axis independently, so the resulting
        /// corners need not be input points; an empty list leaves both refs untouched, which keeps
        /// the callers' nulls.
        /// </summary>
        private static void SetExtentsFromPoints(ref XYZ maxPoint, ref XYZ minPoint, List<XYZ> lstXyz)
        {
            if (lstXyz.Count > 0)
            {
                List<XYZ> xPoint = lstXyz.OrderBy(x => x.X).ToList();
                List<XYZ> yPoint = lstXyz.OrderBy(x => x.Y).ToList();
                List<XYZ> zPoint = lstXyz.OrderBy(x => x.Z).ToList();
                minPoint = new XYZ(xPoint.First().X, yPoint.First().Y, zPoint.First().Z);
                maxPoint = new XYZ(xPoint.Last().X, yPoint.Last().Y, zPoint.Last().Z);
            }
        }

        /// <summary>
        /// Points come only from the first boundary loop of each planar face, so non-planar faces
        /// of a solid add nothing to the extents.
        /// </summary>
        internal static void GetSolidExtents(List<Autodesk.Revit.DB.Solid> solids,
           out Autodesk.Revit.DB.XYZ maxPoint, out Autodesk.Revit.DB.XYZ minPoint)
        {
            maxPoint = null;
            minPoint = null;

            List<XYZ> lstXyz = new List<Autodesk.Revit.DB.XYZ>();
            foreach (var item in solids)
            {
                foreach (PlanarFace item2 in GetPlanarFaces(item))
                {
                    lstXyz.AddRange(GetOuterBoundaryPoints(item2));
                }
            }
            SetExtentsFromPoints(ref maxPoint, ref minPoint, lstXyz);
        }

        /// <summary>
        /// 获取PlanarFace列表
        /// </summary>
        /// <param name="solid"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.PlanarFace> GetPlanarFaces(Autodesk.Revit.DB.Solid solid)
        {
            List<Autodesk.Revit.DB.PlanarFace> pfl = new List<Autodesk.Revit.DB.PlanarFace>();
            foreach (Autodesk.Revit.DB.Face asurface in solid.Faces)
            {
                if (asurface is Autodesk.Revit.DB.PlanarFace)
                {
                    pfl.Add(asurface as Autodesk.Revit.DB.PlanarFace);
                }
            }
            return pfl;
        }

        /// <summary>
        /// 通过起始点与变形规则生成已知数量的点
        /// </summary>
        /// <param name="pList">起始点</param>
        /// <param name="Num">追加生成的点数量</param>
        /// <param name="transform">变形规则</param>
        /// <returns></returns>
        internal static List<XYZ> GeneratePointRow(XYZ pList, int Num, Autodesk.Revit.DB.Transform transform)
        {
            // Returns Num + 1 points: the start followed by Num points, each the previous one
            // transformed; a Num of zero or less returns only the start.
            List<XYZ> listPoint = new List<XYZ>();
            listPoint.Add(pList);
            for (int i = 0; i < Num; i++)
            {
                XYZ xyzPt = VelbeNex.TransformUtility.TransformUtilityMethod.TransformPoint(listPoint.Last(), transform);
                listPoint.Add(xyzPt);
            }
            return listPoint;
        }
    }
}
